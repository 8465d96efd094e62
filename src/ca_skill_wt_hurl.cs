/*
 * Lifts a creep into the air and drops it. Awake saves the creep's maximum speeds and its
 * position, freezes movement, walking animation and turning, and starts two timers. FixedUpdate
 * moves it up at 5 units/s until falldown fires at 1 s, then down at 10 units/s. At 1.5 s, dispell
 * restores the speeds (only if the creep is alive), snaps it back to the saved position and
 * removes this component. The rise of 1 s × 5 = 5 units and the fall of 0.5 s × 10 = 5 units
 * cancel out. CastUpdate restarts both timers but keeps the first saved position.
 */
using UnityEngine;
using System.Collections;

public class ca_skill_wt_hurl : MonoBehaviour {
	private ca_creep_params CP;
	private float curms;
	private float curas;
	private float currs;
	private Vector3 curpos;
	private bool inprocess;

	
	void Awake () {
				CP = GetComponent<ca_creep_params> ();		
				curms = CP.maxMS;
				curas = CP.maxAS;
				currs = CP.maxRS;
				curpos = CP.transform.position;
				CP.moveSpeed = 0.0f;
				// The speeds restored later are the max values, not the values the creep had just
				// before.
				CP.animation["Walk"].speed = 0.0f;
				CP.rotationSpeed = 0.0f;
				inprocess = true;
				StartCoroutine ("dispell", 1.5f);	
				StartCoroutine ("falldown", 1.0f);
	}
	void FixedUpdate () {
				if (inprocess == true){
						CP.transform.position += transform.up * 5.0f *Time.deltaTime;
				}
				else if (inprocess == false){
						CP.transform.position -= transform.up * 10.0f *Time.deltaTime;
				}
	}
	IEnumerator falldown(float waitTime){
			yield return new WaitForSeconds(waitTime);
			inprocess = false;
	}

	public void CastUpdate () {
				StopCoroutine ("dispell");
				StopCoroutine ("falldown");
				inprocess = true;
				StartCoroutine ("dispell", 1.5f);	
				StartCoroutine ("falldown", 1.0f);
	}


	IEnumerator dispell(float waitTime){
		yield return new WaitForSeconds(waitTime);
		// The position is snapped back in both branches, so any drift from frame timing is
		// discarded.
		if (CP.curHP > 0){
			CP.moveSpeed = curms;
			CP.animation["Walk"].speed = curas;
			CP.rotationSpeed = currs;
			CP.transform.position = curpos;
			Destroy (this);
		}
		if (CP.curHP <= 0){
			CP.transform.position = curpos;
			Destroy (this);
		}
	}
	
}
