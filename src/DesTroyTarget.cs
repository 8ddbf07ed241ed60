/*
 * Spins the object direc degrees about Z each frame; AddVelocity sets its Rigidbody2D velocity
 * from xVelo and yVelo.
 */
using UnityEngine;

public class DesTroyTarget : MonoBehaviour {

    public float direc;
    public float xVelo;
    public float yVelo;

    public void AddVelocity()
    {
       
        GetComponent<Rigidbody2D>().velocity = new Vector2(xVelo, yVelo);
    }

	
	// Update is called once per frame
	void Update () {
        Spin();
	}

    void Spin()
    {
        transform.Rotate(new Vector3(0, 0, direc));
    }
}
