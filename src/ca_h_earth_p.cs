/*
 * A homing projectile that, on each physics step, turns toward the target collider's bounds center
 * and moves forward at moveSpeed. Within 0.5 units it computes damage with calcdamage, applies it
 * through AdjustCurrentHealth, credits the owner tower's experience on a kill and destroys itself.
 * Start reads target and owner only once, so both must be assigned right after Instantiate. If
 * either is missing, the projectile destroys itself.
 */
using UnityEngine;

public class ca_h_earth_p : MonoBehaviour {
	ca_skill_et_petrifaction casetp;
	ca_creep_params CP;
	ca_h_earth_tower_lv4 owner1;
	public GameObject owner;
	public Material maintexture;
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
	// Use this for initialization
	void Start () 
	{


		// With no target at Start, CP and owner1 stay null, and FixedUpdate then destroys the
		// object without touching them.
		if(target != null)
		{
			CP = target.GetComponent<ca_creep_params>();
			owner1 = owner.GetComponent<ca_h_earth_tower_lv4>();
		}
		arrow_p = transform;
		// These fixed speeds overwrite any values set in the Inspector.
		moveSpeed = 15;
		rotationSpeed = 20;
	}
	
	void FixedUpdate () 
	{
		if(target != null && owner != null)
		{


			// The distance is taken before the move, so the hit test uses the position from the
			// start of this step.
			float dist = Vector3.Distance(target.transform.collider.bounds.center, arrow_p.position);
			
			arrow_p.LookAt(target.transform.collider.bounds.center);

			arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime; 
			
			if(dist < 0.5)
			{
				calcdamage();
				CP.AdjustCurrentHealth(cdamage);

				// The cap is checked before the reward is added, so exp can end up above exp_max.
				if(owner1 != null && CP.curHP <=0 && owner1.exp < owner1.exp_max)
				{
					owner1.exp = owner1.exp + CP.Exp_Reward;
				}
				Destroy(gameObject);
				// Destroy takes effect at the end of the frame, so disabling stops any further
				// FixedUpdate calls until then.
				enabled = false;
			}
		}
		if(target == null || owner == null)
		{
			Destroy(gameObject);
		}
	}

	void calcdamage()
	{

		// In the base formula, damage minus damage*armor_p is scaled by armor_type: 0 and 2 give
		// 1x, 1 gives 0.5x, 3 gives 2x and 4 gives 1.5x. For example, damage 100, armor_p 0.2 and
		// type 1 give (100-20)*0.5 = 40. An armor_type outside 0 to 4 leaves cdamage at its
		// previous value.
		if(skill==0)
		{
			if(CP.armor_type==0)
			{
				cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
			}
			if(CP.armor_type==1)
			{
				cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*0.5f);
			}
			if(CP.armor_type==2)
			{
				cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
			}
			if(CP.armor_type==3)
			{
				cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*2);
			}
			if(CP.armor_type==4)
			{
				cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*1.5f);
			}	
		}
		else if(skill>0)
		{
			if(skill==1)
			{
				// Random.Range with integers returns 0 to 99, so roll<=10 has 11 of 100 outcomes,
				// an 11% chance.
				roll = Random.Range(0,100);
						if(roll<=10)
						{
							if(CP.armor_type==0)
							{
								// The first proc adds the petrifaction component, and later procs
								// call CastUpdate on the one already there.
								if(target.GetComponent<ca_skill_et_petrifaction>()==null)
								{
									target.AddComponent<ca_skill_et_petrifaction>();
								}
								else if(target.GetComponent<ca_skill_et_petrifaction>()!=null)
								{
									casetp = target.GetComponent<ca_skill_et_petrifaction>();
									casetp.CastUpdate();
								}
								cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
							}
							else if(CP.armor_type==1)
							{
								if(target.GetComponent<ca_skill_et_petrifaction>()==null)
								{
									target.AddComponent<ca_skill_et_petrifaction>();
								}
								else if(target.GetComponent<ca_skill_et_petrifaction>()!=null)
								{
									casetp = target.GetComponent<ca_skill_et_petrifaction>();
									casetp.CastUpdate();
								}
								cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*0.5f);
							}
							else if(CP.armor_type==2)
							{
								if(target.GetComponent<ca_skill_et_petrifaction>()==null)
								{
									target.AddComponent<ca_skill_et_petrifaction>();
								}
								else if(target.GetComponent<ca_skill_et_petrifaction>()!=null)
								{
									casetp = target.GetComponent<ca_skill_et_petrifaction>();
									casetp.CastUpdate();
								}
								cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
							}
							else if(CP.armor_type==3)
							{
								if(target.GetComponent<ca_skill_et_petrifaction>()==null)
								{
									target.AddComponent<ca_skill_et_petrifaction>();
								}
								else if(target.GetComponent<ca_skill_et_petrifaction>()!=null)
								{
									casetp = target.GetComponent<ca_skill_et_petrifaction>();
									casetp.CastUpdate();
								}
								cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*2);
							}
							else if(CP.armor_type==4)
							{
								if(target.GetComponent<ca_skill_et_petrifaction>()==null)
								{
									target.AddComponent<ca_skill_et_petrifaction>();
								}
								else if(target.GetComponent<ca_skill_et_petrifaction>()!=null)
								{
									casetp = target.GetComponent<ca_skill_et_petrifaction>();
									casetp.CastUpdate();
								}
								cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*1.5f);
							}	
						}
						else if(roll>=11)
						{
							if(CP.armor_type==0)
							{
								cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
							}
							else if(CP.armor_type==1)
							{
								cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*0.5f);
							}
							else if(CP.armor_type==2)
							{
								cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
							}
							else if(CP.armor_type==3)
							{
								cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*2);
							}
							else if(CP.armor_type==4)
							{
								cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*1.5f);
							}	
						}
									
			}
			else if(skill==2)
			{
				// This skill skips armor_p and applies only the armor-type multiplier, so damage
				// 100 against type 3 gives 200.
				if(CP.armor_type==0)
				{
					cdamage = Mathf.RoundToInt(damage);
				}
				else if(CP.armor_type==1)
				{
					cdamage = Mathf.RoundToInt(damage*0.5f);
				}
				else if(CP.armor_type==2)
				{
					cdamage = Mathf.RoundToInt(damage);
				}
				else if(CP.armor_type==3)
				{
					cdamage = Mathf.RoundToInt(damage*2);
				}
				else if(CP.armor_type==4)
				{
					cdamage = Mathf.RoundToInt(damage*1.5f);
				}	
			}
			else if(skill==3)
			{
				roll = Random.Range(0,100);
				// roll<=25 has 26 of 100 outcomes. The doubling happens after rounding, so damage
				// 100, armor_p 0.2 and type 4 give 80*1.5 = 120, doubled to 240.
				if(roll<=25)
				{
					if(CP.armor_type==0)
					{
						cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
						cdamage = cdamage*2;
					}
					else if(CP.armor_type==1)
					{
						cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*0.5f);
						cdamage = cdamage*2;
					}
					else if(CP.armor_type==2)
					{
						cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
						cdamage = cdamage*2;
					}
					else if(CP.armor_type==3)
					{
						cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*2);
						cdamage = cdamage*2;
					}
					else if(CP.armor_type==4)
					{
						cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*1.5f);
						cdamage = cdamage*2;
					}	
				}
				else if(roll>=26)
				{
					if(CP.armor_type==0)
					{
						cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
					}
					else if(CP.armor_type==1)
					{
						cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*0.5f);
					}
					else if(CP.armor_type==2)
					{
						cdamage = Mathf.RoundToInt(damage-(damage*CP.armor_p));
					}
					else if(CP.armor_type==3)
					{
						cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*2);
					}
					else if(CP.armor_type==4)
					{
						cdamage = Mathf.RoundToInt((damage-(damage*CP.armor_p))*1.5f);
					}	
				}
			}
		}
	}
}
