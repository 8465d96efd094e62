/*
 * Applies one area blast at its own position when Start runs, then removes itself two seconds
 * later through the destr coroutine. BoomTargets gathers colliders within boom_range and changes
 * each creep's health through its ca_creep_params, in a way chosen by skill and by the creep's
 * armor_type. For skills 0, 2 and 3 it calls calcdamage, which writes its result into the shared
 * cdamage field using the CP that BoomTargets set just before. Skill 1 handles damage inline and,
 * on a roll of 0 to 2, adds or refreshes ca_skill_et_fracture on the creep. Because Start runs on
 * the first frame, whoever spawns this object must set damage, skill, boom_range and owner
 * straight after instantiating it.
 */
using System;
using System.Collections;
using UnityEngine;

public class ca_h_earth_p_b2_boom : MonoBehaviour
{
	/// <summary>
	/// The creep being processed in the current loop pass; calcdamage reads it, so it must be
	/// assigned before each call.
	/// </summary>
	private ca_creep_params CP;

	/// <summary>
	/// Set from owner in Start; it gains experience from kills made by this blast.
	/// </summary>
	private ca_h_earth_tower_lv4_b2 owner1;

    private ca_skill_et_fracture csetf;

	public int armor_reduce;

	public int attacktype;

	public int boom_range;

	/// <summary>
	/// Scratch result for one creep, overwritten on every pass through the loop.
	/// </summary>
	public int cdamage;

	public int damage;

	public GameObject owner;

	public GameObject target;

	/// <summary>
	/// Last random draw, from 0 to 99; both BoomTargets and calcdamage write it.
	/// </summary>
	public int roll;

	public int skill;

	private void Start()
	{
		// The owner is gone if its tower was sold while the shell flew; owner1 then stays null,
		// and the experience code checks for that.
		if (owner != null) owner1 = owner.GetComponent<ca_h_earth_tower_lv4_b2>();
		BoomTargets(transform.position);
		StartCoroutine("destr", 2f);
	}

	private GameObject BoomTargets(Vector3 position)
	{
		// Layer mask 256 is bit 8, so only colliders on layer 8 are returned; each one is expected
		// to carry ca_creep_params.
		Collider[] hits = Physics.OverlapSphere(position, boom_range, 256);
		if (hits.Length == 0)
		{
			// Start discards this return value, and result below is never assigned, so callers
			// always receive null.
			return null;
		}
		GameObject result = null;
		foreach (Collider collider in hits)
		{
			if (skill == 0 || skill == 2 || skill == 3)
			{
				// CP must be set before calcdamage, because calcdamage has no parameters and reads
				// this field.
				CP = collider.GetComponent<ca_creep_params>();
				calcdamage();
				CP.AdjustCurrentHealth(cdamage);
				// Experience is granted only when this hit leaves curHP at zero or below and the
				// tower is still under exp_max; one reward can overshoot the cap (exp 90, max 100,
				// reward 25 gives 115).
				if (owner1 != null && CP.curHP <= 0f && owner1.exp < owner1.exp_max)
				{
					owner1.exp += CP.Exp_Reward;
				}
			}
			if (skill == 1)
			{
				CP = collider.GetComponent<ca_creep_params>();
				// Random.Range with int bounds excludes the upper bound, so roll <= 2 matches 3 of
				// the 100 values.
				roll = UnityEngine.Random.Range(0, 100);
				if (roll <= 2)
				{
					// Multipliers by armor_type after armor reduction: 0 and 2 give ×1, 1 gives
					// ×0.5, 3 gives ×2, and 4 gives ×1.5; other types take no damage here.
					if (CP.armor_type == 0)
					{
						// The first proc adds the fracture component; later procs call CastUpdate
						// on the one already attached.
						if (collider.GetComponent<ca_skill_et_fracture>() == null)
						{
							collider.gameObject.AddComponent<ca_skill_et_fracture>();
						}
						else if (collider.GetComponent<ca_skill_et_fracture>() != null)
						{
							csetf = collider.GetComponent<ca_skill_et_fracture>();
							csetf.CastUpdate();
						}
						// Armor reduction is damage·(1 − armor_p), rounded; damage 100 with
						// armor_p 0.2 gives 80.
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 1)
					{
						if (collider.GetComponent<ca_skill_et_fracture>() == null)
						{
							collider.gameObject.AddComponent<ca_skill_et_fracture>();
						}
						else if (collider.GetComponent<ca_skill_et_fracture>() != null)
						{
							csetf = collider.GetComponent<ca_skill_et_fracture>();
							csetf.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 2)
					{
						if (collider.GetComponent<ca_skill_et_fracture>() == null)
						{
							collider.gameObject.AddComponent<ca_skill_et_fracture>();
						}
						else if (collider.GetComponent<ca_skill_et_fracture>() != null)
						{
							csetf = collider.GetComponent<ca_skill_et_fracture>();
							csetf.CastUpdate();
						}
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 3)
					{
						if (collider.GetComponent<ca_skill_et_fracture>() == null)
						{
							collider.gameObject.AddComponent<ca_skill_et_fracture>();
						}
						else if (collider.GetComponent<ca_skill_et_fracture>() != null)
						{
							csetf = collider.GetComponent<ca_skill_et_fracture>();
							csetf.CastUpdate();
						}
						// With the numbers above, armor_type 3 gives (100 − 20)·2 = 160.
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2f);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 4)
					{
						if (collider.GetComponent<ca_skill_et_fracture>() == null)
						{
							collider.gameObject.AddComponent<ca_skill_et_fracture>();
						}
						else if (collider.GetComponent<ca_skill_et_fracture>() != null)
						{
							csetf = collider.GetComponent<ca_skill_et_fracture>();
							csetf.CastUpdate();
						}
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
						CP.AdjustCurrentHealth(cdamage);
					}
				}
				else
				{
					if (roll < 3)
					{
						continue;
					}
					// Without a proc, the same formula applies but no fracture component is
					// touched.
					if (CP.armor_type == 0)
					{
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 1)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 2)
					{
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 3)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2f);
						CP.AdjustCurrentHealth(cdamage);
					}
					if (CP.armor_type == 4)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
						CP.AdjustCurrentHealth(cdamage);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Sets cdamage for the current CP: skill 0 uses the armor-reduced formula, skill 2 ignores
	/// armor_p, and skill 3 adds a chance to double the damage.
	/// </summary>
	private void calcdamage()
	{
		if (skill == 0)
		{
			if (CP.armor_type == 0)
			{
				cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
			}
			if (CP.armor_type == 1)
			{
				cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
			}
			if (CP.armor_type == 2)
			{
				cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
			}
			if (CP.armor_type == 3)
			{
				cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2f);
			}
			if (CP.armor_type == 4)
			{
				cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
			}
		}
		else
		{
			if (skill <= 0)
			{
				return;
			}
			// armor_p plays no part here; damage 100 on armor_type 4 gives 150.
			if (skill == 2)
			{
				if (CP.armor_type == 0)
				{
					cdamage = Mathf.RoundToInt(damage);
				}
				else if (CP.armor_type == 1)
				{
					cdamage = Mathf.RoundToInt(damage * 0.5f);
				}
				else if (CP.armor_type == 2)
				{
					cdamage = Mathf.RoundToInt(damage);
				}
				else if (CP.armor_type == 3)
				{
					cdamage = Mathf.RoundToInt(damage * 2f);
				}
				else if (CP.armor_type == 4)
				{
					cdamage = Mathf.RoundToInt(damage * 1.5f);
				}
			}
			else
			{
				if (skill != 3)
				{
					return;
				}
				// Rolls 0 to 25 (26 of 100 values) double the rounded result; damage 100, armor_p
				// 0.2 and armor_type 1 give 40, doubled to 80.
				roll = UnityEngine.Random.Range(0, 100);
				if (roll <= 25)
				{
					if (CP.armor_type == 0)
					{
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						cdamage *= 2;
					}
					else if (CP.armor_type == 1)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
						cdamage *= 2;
					}
					else if (CP.armor_type == 2)
					{
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
						cdamage *= 2;
					}
					else if (CP.armor_type == 3)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2f);
						cdamage *= 2;
					}
					else if (CP.armor_type == 4)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
						cdamage *= 2;
					}
				}
				else if (roll >= 26)
				{
					if (CP.armor_type == 0)
					{
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
					}
					else if (CP.armor_type == 1)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 0.5f);
					}
					else if (CP.armor_type == 2)
					{
						cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
					}
					else if (CP.armor_type == 3)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 2f);
					}
					else if (CP.armor_type == 4)
					{
						cdamage = Mathf.RoundToInt((damage - damage * CP.armor_p) * 1.5f);
					}
				}
			}
		}
	}

	/// <summary>
	/// StartCoroutine in Start passes 2 as waitTime, so the object lasts two seconds after the
	/// blast.
	/// </summary>
	private IEnumerator destr(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);
	}
}
