/*
 * Applies a one-shot area blast. On Start it finds every collider on physics layer 8 within
 * boom_range, damages each through its ca_creep_params, and then removes itself two seconds later.
 * The public fields are read during Start, so they must already hold their values when Start runs.
 * skill picks the damage rule: 0, 2 and 3 go through calcdamage, while 1 is handled inline with a
 * chance to add or refresh ca_skill_wt_hurl on the creep. CP, cdamage and roll are shared fields
 * rewritten for each target, so calcdamage is only valid right after CP has been set to the
 * current collider's component.
 */
using UnityEngine;
using System.Collections;

public class ca_h_water_p_b2_boom : MonoBehaviour
{
	/// <summary>
	/// Holds the hurl component already on a creep while CastUpdate is called on it; it is
	/// reassigned for each creep that gets one.
	/// </summary>
	ca_skill_wt_hurl caswth;
	/// <summary>
	/// The creep being processed in the loop, set once per collider; calcdamage reads its
	/// armor_type and armor_p.
	/// </summary>
	ca_creep_params CP=null;
    ca_h_water_tower_lv4_b2 owner1=null;
    public GameObject owner=null;
    public GameObject target = null;    
    /// <summary>
    /// Base damage before armour. Each armour rule scales it, and only skill 2 ignores armor_p.
    /// </summary>
    public int damage;
    /// <summary>
    /// Damage for the current target only, overwritten for each collider and then passed to
    /// AdjustCurrentHealth.
    /// </summary>
    public int cdamage;   
    public int skill=0;        
    /// <summary>
    /// Holds a value from Random.Range(0, 100); the integer overload excludes the upper bound, so
    /// it is 0 to 99.
    /// </summary>
    public int roll;
    public int attacktype =0;
    public int armor_reduce=0;
    /// <summary>
    /// Radius in world units of the overlap sphere; the int is widened to float for the physics
    /// query.
    /// </summary>
    public int boom_range;

    void Start()
    {
        // owner1 stays null if owner is gone (its tower sold while the shell flew) or lacks
        // ca_h_water_tower_lv4_b2, and then no experience is granted.
        if (owner != null) owner1 = owner.GetComponent<ca_h_water_tower_lv4_b2>();
        // The blast resolves once, at spawn, not every frame, so creeps that enter the area later
        // are never hit.
        BoomTargets(transform.position);
        // The coroutine is started by name with 2f as its argument, so the object lingers two
        // seconds whether or not anything was hit.
        StartCoroutine("destr",2f);     
    }
    /// <summary>
    /// Queries the sphere once and applies the skill's damage rule to each collider it finds.
    /// </summary>
    GameObject BoomTargets(Vector3 position)
    {
        // The mask 1 << 8 keeps only layer 8. Every collider found is later assumed to carry
        // ca_creep_params.
        Collider[] targets = Physics.OverlapSphere(position, boom_range, 1 << 8);

        // With nothing in range no damage is dealt, but Start still goes on to schedule destr.
        if (targets.Length == 0)
        {
            return null;
        }
        GameObject closest = null;
        foreach (Collider c in targets)
        {
            if (skill == 0 || skill == 2 || skill == 3)
            {
                // CP must be set before calcdamage, which reads it to fill cdamage.
                CP = c.GetComponent<ca_creep_params>();
                calcdamage();
                CP.AdjustCurrentHealth(cdamage);
                // The cap is checked before the reward is added, so exp can pass exp_max. For
                // example, exp 95, max 100 and a reward of 20 gives 115.
                if (owner1 != null && CP.curHP <= 0 && owner1.exp < owner1.exp_max)
                {                    
                    owner1.exp = owner1.exp + CP.Exp_Reward;                    
                }
            }
            
            if (skill == 1)
            {
                // Drawing 0 to 99 and testing roll <= 10 passes on 11 of 100 values, an 11% chance
                // of the hurl branch.
                roll = Random.Range(0, 100);                
                CP = c.GetComponent<ca_creep_params>();
                if (roll <= 10)
                {
                    if (CP.armor_type == 0)
                    {
                        // A creep that already has the component gets CastUpdate on it, so a
                        // repeat proc adds no second component.
                        if (c.GetComponent<ca_skill_wt_hurl>() == null)
                        {
                            c.gameObject.AddComponent<ca_skill_wt_hurl>();
                        }
                        else if (c.GetComponent<ca_skill_wt_hurl>() != null)
                        {
                            caswth = c.GetComponent<ca_skill_wt_hurl>();
                            caswth.CastUpdate();
                        }

                        // Type 0 takes damage reduced by armour. For example, damage 100 with
                        // armor_p 0.2 gives 80.
                        cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
                        CP.AdjustCurrentHealth(cdamage);                  
                    }
                    if (CP.armor_type == 1)
                    {
                        if (c.GetComponent<ca_skill_wt_hurl>() == null)
                        {
                            c.gameObject.AddComponent<ca_skill_wt_hurl>();
                        }
                        else if (c.GetComponent<ca_skill_wt_hurl>() != null)
                        {
                            caswth = c.GetComponent<ca_skill_wt_hurl>();
                            caswth.CastUpdate();
                        }
                        // Type 1 doubles the reduced damage: 100 with armor_p 0.2 gives 80 × 2 =
                        // 160.
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);
                        CP.AdjustCurrentHealth(cdamage);
                    }
                    if (CP.armor_type == 2)
                    {
                        if (c.GetComponent<ca_skill_wt_hurl>() == null)
                        {
                            c.gameObject.AddComponent<ca_skill_wt_hurl>();
                        }
                        else if (c.GetComponent<ca_skill_wt_hurl>() != null)
                        {
                            caswth = c.GetComponent<ca_skill_wt_hurl>();
                            caswth.CastUpdate();
                        }
                        // Type 2 multiplies by 1.5: 80 × 1.5 = 120.
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);       
                        CP.AdjustCurrentHealth(cdamage);
                    }
                    if (CP.armor_type == 3)
                    {
                        if (c.GetComponent<ca_skill_wt_hurl>() == null)
                        {
                            c.gameObject.AddComponent<ca_skill_wt_hurl>();
                        }
                        else if (c.GetComponent<ca_skill_wt_hurl>() != null)
                        {
                            caswth = c.GetComponent<ca_skill_wt_hurl>();
                            caswth.CastUpdate();
                        }
                        // Type 3 halves the reduced damage: 80 × 0.5 = 40.
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
                        CP.AdjustCurrentHealth(cdamage);
                    }
                    if (CP.armor_type == 4)
                    {
                        if (c.GetComponent<ca_skill_wt_hurl>() == null)
                        {
                            c.gameObject.AddComponent<ca_skill_wt_hurl>();
                        }
                        else if (c.GetComponent<ca_skill_wt_hurl>() != null)
                        {
                            caswth = c.GetComponent<ca_skill_wt_hurl>();
                            caswth.CastUpdate();
                        }
                        cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p)); ;
                        CP.AdjustCurrentHealth(cdamage);
                    }
                }
                else if (roll >= 11)
                {
                    if (CP.armor_type == 0)
                    {
                        cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
                        CP.AdjustCurrentHealth(cdamage);
                    }
                    else if (CP.armor_type == 1)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);
                        CP.AdjustCurrentHealth(cdamage);
                    }
                    else if (CP.armor_type == 2)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);                        
                        CP.AdjustCurrentHealth(cdamage);
                    }
                    else if (CP.armor_type == 3)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
                        CP.AdjustCurrentHealth(cdamage);
                    }
                    else if (CP.armor_type == 4)
                    {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));;
                        CP.AdjustCurrentHealth(cdamage);
                    }
                }
            }
        }
        return closest;
    }

    /// <summary>
    /// Fills cdamage, and for skill 3 also roll, from skill, damage and CP. It applies nothing
    /// itself; the caller passes cdamage to AdjustCurrentHealth.
    /// </summary>
    void calcdamage()
    {
        // Skill 0 multiplies the armour-reduced damage by 1 for types 0 and 4, 2 for type 1, 1.5
        // for type 2 and 0.5 for type 3.
        if (skill == 0)
        {
            if (CP.armor_type == 0)
            {
                cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
            }
            if (CP.armor_type == 1)
            {
                cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);
            }
            if (CP.armor_type == 2)
            {
                cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
            }
            if (CP.armor_type == 3)
            {
                cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
            }
            if (CP.armor_type == 4)
            {
				cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
            }
        }
           
        else if (skill > 0)
        {
            // Skill 2 skips armor_p and applies only the type multiplier. For example, damage 100
            // on type 3 gives 50 whatever the armour.
            if (skill == 2)
            {
                if (CP.armor_type == 0)
                {
                    cdamage = Mathf.RoundToInt(damage);
                }
                else if (CP.armor_type == 1)
                {
                    cdamage = Mathf.RoundToInt(damage * 2);
                }
                else if (CP.armor_type == 2)
                {
                    cdamage = Mathf.RoundToInt(damage * 1.5f);
                }
                else if (CP.armor_type == 3)
                {
                    cdamage = Mathf.RoundToInt(damage * 0.5f);
                }
                else if (CP.armor_type == 4)
                {
                    cdamage = Mathf.RoundToInt(damage);
                }
            }
            else if (skill == 3)
            {
                // Drawn again for each target, so each creep in the blast rolls independently.
                roll = Random.Range(0, 100);
                // roll <= 25 covers 26 of the 100 values, a 26% chance to double.
                if (roll <= 25)
                {
                    if (CP.armor_type == 0)
                    {
                        cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
                        // Doubling comes after rounding, so this branch always yields an even
                        // number. Damage 100, armor_p 0.2 and type 2 give 120, then 240.
                        cdamage = cdamage * 2;                        
                    }
                    else if (CP.armor_type == 1)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);
                        cdamage = cdamage * 2;
                    }
                    else if (CP.armor_type == 2)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);
                        cdamage = cdamage * 2;                       
                    }
                    else if (CP.armor_type == 3)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
                        cdamage = cdamage * 2;
                    }
                    else if (CP.armor_type == 4)
                    {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
                        cdamage = cdamage * 2;
                    }
                }
                else if (roll >= 26)
                {
                    if (CP.armor_type == 0)
                    {
                        cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));                        
                    }
                    else if (CP.armor_type == 1)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 2);                        
                    }
                    else if (CP.armor_type == 2)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 1.5f);                        
                    }
                    else if (CP.armor_type == 3)
                    {
                        cdamage = Mathf.RoundToInt((damage - (damage * CP.armor_p)) * 0.5f);
                    }
                    else if (CP.armor_type == 4)
                    {
						cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));;
                    }
                }
            }
        }
    }
                  
    /// <summary>
    /// WaitForSeconds counts scaled game time, so pausing the time scale also delays the removal.
    /// </summary>
    IEnumerator destr(float waitTime)
    {       
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);       
    }
}
