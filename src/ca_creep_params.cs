/*
 * Holds one creep's combat and movement stats and runs its health, death and knockback handling.
 * Projectiles call AdjustCurrentHealth, which rescales and briefly shows an HP bar and, at zero
 * health, schedules deadcheck. deadcheck sets Dead, moves the object to layer 9 with tag "Dead",
 * stops it, plays a death animation and destroys it three seconds later. The per-type creep
 * scripts read that tag in OnDestroy to tell a kill from other removal.
 */
using UnityEngine;
using System.Collections;

public class ca_creep_params : MonoBehaviour {
	private int shadow_enabled;
	public float maxHP;
	public float curHP;
	public int armor_type;
	public float armor;
	public float armor_p;
	public int armor_p_str;
	public float moveSpeed;
	public float maxMS;
	public float rotationSpeed;
	public float maxRS;
	public int Reward;
	public int Exp_Reward;
	public string armor_type_str;
	public string creepname;
	public string ability;
	public bool boss;
	public int ec_decrese;
	public GameObject HPBar;
	public GameObject BlobShadow;
	public string[] death;
	public bool Dead;
	public bool[] knockback; // 0 - debuffed, 1 - forward, 2 - backward, 3 - backward far
	public float maxAS;


	void Awake () {
		// Start shows the shadow for 1 and hides it for 0; any other stored value leaves the
		// renderer as it is.
		shadow_enabled = PlayerPrefs.GetInt ("shadow_enabled");
	}


	void Start () {
		// Records the starting move, rotation and walk-animation speeds before other scripts
		// change them.
		maxMS = moveSpeed;
		maxRS = rotationSpeed;
		maxAS = animation["Walk"].speed;
		knockback = new bool[4];
		
		HPBar.transform.LookAt(HPBar.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
		
		if (shadow_enabled == 1) {
			BlobShadow.renderer.enabled = true;
		}
		if (shadow_enabled == 0) {
			BlobShadow.renderer.enabled = false;
		}
		
		HPBar.renderer.enabled = false;
		HPBar.transform.localScale = new Vector3(1.5f, 0.3f, 0.001f);
		calcarmor_p();
	}
	
	
	void FixedUpdate () {
		if (HPBar.renderer.enabled) {
			HPBar.transform.LookAt(HPBar.transform.position + Camera.main.transform.rotation * Vector3.back, Camera.main.transform.rotation * Vector3.up);
		}

		if (knockback[0]) { // debuff
			if (knockback[1]) { // forward
				transform.position += transform.forward * 10 * Time.deltaTime;
				// Each physics step while the flags stay set starts another timer; whichever
				// finishes first clears all four flags.
				StartCoroutine("debuff", 0.3f);
			}
			else if (knockback[2]) { // back
				transform.position -= transform.forward * 10 * Time.deltaTime;
				StartCoroutine("debuff", 0.3f);
			}
			else if (knockback[3]) { // back far
				transform.position -= transform.forward * 15 * Time.deltaTime;
				StartCoroutine("debuff", 0.5f);
			}
		}
	}
	
	
	public void AdjustCurrentHealth(int incdamage) {
		curHP -= incdamage;
		
		if (curHP >= 1 && !Dead) {
			HPBar.renderer.enabled = true;
		}

		// Width is 1.5 times the remaining fraction: maxHP 200 and curHP 50 give 1.5 / 4 = 0.375.
		// At exactly zero health 200/0 is infinity, so the width becomes 0.
		HPBar.transform.localScale = new Vector3(1.5f / (maxHP / curHP), 0.3f, 0.05f);
		
		StopCoroutine("hidehpbar");
		StartCoroutine("hidehpbar", 2.0f);
		
		if (curHP <= 0 && !Dead) {
			StartCoroutine("deadcheck", 0.02f);
		}
	}
	
	
	public void calcarmor_p() {
		// Rounds the percent reduction to a whole number and stores it as a fraction: armor 10
		// gives 50 / 1.5 = 33.3, rounded to 33, stored as 0.33.
		armor_p = Mathf.RoundToInt((armor*5.0f)/(1+0.05f*armor));
		armor_p = armor_p/100;
	}
	
	
	IEnumerator deadcheck(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		Dead = true;
		gameObject.layer = 9;
		gameObject.tag = "Dead";
		moveSpeed = 0;
		rotationSpeed = 0;
		HPBar.renderer.enabled = false;

		// Integer Random.Range excludes the upper bound, so this picks death[0] to death[2] and
		// needs at least three names.
		animation.CrossFade(death[Random.Range(0, 3)]);
		StartCoroutine("deletebody", 3.0f);
	}
	
	
	public void StopCheck() {
		StopCoroutine("deadcheck");
	}
	
	
	IEnumerator deletebody(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		Destroy(gameObject);
		StopCoroutine("deletebody");
	}
	
	
	IEnumerator hidehpbar(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		HPBar.renderer.enabled = false;
		
		StopCoroutine("hidehpbar");
	}


	IEnumerator debuff(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		knockback[0] = false;
		knockback[1] = false;
		knockback[2] = false;
		knockback[3] = false;
		
		StopCoroutine("debuff");
	}
}
