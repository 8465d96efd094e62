/*
 * Removes its game object three seconds after Start, via a coroutine launched by name.
 */
using UnityEngine;
using System.Collections;

public class ca_particle_cleaner : MonoBehaviour {

	// Use this for initialization
	void Start () {

		StartCoroutine ("clean",3f);
	}
	
	IEnumerator clean(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);	
	}
}
