/*
 * Moves a homing projectile toward the centre of its target's collider bounds on every physics
 * step. Within 0.5 units it computes damage from damage and skill against the creep's armor and
 * applies it through ca_creep_params. On a kill it credits the owner tower with the creep's
 * Exp_Reward. The projectile removes itself if the target or owner disappears first. Owner and
 * target must be set before Start runs.
 */
using UnityEngine;

    public class ca_h_fire_p : MonoBehaviour {
	
		private ca_skill_ft_ignite casfti;
		private ca_creep_params CP;
		
		private ca_h_fire_tower_lv4 owner1;
		
		public GameObject ignite_effect;
		
		public Material maintexture;
		
		public GameObject owner;
		public GameObject target;
		 
		public Transform arrow_p;
		public int moveSpeed;
		public int rotationSpeed;
		public int damage;
		public int cdamage;
		public int skill;
		public int roll;
		public int attacktype;
		public int armor_reduce;
		
		/// <summary>
		/// Creep parameters and the owner's tower script are cached once here. If target is null at
		/// this point they stay unset, and FixedUpdate destroys the projectile. The speeds set here
		/// override inspector values.
		/// </summary>
		void Start () {
			if (target != null) {
			CP = target.GetComponent<ca_creep_params>();
			owner1 = owner.GetComponent<ca_h_fire_tower_lv4>();
			}
			
			arrow_p = transform;
			moveSpeed = 15;
			rotationSpeed = 20;
		}
		
		void FixedUpdate () {
			if (target != null && owner != null)
			{
		    	// Distance is measured before the move, so the hit test uses the old position. At
		    	// 15 units per second and a 0.02 s step, for example, each move is 0.3 units. That
		    	// is shorter than the 0.5 hit radius, so the projectile cannot pass the centre in
		    	// one step.
		    	float dist = Vector3.Distance(target.transform.collider.bounds.center, arrow_p.position);
				
				arrow_p.LookAt(target.transform.collider.bounds.center);
		
				arrow_p.position = arrow_p.position + arrow_p.forward * moveSpeed * Time.deltaTime;
				
				if(dist < 0.5f) {
					calcdamage();
					CP.AdjustCurrentHealth(cdamage);
					// Experience is granted only when this hit drops curHP to 0 or below and the
					// owner is still under exp_max. The check comes before the add, so one reward
					// can carry exp past exp_max.
					if (owner1 != null) {
						if (CP.curHP <= 0 && owner1.exp < owner1.exp_max)
							owner1.exp += CP.Exp_Reward;
					}
					Destroy(gameObject);
					// FixedUpdate can run several times in one frame while Destroy waits for the
					// end of the frame. Disabling the script stops a second hit from the same
					// projectile.
					enabled = false;
					} 
			}
			if (target == null || owner == null) {
				Destroy(gameObject);
			}
		}
		
		/// <summary>
		/// Damage is damage minus damage times armor_p, scaled by armor_type and then rounded:
		/// types 0 and 1 by 1, type 2 by 2, type 3 by 1.5 and type 4 by 0.5. For damage 100 and
		/// armor_p 0.2, type 3 gives (100 - 20) * 1.5 = 120. An armor_type outside 0 to 4, or a
		/// skill outside 0 to 3, leaves cdamage at its previous value.
		/// </summary>
		void calcdamage () {
			if (skill == 0) {
				if (CP.armor_type == 0) {
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
				}
				
				if (CP.armor_type == 1) {
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
				}
				
				if (CP.armor_type == 2) {
					cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2);
				}
				
				if (CP.armor_type == 3) {
					cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
				}
				
				if (CP.armor_type == 4) {
					cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
				}
			} else if (skill > 0) {
				if (skill == 1) {
					// Random.Range(0,100) returns 0 to 99, so roll <= 10 covers 11 of the 100
					// values. On that roll the target gets the ignite effect and component, or an
					// existing one is refreshed through CastUpdate. Normal damage then applies.
					roll = Random.Range(0,100);
					if (roll <= 10) {
						if (CP.armor_type == 0) {
							if (target.GetComponent<ca_skill_ft_ignite>() == null) {
								GameObject igniteSkillEffect = Instantiate(ignite_effect, target.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
								// The effect is parented to the target so it follows the target
								// and is destroyed with it.
								igniteSkillEffect.transform.parent = target.gameObject.transform;
								target.AddComponent<ca_skill_ft_ignite>();
							} else {
								if (target.GetComponent<ca_skill_ft_ignite>() != null) {
									casfti = target.GetComponent<ca_skill_ft_ignite>();
									casfti.CastUpdate();
								} 
							}
								cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						}
						if (CP.armor_type == 1) {
							if (target.GetComponent<ca_skill_ft_ignite>() == null) {
								GameObject igniteSkillEffect = Instantiate(ignite_effect, target.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
								igniteSkillEffect.transform.parent = target.gameObject.transform;
								target.AddComponent<ca_skill_ft_ignite>();
							} else {
								if (target.GetComponent<ca_skill_ft_ignite>() != null) {
									casfti = target.GetComponent<ca_skill_ft_ignite>();
									casfti.CastUpdate();
								} 
							}
								cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						}
						if (CP.armor_type == 2) {
							if (target.GetComponent<ca_skill_ft_ignite>() == null) {
								GameObject igniteSkillEffect = Instantiate(ignite_effect, target.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
								igniteSkillEffect.transform.parent = target.gameObject.transform;
								target.AddComponent<ca_skill_ft_ignite>();
							} else {
								if (target.GetComponent<ca_skill_ft_ignite>() != null) {
									casfti = target.GetComponent<ca_skill_ft_ignite>();
									casfti.CastUpdate();
								} 
							}
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2);
						}
						
						if (CP.armor_type == 3) {
							if (target.GetComponent<ca_skill_ft_ignite>() == null) {
								GameObject igniteSkillEffect = Instantiate(ignite_effect, target.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
								igniteSkillEffect.transform.parent = target.gameObject.transform;
								target.AddComponent<ca_skill_ft_ignite>();
							} else {
								if (target.GetComponent<ca_skill_ft_ignite>() != null) {
									casfti = target.GetComponent<ca_skill_ft_ignite>();
									casfti.CastUpdate();
								} 
							}
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
						}
						
						if (CP.armor_type == 4) {
							if (target.GetComponent<ca_skill_ft_ignite>() == null) {
								GameObject igniteSkillEffect = Instantiate(ignite_effect, target.transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
								igniteSkillEffect.transform.parent = target.gameObject.transform;
								target.AddComponent<ca_skill_ft_ignite>();
							} else {
								if (target.GetComponent<ca_skill_ft_ignite>() != null) {
									casfti = target.GetComponent<ca_skill_ft_ignite>();
									casfti.CastUpdate();
								} 
							}
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
						}
					} else if (roll >= 11) {
						if (CP.armor_type == 0) {
								cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						}
						if (CP.armor_type == 1) {
							cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						}
						if (CP.armor_type == 2) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2);
						}
						
						if (CP.armor_type == 3) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
						}
						
						if (CP.armor_type == 4) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
						}
					}
				} else if (skill == 2) {
					// This branch ignores armor_p and keeps only the type multiplier. For example,
					// damage 100 on type 2 gives 200.
					if (CP.armor_type == 0) {
						cdamage = Mathf.RoundToInt(damage);
					}
					
					if (CP.armor_type == 1) {
						cdamage = Mathf.RoundToInt(damage);
					}
					
					if (CP.armor_type == 2) {
						cdamage = Mathf.RoundToInt(damage * 2);
					}
					
					if (CP.armor_type == 3) {
						cdamage = Mathf.RoundToInt(damage * 1.5f);
					}
					
					if (CP.armor_type == 4) {
						cdamage = Mathf.RoundToInt(damage * 0.5f);
					}
				} else if (skill == 3) {
					// roll <= 25 covers 26 of the 100 values. On that roll the normal result is
					// rounded first and then doubled: damage 100, armor_p 0.2 and type 2 give 160,
					// doubled to 320.
					roll = Random.Range(0,100);
					if (roll <= 25) {
					if (CP.armor_type == 0) {
								cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p)*2;
						}
						if (CP.armor_type == 1) {
							cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p)*2;
						}
						if (CP.armor_type == 2) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2)*2;
						}
						
						if (CP.armor_type == 3) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f)*2;
						}
						
						if (CP.armor_type == 4) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f)*2;
						}
					} else if (roll >=26) {
						if (CP.armor_type == 0) {
								cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						}
						if (CP.armor_type == 1) {
							cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						}
						if (CP.armor_type == 2) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2);
						}
						
						if (CP.armor_type == 3) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
						}
						
						if (CP.armor_type == 4) {
							cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
						}
					} 
				}
			}
		}
	}
