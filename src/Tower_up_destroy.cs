/*
 * Destroys its own game object 1.2 seconds after Start, through a coroutine started by name.
 */
using UnityEngine;
using System.Collections;

public class Tower_up_destroy : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine ("Shutdown", 1.2f);
	}
	
	IEnumerator Shutdown(float w)
	{	
		yield return new WaitForSeconds(w);	
		Destroy(gameObject);
		
	}
}
