/*
 * Homing cannon shell: each physics step it turns toward the center of its target's collider and
 * moves forward at moveSpeed. Within 0.5 units it works out damage from the skill number and
 * applies it through the target's ca_creep_params. If that hit killed the target, the owning tower
 * gains experience up to its cap. The shell destroys itself on a hit, or as soon as its target or
 * owner is gone.
 */
using System;
using UnityEngine;

public class ca_h_cannon_p : MonoBehaviour
{
	private ca_skill_ct_slowing cscts;
	private ca_creep_params CP;
	private ca_h_cannon_tower_lv4 owner1;
	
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
	
	
	private void Start() 
	{ 
		if(target != null)
		{
			CP = target.GetComponent<ca_creep_params>();
			// owner1 is looked up only when a target exists; without a target, the shell is
			// destroyed on its first step anyway.
			owner1 = owner.GetComponent<ca_h_cannon_tower_lv4>();
		}
		arrow_p = transform;
		moveSpeed = 15;
		rotationSpeed = 20;
	}

	private void FixedUpdate() 
	{
		  if(target != null && owner != null)
	   	  {
		   	  	float distance = Vector3.Distance(target.transform.collider.bounds.center, arrow_p.position);
		   	  	
		   	  	arrow_p.LookAt(target.transform.collider.bounds.center);
		      	arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime;
		      	if(distance < 0.5f)
		      	{ 
			      	calcdamage();
			      	CP.AdjustCurrentHealth(cdamage); 
			      	if(owner1 != null)
			      	{ 
				      	if(CP.curHP <= 0f && owner1.exp < owner1.exp_max)
				      		{ owner1.exp += CP.Exp_Reward; } 
			      	}
			      	Destroy(gameObject);
			      	// Destroy waits until the end of the frame, so disabling the script stops
			      	// further update calls until then.
			      	enabled = false;
		      	}
	   	  	}
	   	 if(target == null || owner == null) { Destroy(gameObject); }
   }
   
   private GameObject BoomTargets(Vector3 position)
	{
		// Skill 1 adds or refreshes slowing on every layer-8 collider within radius 2 of the
		// shell.
		Collider[] targets = Physics.OverlapSphere(position, 2, 1<<8);
		if (targets.Length == 0)
		{ return null; }
		
		GameObject closestTarget = null;
		
		foreach(Collider collider in targets)
		{		
				if(collider.gameObject.GetComponent<ca_skill_ct_slowing>() == null)
				{ collider.gameObject.AddComponent<ca_skill_ct_slowing>(); }
				else if(collider.gameObject.GetComponent<ca_skill_ct_slowing>() != null)
				{
					cscts = collider.gameObject.GetComponent<ca_skill_ct_slowing>();
					cscts.CastUpdate();
				}
				// Damage uses the struck target's armor_p; if nothing is inside the sphere,
				// cdamage keeps its previous value.
				cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
		}
		return closestTarget;
	}
   
   private void calcdamage()
	{
		if(skill == 0)
		{ cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p)); }
		else if(skill > 0)
		{
			if(skill == 1)
			{ BoomTargets(transform.position); }
			else if(skill == 2)
			{ cdamage = Mathf.RoundToInt((damage)); }
			else if(skill == 3)
			{	
				// Integer Random.Range(0, 100) yields 0 to 99, so rolls 0 through 25 double the
				// armor-reduced damage.
				roll = UnityEngine.Random.Range(0, 100);
				if(roll <= 25)
				{
					cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
					cdamage = cdamage * 2;
				}
				else if(roll >= 26)
				{
					cdamage = Mathf.RoundToInt(damage - (damage * CP.armor_p));
				}
			}
		}
	}
}
