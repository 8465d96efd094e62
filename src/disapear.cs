/*
 * Removes its game object two seconds after Start, through a coroutine given that delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class disapear : MonoBehaviour {

	void Start () {
		StartCoroutine("removebody",2.0f);
	}
	
	void Update () {
	
	}
	
	IEnumerator removebody(float waitTime){
		yield return new WaitForSeconds (waitTime);
		Destroy(gameObject);
	}
}
