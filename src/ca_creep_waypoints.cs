/*
 * Walks a creep along eight waypoints: after a 0.1 second delay it picks WPs[i], then each physics
 * step turns toward it and moves forward. Within 0.5 units it advances, and on reaching index 7 it
 * costs a life and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ca_creep_waypoints : MonoBehaviour {
	private ca_creep_params ca_c_p;
	public GameObject CurWP;
	public GameObject[] WPs;
	public Transform ca_creep;
	public int i = 0;
	
	void Awake() {
		ca_c_p = GetComponent<ca_creep_params>();
	}
	
	void Start() {
		StartCoroutine("startspawncreeps", 0.1f);
	}
	
	IEnumerator startspawncreeps(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		ca_creep = transform;
		CurWP = WPs[i];
		
		StopCoroutine("startspawncreeps");
	}
	
	void FixedUpdate () { 
			Move();
	}
	
	void Move() {
		// CurWP stays null until the delayed start runs, so the creep does not move before then.
		if (CurWP != null) {
			float WPdistance = Vector3.Distance(CurWP.transform.position, ca_creep.position);
			// Blends part of the way toward facing the waypoint each step, so a low rotationSpeed
			// gives wide turns.
			ca_creep.rotation = Quaternion.Slerp(ca_creep.rotation, 
				Quaternion.LookRotation(CurWP.transform.position - ca_creep.position), ca_c_p.rotationSpeed * Time.deltaTime);
				
			ca_creep.position += ca_creep.forward * ca_c_p.moveSpeed * Time.deltaTime;

			if (WPdistance < 0.5f) {
				if (i == 7) {
					ca_GameCore.Lives--;
					// This removal does not set the "Dead" tag, so the creep scripts' OnDestroy
					// only lowers the enemy counter. Disabling the component stops further steps
					// before the deferred Destroy takes effect.
					Destroy(gameObject);	
					enabled = false;
				}
				else {
					i++;
					CurWP = WPs[i];
				}
			}
		}
   	}
}
