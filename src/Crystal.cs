/*
 * Spins the object about its local Y axis at 10 degrees per second in the fixed-step update.
 */
using UnityEngine;

public class Crystal : MonoBehaviour {
public float y;
	void Start () {
	
	}
	
	void FixedUpdate () {
		y=10f*Time.deltaTime;
		this.transform.Rotate(0,y,0);
	}
}
