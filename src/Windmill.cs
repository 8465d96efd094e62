/*
 * Spins the object about its vertical axis at 180 degrees per second.
 */
using UnityEngine;

public class Windmill : MonoBehaviour {

	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.Rotate(Vector3.up * 180 * Time.deltaTime);
	}
}
