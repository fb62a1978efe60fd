/*
 * Finds the sphere, gives it a one-second quarter turn, then keeps moving it once that spin ends.
 */
using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour {

    GameObject ball1;


    void Start () {
        ball1 = GameObject.Find ("Sphere1");

        LeanTween.rotateAround (ball1, Vector3.forward, -90f, 1f);
		
        LeanTween.move (ball1, new Vector3(2, 0, 7), 1).setDelay(1).setRepeat(-1);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
