/*
 * Moves a homing projectile fired by a water tower into its creep target, then applies damage
 * adjusted for armor and, for some skills, an effect that depends on a random roll. Start caches
 * the creep's ca_creep_params and the owner's ca_h_water_tower_lv4 and fixes the speeds.
 * FixedUpdate steers and moves the shot, and on contact calls calcdamage, whose result in cdamage
 * is passed to the creep. A kill credits experience to the owner, and the shot is removed on a hit
 * or as soon as its target or owner is gone.
 */
using UnityEngine;

public class ca_h_water_p : MonoBehaviour {
	
	public GameObject owner;
	public Material maintexture;
	public Transform arrow_p;
	public GameObject target; 
	public int moveSpeed;
	public int rotationSpeed;
	public int damage;
	public int cdamage;
	public int skill;
	public int roll;
	public int attacktype;
	public int armor_reduce;
	private ca_creep_params CP;
	private ca_h_water_tower_lv4 owner1;
	private ca_skill_wt_spin caswts;
	
	void Start () {
		// Both caches are filled only when target is already set at Start, so the shooter has to
		// assign target and owner before the first frame.
		if(target != null){CP = target.GetComponent<ca_creep_params>();owner1= owner.GetComponent<ca_h_water_tower_lv4>();}


		arrow_p = transform;
		// The speeds set here replace any values from the inspector.
		moveSpeed = 15;
		rotationSpeed = 20;
	}
	
	
	void FixedUpdate () {
		if(target != null && owner != null){
			float distance;
			// The shot aims at the collider's bounds center rather than the pivot, so it heads for
			// the middle of the body.
			distance =  Vector3.Distance(target.transform.collider.bounds.center, arrow_p.position);
			arrow_p.LookAt(target.transform.collider.bounds.center);
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the shot covers 15
			// units per second.
			arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime;
			
			
			
			// Distance is measured before the step, so the hit registers on the step after the
			// shot comes within 0.5.
			if( distance < 0.5f){
				calcdamage ();
				CP.AdjustCurrentHealth(cdamage);
				// Experience is added only for the killing hit and only while the owner is below
				// exp_max, so a single reward can carry exp past that cap.
				if(owner1 != null && CP.curHP <= 0 && owner1.exp < owner1.exp_max){owner1.exp += CP.Exp_Reward;}
				Destroy(gameObject);
				// Disabling the component stops further FixedUpdate calls before the deferred
				// Destroy takes effect at the end of the frame.
				enabled = false;
			}
		}
		if(target == null || owner == null){Destroy(gameObject);}
	}
	
	/// <summary>
	/// The result goes to cdamage; an armor_type outside 0 to 4 leaves it unchanged from its last
	/// value.
	/// </summary>
	void calcdamage(){
		//normal-dmg = dmg - ((dmg* armor_p));
		//light- normal-dmg *2
		//medium- normal-dmg *1.5
		//hardened- normal-dmg * 0.5
		//boss- normal-dmg
		if(skill==0){
			if (CP.armor_type == 0) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));}
			if (CP.armor_type == 1) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 2);}
			if (CP.armor_type == 2) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p)))*1.5f);}
			if (CP.armor_type == 3) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 0.5f);}
			if (CP.armor_type == 4) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));}
		}
		else
			if(skill>0){
			if(skill==1){//spin
				// Random.Range with int bounds excludes 100, so roll runs from 0 to 99, and roll
				// <= 10 matches 11 of the 100 values, an 11% chance.
				roll = Random.Range(0,100);
				if(roll <= 10){
				if (CP.armor_type == 0) {
					// A spin component is added on the first proc and refreshed through CastUpdate
					// on later ones, and the damage matches a plain shot either way.
					if(target.GetComponent<ca_skill_wt_spin>()==null){
						target.AddComponent<ca_skill_wt_spin>();
					}
					else
						if(target.GetComponent<ca_skill_wt_spin>()!=null){
							caswts = target.GetComponent<ca_skill_wt_spin>();
							caswts.CastUpdate();
						}
					cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));
				}
				if (CP.armor_type == 1) {
					if(target.GetComponent<ca_skill_wt_spin>()==null){
						target.AddComponent<ca_skill_wt_spin>();
					}
					else
						if(target.GetComponent<ca_skill_wt_spin>()!=null){
							caswts = target.GetComponent<ca_skill_wt_spin>();
							caswts.CastUpdate();
						}
					cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 2);
				}
				if (CP.armor_type == 2) {
					if(target.GetComponent<ca_skill_wt_spin>()==null){
						target.AddComponent<ca_skill_wt_spin>();
					}
					else
						if(target.GetComponent<ca_skill_wt_spin>()!=null){
							caswts = target.GetComponent<ca_skill_wt_spin>();
							caswts.CastUpdate();
						}
					cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p)))*1.5f);
				}
				if (CP.armor_type == 3) {
					if(target.GetComponent<ca_skill_wt_spin>()==null){
						target.AddComponent<ca_skill_wt_spin>();
					}
					else
						if(target.GetComponent<ca_skill_wt_spin>()!=null){
							caswts = target.GetComponent<ca_skill_wt_spin>();
							caswts.CastUpdate();
						}
					cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 0.5f);
				}
				if (CP.armor_type == 4) {
					if(target.GetComponent<ca_skill_wt_spin>()==null){
						target.AddComponent<ca_skill_wt_spin>();
					}
					else
						if(target.GetComponent<ca_skill_wt_spin>()!=null){
							caswts = target.GetComponent<ca_skill_wt_spin>();
							caswts.CastUpdate();
						}
					cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));
				}
				}//if 10 stop
				else
					if(roll >= 11){
					if (CP.armor_type == 0) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));}
					else if (CP.armor_type == 1) {cdamage =Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 2);}
					else if (CP.armor_type == 2) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p)))*1.5f);}
					else if (CP.armor_type == 3) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 0.5f);}
					else if (CP.armor_type == 4) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));}
				}
				
			}
			else
				if(skill==2){//armor reduce
				// Armor reduce ignores armor_p entirely and keeps only the type multiplier, so
				// damage 100 deals 200 to type 1.
				if (CP.armor_type == 0) {cdamage = Mathf.RoundToInt (damage);}
				else if (CP.armor_type == 1) {cdamage = Mathf.RoundToInt(damage * 2);}
				else if (CP.armor_type == 2) {cdamage = Mathf.RoundToInt (damage*1.5f);}
				else if (CP.armor_type == 3) {cdamage = Mathf.RoundToInt(damage * 0.5f);}
				else if (CP.armor_type == 4) {cdamage = Mathf.RoundToInt (damage);}
			}
			else
				if(skill==3){//crit
				// roll <= 25 covers 26 of the 100 values, and a crit doubles the already rounded
				// value, so 80 becomes 160 on type 0.
				roll = Random.Range(0,100);
				if(roll <= 25){
					if (CP.armor_type == 0) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));cdamage = (cdamage *2);}
					else if (CP.armor_type == 1) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 2);cdamage = (cdamage *2);}
					else if (CP.armor_type == 2) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p)))*1.5f);cdamage = (cdamage *2);}
					else if (CP.armor_type == 3) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 0.5f);cdamage = (cdamage *2);}
					else if (CP.armor_type == 4) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));cdamage = (cdamage *2);}
				}//if 25 stop
				else
					if(roll >= 26){
					if (CP.armor_type == 0) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));}
					else if (CP.armor_type == 1) {cdamage =Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 2);}
					else if (CP.armor_type == 2) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p)))*1.5f);}
					else if (CP.armor_type == 3) {cdamage = Mathf.RoundToInt ((damage - ((damage * CP.armor_p))) * 0.5f);}
					else if (CP.armor_type == 4) {cdamage = Mathf.RoundToInt (damage - ((damage * CP.armor_p)));}
				}
				
			}
		}
		
	}	
}
