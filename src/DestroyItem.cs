using UnityEngine;

/// <summary>
/// Pops a whole item upward, spins it for 1.5 seconds, then freezes it.
/// </summary>
public class DestroyItem : MonoBehaviour {

    private float time = 1.5f;
	// Use this for initialization
	void Start () {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 2);
	}
	
	// Update is called once per frame
	void Update () {
        // Counts down every frame and keeps going below zero, so the freeze branch then repeats on
        // each later frame.
        time -= Time.deltaTime;

        //ro quanh minh
        if (time > 0)
        {
            // Turns 10 degrees per frame, so the spin speed depends on the frame rate.
            transform.Rotate(new Vector3(0,0,-10));
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }
    }
}
