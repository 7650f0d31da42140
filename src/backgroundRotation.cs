/*
 * Each frame, spins the object about its z axis by minus five times the accelerometer's y reading,
 * in degrees.
 */
using UnityEngine;

public class backgroundRotation : MonoBehaviour {
	void Update () {
		transform.Rotate (Vector3.forward * -Input.acceleration.y * 5); 

	}
}
