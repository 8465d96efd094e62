/*
 * Runs a spinning area bomb that, on a repeating pulse, damages every collider on physics layer 8
 * inside boom_range. Each pulse calls BoomTargets, which stores each hit creep in CP and has
 * calcdamage turn damage into cdamage from that creep's armor and the bomb's skill. When a hit
 * leaves a creep at zero health or below, its Exp_Reward is credited to the owning tower. The bomb
 * destroys itself through the destr coroutine, started in Start and again on each hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ca_h_air_p_b2_boom : MonoBehaviour
{
	/// <summary>
	/// Seconds left until the next pulse; at its default of 0 the first FixedUpdate fires a pulse
	/// at once.
	/// </summary>
	private float atk_t;
	/// <summary>
	/// Scratch slot for the creep being hit; BoomTargets must set it before each calcdamage call,
	/// which reads it.
	/// </summary>
	private ca_creep_params CP;
	private ca_h_air_tower_lv4_b2 owner1;
	public GameObject owner;
	public Material maintexture;
	public GameObject target;
	public int damage;
	/// <summary>
	/// Result of calcdamage for the current creep; it is a field, so an armor type or skill with no
	/// branch keeps the previous creep's value.
	/// </summary>
	public int cdamage;
	/// <summary>
	/// Selects the damage rule: 0 is plain, 1 adds a knockback chance, 2 ignores armor_p, and 3
	/// adds a double-damage chance.
	/// </summary>
	public int skill;
	public int roll;
	public int attacktype;
	public int armor_reduce;
	public int boom_range;

	private void Start()
	{
		// The owner is gone if its tower was sold while the shell flew; owner1 then stays null.
		if (this.owner != null) this.owner1 = this.owner.GetComponent<ca_h_air_tower_lv4_b2>();
		StartCoroutine("destr", 4.2f);
	}

	private void FixedUpdate()
	{
		// A pulse fires only when atk_t is exactly 0, which the clamp below produces once the
		// countdown goes negative. The same call subtracts a step from the new 0.1, so pulses come
		// about 0.1 s apart plus a physics step or two.
		if (this.atk_t == 0f)
		{
			this.BoomTargets(transform.position);
			this.atk_t = 0.1f;
		}
		if (this.atk_t < 0f)
		{
			this.atk_t = 0f;
		}
		if (this.atk_t > 0f)
		{
			this.atk_t -= Time.deltaTime;
		}
		transform.Rotate(Vector3.up * 120f * Time.deltaTime);
	}

	private GameObject BoomTargets(Vector3 position)
	{
		// Mask 256 is bit 8, so only colliders on layer 8 are found, and each collider found is
		// hit once per pulse.
		Collider[] hitColliders = Physics.OverlapSphere(position, this.boom_range, 256);
		if (hitColliders.Length == 0)
		{
			return null;
		}
		foreach (Collider collider in hitColliders)
		{
			this.CP = collider.GetComponent<ca_creep_params>();
			this.calcdamage();
			this.CP.AdjustCurrentHealth(this.cdamage);
			// Exp is granted only while it is below exp_max before adding, so one reward can take
			// it past the cap.
			if (this.owner1 != null && this.CP.curHP <= 0f && this.owner1.exp < this.owner1.exp_max)
			{
				this.owner1.exp += this.CP.Exp_Reward;
			}
            // This is started once per collider on every pulse, and once in Start, so the bomb
            // ends 4.2 s after it lands, whether or not anything is in range.
            StartCoroutine("destr", 4.2f);
		}
		return null;
	}

	/// <summary>
	/// Base damage is damage × (1 − armor_p), rounded and scaled by armor type: ×1 for types 0 and
	/// 3, ×1.5 for 1, ×0.5 for 2 and ×2 for 4. For example, damage 100, armor_p 0.2 and type 1 give
	/// 80 × 1.5 = 120.
	/// </summary>
	private void calcdamage()
	{
		if (this.skill == 0)
		{
			if (this.CP.armor_type == 0)
			{
				this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
			}
			if (this.CP.armor_type == 1)
			{
				this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 1.5f);
			}
			if (this.CP.armor_type == 2)
			{
				this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 0.5f);
			}
			if (this.CP.armor_type == 3)
			{
				this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
			}
			if (this.CP.armor_type == 4)
			{
				this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 2f);
			}
		}
		else if (this.skill > 0)
		{
			if (this.skill == 1)
			{
				// Random.Range with ints excludes the top value, so roll is 0 to 99 and rolls 0 to
				// 2 give a 3 in 100 chance to set knockback slots 0 and 3.
				this.roll = UnityEngine.Random.Range(0, 100);
				if (this.roll <= 2)
				{
					if (this.CP.armor_type == 0)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
						this.CP.knockback[0] = true;
						this.CP.knockback[3] = true;
					}
					else if (this.CP.armor_type == 1)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 1.5f);
						this.CP.knockback[0] = true;
						this.CP.knockback[3] = true;
					}
					else if (this.CP.armor_type == 2)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 0.5f);
						this.CP.knockback[0] = true;
						this.CP.knockback[3] = true;
					}
					else if (this.CP.armor_type == 3)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
						this.CP.knockback[0] = true;
						this.CP.knockback[3] = true;
					}
					else if (this.CP.armor_type == 4)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 2f);
						this.CP.knockback[0] = true;
						this.CP.knockback[3] = true;
					}
				}
				else if (this.roll >= 3)
				{
					if (this.CP.armor_type == 0)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
					}
					else if (this.CP.armor_type == 1)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 1.5f);
					}
					else if (this.CP.armor_type == 2)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 0.5f);
					}
					else if (this.CP.armor_type == 3)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
					}
					else if (this.CP.armor_type == 4)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 2f);
					}
				}
			}
			else if (this.skill == 2)
			{
				// Armor_p is skipped here and only the type multiplier applies: damage 100 on type
				// 4 gives 200.
				if (this.CP.armor_type == 0)
				{
					this.cdamage = Mathf.RoundToInt(this.damage);
				}
				else if (this.CP.armor_type == 1)
				{
					this.cdamage = Mathf.RoundToInt(this.damage * 1.5f);
				}
				else if (this.CP.armor_type == 2)
				{
					this.cdamage = Mathf.RoundToInt(this.damage * 0.5f);
				}
				else if (this.CP.armor_type == 3)
				{
					this.cdamage = Mathf.RoundToInt(this.damage);
				}
				else if (this.CP.armor_type == 4)
				{
					this.cdamage = Mathf.RoundToInt(this.damage * 2f);
				}
			}
			else if (this.skill == 3)
			{
				// Rolls 0 to 25 give a 26 in 100 chance of double damage, applied after rounding:
				// damage 100, armor_p 0.5 and type 2 give 25, then 50.
				this.roll = UnityEngine.Random.Range(0, 100);
				if (this.roll <= 25)
				{
					if (this.CP.armor_type == 0)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
						this.cdamage *= 2;
					}
					else if (this.CP.armor_type == 1)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 1.5f);
						this.cdamage *= 2;
					}
					else if (this.CP.armor_type == 2)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 0.5f);
						this.cdamage *= 2;
					}
					else if (this.CP.armor_type == 3)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
						this.cdamage *= 2;
					}
					else if (this.CP.armor_type == 4)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 2f);
						this.cdamage *= 2;
					}
				}
				else if (this.roll >= 26)
				{
					if (this.CP.armor_type == 0)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
					}
					else if (this.CP.armor_type == 1)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 1.5f);
					}
					else if (this.CP.armor_type == 2)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 0.5f);
					}
					else if (this.CP.armor_type == 3)
					{
						this.cdamage = Mathf.RoundToInt(this.damage - this.damage * this.CP.armor_p);
					}
					else if (this.CP.armor_type == 4)
					{
						this.cdamage = Mathf.RoundToInt((this.damage - this.damage * this.CP.armor_p) * 2f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Waits waitTime seconds and removes the bomb; every pending copy ends the same object.
	/// </summary>
	private IEnumerator destr(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);
	}
}
