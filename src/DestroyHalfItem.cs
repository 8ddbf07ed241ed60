/*
 * Throws one half of a cut piece: getStart picks a side, then Start places it, makes it dynamic
 * and launches it while Update spins it for 1.5 seconds, then stops it and makes it kinematic.
 */
using UnityEngine;

public class DestroyHalfItem : MonoBehaviour {

    private float direction; 
    private float time;
	// Use this for initialization
	public void getStart(int index){
        //set direction
        if (index == 0)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }
    }
    void Start () {
        time = 1.5f;
        transform.localPosition = new Vector3(0, -2.2f, 0);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        // Index 0 gives (-3, 2) and any other index (3, 2), so the halves part; getStart must run
        // before Start, or direction stays 0 and the half rises straight up.
        GetComponent<Rigidbody2D>().velocity = new Vector2(3*direction, 2);
        transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
	
	}
	
	// Update is called once per frame
	void Update () {
        time -= Time.deltaTime;
  
            //ro quanh minh
        if (time > 0)
        {
            transform.Rotate(new Vector3(0, 0, -10));
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }
    }
}
