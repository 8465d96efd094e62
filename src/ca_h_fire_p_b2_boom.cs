/*
 * Deals a one-time area blast where this shell spawns, then removes the shell. Start looks up the
 * tower that fired it, and BoomTargets hits every layer-8 creep within boom_range according to
 * skill. For skills 0, 2 and 3 it calls calcdamage, which reads the creep held in the shared CP
 * field and writes cdamage, so CP must be set before each call. Kills from those skills feed
 * experience back to the tower.
 */
using UnityEngine;
using System.Collections;

public class ca_h_fire_p_b2_boom : MonoBehaviour 
{
	ca_skill_ft_blind csftb;
	ca_creep_params CP;	
	
	//PUBLIC
	public GameObject owner;
	public GameObject target;	
	
	public int damage;
	public int cdamage;
	/// <summary>
	/// skill picks the blast's effect: 0 is an armor-reduced hit, 2 is a hit that ignores armor_p,
	/// 3 is an armor-reduced hit with a chance to double, and 1 is blind plus an armor-reduced hit;
	/// any other value hits nothing.
	/// </summary>
	public int skill;
	public int roll;
	public int attacktype;
	public int armor_reduce;
	public int boom_range;
	
	ca_h_fire_tower_lv4_b2 owner1;
	
	void Start()
	{
		
		// A gone owner (its tower sold while the shell flew) or a missing tower component only
		// skips the experience gain below.
		if (owner != null) owner1 = owner.GetComponent<ca_h_fire_tower_lv4_b2>();		

		
		// Damage lands once, at spawn, from the shell's position at that moment; the shell then
		// stays two seconds until destr destroys it.
		BoomTargets(transform.position);	
		
		StartCoroutine("destr", 2.00f);
		
	}
	
	//===========================================================================================
	GameObject BoomTargets(Vector3 position)
	{
		// The mask 1 << 8 limits hits to colliders on layer 8, and each such collider inside the
		// sphere is processed once per blast.
		Collider[] cachedTargets = Physics.OverlapSphere(position, boom_range, 1 << 8);
	
		if(cachedTargets.Length == 0) return null;
		GameObject closest = null;
		
		foreach(Collider col in cachedTargets)
		{
			if(skill == 0 || skill == 2 || skill == 3)
			{
			
				CP = col.GetComponent<ca_creep_params>();
				calcdamage();

				CP.AdjustCurrentHealth(cdamage);
				// Experience is granted only when this hit brought the creep to zero HP or below
				// and the tower is still under exp_max. The check comes before the add, so one
				// reward can carry exp past exp_max.
				if( owner1 != null && CP.curHP <= 0 && owner1.exp < owner1.exp_max) owner1.exp += CP.Exp_Reward;
			}
			
			if(skill == 1)
			{
				CP = col.GetComponent<ca_creep_params>();
				if(CP.armor_type ==0)
				{
					// Each creep gets one blind component: the first hit adds it, and later hits
					// call CastUpdate on the existing one.
					if(col.GetComponent<ca_skill_ft_blind>()== null)
					{
					col.gameObject.AddComponent<ca_skill_ft_blind>();
					}
					else if(col.GetComponent<ca_skill_ft_blind>()!= null)
					{
						csftb = col.GetComponent<ca_skill_ft_blind>();
						csftb.CastUpdate();
					}

                    // This uses the same armor formula as calcdamage uses for skill 0, but skill 1
                    // grants no experience. Example: damage 100 and armor_p 0.2 give 80.
                    cdamage = Mathf.RoundToInt(damage - ( damage * CP.armor_p));
					CP.AdjustCurrentHealth(cdamage);
				
				}
				if(CP.armor_type ==1)
				{
					if(col.GetComponent<ca_skill_ft_blind>()== null)
					{
					col.gameObject.AddComponent<ca_skill_ft_blind>();
					}
					else if(col.GetComponent<ca_skill_ft_blind>()!= null)
					{
						csftb = col.GetComponent<ca_skill_ft_blind>();
						csftb.CastUpdate();
					}

					cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					CP.AdjustCurrentHealth(cdamage);
				
				}
				if(CP.armor_type ==2 )
				{
					if(col.GetComponent<ca_skill_ft_blind>()== null)
					{
					col.gameObject.AddComponent<ca_skill_ft_blind>();
					}
					else if(col.GetComponent<ca_skill_ft_blind>()!= null)
					{
						csftb = col.GetComponent<ca_skill_ft_blind>();
						csftb.CastUpdate();
					}

					// Armor types 2, 3 and 4 scale the reduced hit by 2, 1.5 and 0.5; with damage
					// 100 and armor_p 0.2 that gives 160, 120 and 40.
					cdamage = Mathf.RoundToInt((damage - ( damage * CP.armor_p)) * 2f);
					CP.AdjustCurrentHealth(cdamage);
				}
				if(CP.armor_type ==3)
				{
					if(col.GetComponent<ca_skill_ft_blind>()== null)
					{
					col.gameObject.AddComponent<ca_skill_ft_blind>();
					}
					else if(col.GetComponent<ca_skill_ft_blind>()!= null)
					{
						csftb = col.GetComponent<ca_skill_ft_blind>();
						csftb.CastUpdate();
					}

					cdamage = Mathf.RoundToInt((damage - ( damage * CP.armor_p)) * 1.5f);
					CP.AdjustCurrentHealth( cdamage);
				}
				if(CP.armor_type ==4 )
				{
					if(col.GetComponent<ca_skill_ft_blind>()== null)
					{
					col.gameObject.AddComponent<ca_skill_ft_blind>();
					}
					else if(col.GetComponent<ca_skill_ft_blind>()!= null)
					{
						csftb = col.GetComponent<ca_skill_ft_blind>();
						csftb.CastUpdate();
					}

					cdamage = Mathf.RoundToInt((damage - ( damage * CP.armor_p)) * 0.5f);
					CP.AdjustCurrentHealth( cdamage);
				}
				
			}

				
		}
		if(closest == null) return null;		
		
		return closest;
	}
	
	/// <summary>
	/// Sets cdamage for the creep in CP. armor_p removes that fraction of damage, then armor_type
	/// picks a multiplier: 0 and 1 keep the value, 2 doubles it, 3 multiplies by 1.5 and 4 halves
	/// it. An armor_type outside 0 to 4 leaves cdamage at the previous creep's value.
	/// </summary>
	void calcdamage()
	{
		if(skill == 0)
		{
			if(CP.armor_type ==0)
			{
			      cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
			}
			
			if(CP.armor_type ==1)
			{
			      cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
			}
			if(CP.armor_type ==2 )
			{
			      cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);
			}
			if(CP.armor_type ==3)
			{
			      cdamage = Mathf.RoundToInt((damage - (damage *CP.armor_p)) * 1.5f);
			}
			if(CP.armor_type ==4)
			{
			      cdamage = Mathf.RoundToInt((damage -(damage * CP.armor_p)) * 0.5f);
			}
		}
		else if(skill >0)
		{
			if(skill ==2)
			{
			if(CP.armor_type ==0)
			{
			      // Skill 2 skips armor_p and applies only the type multiplier, so damage 100 on
			      // armor type 3 gives 150.
			      cdamage = Mathf.RoundToInt((damage));
			}
			else if(CP.armor_type ==1)
			{
			      cdamage = Mathf.RoundToInt((damage));
			}
			else if(CP.armor_type ==2 )
			{
			      cdamage = Mathf.RoundToInt((damage* 2));
			}
			else if(CP.armor_type ==3)
			{
			      cdamage = Mathf.RoundToInt((damage * 1.5f));
			}
			else if(CP.armor_type ==4)
			{
			      cdamage = Mathf.RoundToInt((damage) * 0.5f);
			}
			}
			else if(skill ==3)
			{
				// Random.Range with ints excludes 100, so roll is 0 to 99, and values 0 to 25
				// double the hit: 26 chances in 100.
				roll = Random.Range(0, 100);
				if(roll <= 25)
				{
					 if(CP.armor_type ==0)
					 {
					 	cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
						// Doubling comes after rounding: damage 100, armor_p 0.2 and armor type 3
						// give 120, then 240.
						cdamage = cdamage * 2;
					 }
					 else if(CP.armor_type ==1)
					 {
					 	cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
						cdamage = cdamage * 2;
					 }
					 else if(CP.armor_type ==2 )
					 {
					 	cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);
						cdamage = cdamage * 2;
					 }
					 else if(CP.armor_type ==3)
					 {
					 	cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
						cdamage = cdamage * 2;
					 }
					 else if(CP.armor_type ==4)
					 {
					 	cdamage = Mathf.RoundToInt((damage -(damage * CP.armor_p)) * 0.5f);
						cdamage = cdamage * 2;
					 }
			}
			else if(roll >= 26)
			{
					 if(CP.armor_type ==0)
					 {
					 	cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					 }
					 else if(CP.armor_type ==1)
					 {
					 	cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					 }
					 else if(CP.armor_type ==2 )
					 {
					 	cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);
					 }
					 else if(CP.armor_type ==3)
					 {
					 	cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
					 }
					 else if(CP.armor_type ==4)
					 {
					 	cdamage = Mathf.RoundToInt((damage -(damage * CP.armor_p)) * 0.5f);
					 }
			}
		
		}
		}

	
}
	
	IEnumerator destr(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		Destroy(gameObject);
	}
}
