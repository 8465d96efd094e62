/*
 * Steers a projectile onto its target's collider center each physics step and, on arrival, applies
 * damage that depends on the learned skill and the target's armor. Start caches the target's
 * ca_creep_params and the owner's ca_h_arrow_tower_lv4, and the owner is given Exp_Reward when the
 * hit kills.
 */
using UnityEngine;

public class ca_h_arrow_p : MonoBehaviour {
    private ca_skill_at_armor_reduce csatar;
    private ca_creep_params CP;
    private ca_h_arrow_tower_lv4 owner1;
    public GameObject owner;
    public Material maintexture;
	public GameObject target;		
	public Transform arrow_p;
	public int moveSpeed ;          
	public int rotationSpeed ;
    public int damage;
    public int cdamage;
    public int skill;               
    public int roll;                //random rlease skill
    public int attacktype;
    public int armor_reduce;

    void Start()
	{
		if (target != null) {
            CP = target.GetComponent<ca_creep_params>();
            owner1 = owner.GetComponent<ca_h_arrow_tower_lv4>();
		}
		
		arrow_p =transform;
		// Start overwrites any inspector values with a speed of 15 and a rotation speed of 20.
		moveSpeed = 15;                   
		rotationSpeed = 20;
        
	}
		
	void FixedUpdate ()
	{
        if (target != null && owner != null)
        {

            float distance = Vector3.Distance(target.transform.collider.bounds.center, arrow_p.position);

            arrow_p.LookAt(target.transform.collider.bounds.center);
            arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime;

            // A hit counts within 0.5 units. Exp is credited only if the owner has a
            // ca_h_arrow_tower_lv4, the creep's health is at or below zero after the damage, and
            // the owner is below exp_max.
            if (distance < 0.5f)
            {
                calcdamage();
                CP.AdjustCurrentHealth(cdamage);

                if(owner1 != null)
                {
                    if(CP.curHP <= 0 && owner1.exp < owner1.exp_max)
                    {
                        owner1.exp += CP.Exp_Reward;
                    }
                }
                Destroy(gameObject);
                enabled = false;
            }
        }

        // The projectile removes itself once either its target or its owner is gone.
        if(target == null || owner == null)
        {
            Destroy(gameObject);
        }
	}

    void calcdamage()
    {
        if (skill == 0)
        {
            // armor_p is the fraction of damage removed, so damage 40 with armor_p 0.25 gives 30.
            cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
        }

        if (skill > 0)
        {
            if (skill == 1)
            {
                // Skill 1 adds the armor-reduce component on the first hit and calls CastUpdate on
                // it on later hits, then deals normal armored damage.
                if (target.GetComponent<ca_skill_at_armor_reduce>() == null)
                {
                    target.AddComponent<ca_skill_at_armor_reduce>();
                }
                else if (target.GetComponent<ca_skill_at_armor_reduce>() != null)
                {
                    csatar = target.GetComponent<ca_skill_at_armor_reduce>();
                    csatar.CastUpdate();
                }
                cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
            }

            if (skill == 2)
            {
                // Skill 2 ignores armor, so damage 40 deals 40.
                cdamage = Mathf.RoundToInt(damage);
            }

            if (skill == 3)
            {
                // Random.Range with ints excludes 100, so roll is 0–99, and rolls 0–25 (26 of the
                // 100) double the damage. Damage 40 with armor_p 0.25 then deals 60.
                roll = Random.Range(0, 100);
                if (roll <= 25)
                {
                    cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
                    cdamage = cdamage * 2;
                }
                else if (roll >= 26)
                {
                    cdamage = Mathf.RoundToInt(damage - damage * CP.armor_p);
                }
            }
        }
    }
}
