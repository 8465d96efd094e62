using UnityEngine;
using System.Collections;

public class Show_Grass : MonoBehaviour {
	int grass_on;
	// Use this for initialization
	void Start () {
		// The main menu saves Grass ON on the first run; 0 keeps the grass hidden.
		grass_on = PlayerPrefs.GetInt ("Show_Grass");
		// Started by name, so the string must match the method name exactly.
		StartCoroutine ("grass_enable", 0.5f);
		
	
	}
	IEnumerator grass_enable(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Any value other than 0 or 1 leaves the renderer as it was.
		if (grass_on == 1) 
		{
			renderer.enabled = true;
		}
		if (grass_on == 0) 
		{
			renderer.enabled = false;
		}
		
		
	}
	
}
