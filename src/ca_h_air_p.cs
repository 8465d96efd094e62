/*
 * A homing projectile from a tower. Each physics step it aims at the centre of the target's
 * collider and moves 15 units per second. Within 0.5 units it computes damage, applies it through
 * AdjustCurrentHealth and gives the owning tower experience for a kill. It destroys itself on
 * impact, or as soon as its target or owner no longer exists.
 */
using UnityEngine;

public class ca_h_air_p : MonoBehaviour {
	private ca_creep_params CP;
	private ca_h_air_tower_lv4 owner1;
	public GameObject owner;
	public Material maintexture;
	public GameObject target;
	public Transform arrow_p;
	public int moveSpeed;
	public int rotationSpeed;
	public int damage;
	public int cdamage;
	public int skill = 0;
	public int roll;
	public int attacktype;
	public int armor_reduce;


	void Start () {
	
		// Both references come from fields the spawner sets; without a target, FixedUpdate
		// destroys the projectile before CP is used.
		if (target != null) {
			CP = target.GetComponent<ca_creep_params>();
			owner1 = owner.GetComponent<ca_h_air_tower_lv4>();
		}
		
		arrow_p = transform;
		moveSpeed = 15;
		rotationSpeed = 20;
	}
	
	
	void FixedUpdate () {
		if (target != null && owner != null) {
			float arrowdistance = Vector3.Distance(target.transform.collider.bounds.center, arrow_p.position);
			arrow_p.LookAt(target.transform.collider.bounds.center);
			
			arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime;
		
			if (arrowdistance < 0.5f) {
				calcdamage();
				CP.AdjustCurrentHealth(cdamage);
				
				if (owner1 != null) {
					// Health is read after the damage is applied, so only the hit that drops it to
					// zero or below grants Exp_Reward, and only while exp is below exp_max.
					if (CP.curHP <= 0 && owner1.exp < owner1.exp_max) {
						owner1.exp += CP.Exp_Reward;
					}
				}
				
				Destroy(gameObject);
				enabled = false;
			}
		}
		if (target == null || owner == null) {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Base damage is damage times (1 - armor_p), rounded. The armor type then scales it: 0 and 3
	/// times 1, 1 times 1.5, 2 times 0.5, 4 times 2. With damage 20 and armor_p 0.33: 20 - 6.6 =
	/// 13.4, rounded to 13. For type 1, 13.4 * 1.5 = 20.1, rounded to 20; the rounding comes after
	/// the multiplier. For any other armor type, cdamage keeps its previous value, 0 at first.
	/// </summary>
	void calcdamage() {	
		if (skill == 0) {
			if (CP.armor_type == 0) {
				cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
			}
			if (CP.armor_type == 1) {
				cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
			}
			if (CP.armor_type == 2) {
				cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
			}
			if (CP.armor_type == 3) {
				cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
			}
			if (CP.armor_type == 4) {
				cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2.0f);
			}
		}
		
		else if (skill > 0) {
			if (skill == 1) {
				// Integer range 0 to 99, so 0 to 25 gives a 26 percent chance of knockback.
				roll = Random.Range(0, 100);
				if (roll <= 25) {
					if (CP.armor_type == 0) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
						CP.knockback[0] = true;
						CP.knockback[1] = true;
					}
					if (CP.armor_type == 1) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
						// Facing the tower before the forward flags are set makes ca_creep_params
						// push the creep toward the tower. Type 0 skips this turn and is pushed
						// along its current heading. This line needs owner to carry
						// ca_h_air_tower_lv4.
						CP.transform.LookAt(owner1.transform.position);
						CP.knockback[0] = true;
						CP.knockback[1] = true;
					}
					if (CP.armor_type == 2) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
						CP.transform.LookAt(owner1.transform.position);
						CP.knockback[0] = true;
						CP.knockback[1] = true;
					}
					if (CP.armor_type == 3) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
						CP.transform.LookAt(owner1.transform.position);
						CP.knockback[0] = true;
						CP.knockback[1] = true;
					}
					if (CP.armor_type == 4) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2.0f);
						 CP.transform.LookAt(owner1.transform.position);
						CP.knockback[0] = true;
						CP.knockback[1] = true;
					}
				}
				if (roll >= 26) {
					if (CP.armor_type == 0) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					}
					if (CP.armor_type == 1) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
					}
					if (CP.armor_type == 2) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
					}
					if (CP.armor_type == 3) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					}
					if (CP.armor_type == 4) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2.0f);
					}
				}
			}

			else if (skill == 2) {
				// This skill ignores armor_p entirely: damage 20 on armor type 4 gives 40 whatever
				// the armor value.
				if (CP.armor_type == 0) {
					cdamage = Mathf.RoundToInt(damage);
				}
				if (CP.armor_type == 1) {
					cdamage = Mathf.RoundToInt(damage * 1.5f);
				}
				if (CP.armor_type == 2) {
					cdamage = Mathf.RoundToInt(damage * 0.5f);
				}
				if (CP.armor_type == 3) {
					cdamage = Mathf.RoundToInt(damage);
				}
				if (CP.armor_type == 4) {
					cdamage = Mathf.RoundToInt(damage * 2.0f);
				}
			}
			
			else if (skill == 3) {
				roll = Random.Range(0, 100);
				if (roll <= 25) {
					if (CP.armor_type == 0) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
						// Doubling comes after rounding: a base of 13.4 rounds to 13 and becomes
						// 26.
						cdamage = cdamage * 2;
					}
					if (CP.armor_type == 1) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
						cdamage = cdamage * 2;
					}
					if (CP.armor_type == 2) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
						cdamage = cdamage * 2;
					}
					if (CP.armor_type == 3) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
						cdamage = cdamage * 2;
					}
					if (CP.armor_type == 4) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2.0f);
						cdamage = cdamage * 2;
					}
				}	
				if (roll >= 26) {
					if (CP.armor_type == 0) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					}
					if (CP.armor_type == 1) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
					}
					if (CP.armor_type == 2) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
					}
					if (CP.armor_type == 3) {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					}
					if (CP.armor_type == 4) {
						cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2.0f);
					}
				}
			}
		}
	}
}
