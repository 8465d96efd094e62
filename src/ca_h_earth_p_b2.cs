/*
 * A projectile that does not fly toward its target. It heads for a point 0.1 above its owner
 * tower, and within 0.4 units of that point it spawns a boom prefab, passes on damage, owner,
 * skill and boom_range, and destroys itself. It only moves while target is non-null.
 */
using UnityEngine;

public class ca_h_earth_p_b2 : MonoBehaviour 
	{
		ca_h_earth_tower_lv4_b2 owner1;
	public GameObject owner;
	public ca_h_earth_p_b2_boom boom;
	public GameObject target;
	public Vector3 target_place;
	public Transform arrow_p;
		public int moveSpeed;
		public int rotationSpeed;
		public int damage;
		public int skill;
		public int boom_range;
	// Use this for initialization
	void Start () 
	{
		// The owner is read once here, so it must be assigned before Start runs.
		target_place = new Vector3(owner.transform.position.x, owner.transform.position.y+0.1f, owner.transform.position.z);
		arrow_p = transform;
		moveSpeed = 10;
		rotationSpeed = 0;
	}
	
	void FixedUpdate () 
	{
		if(target != null)
		{
		float dist = Vector3.Distance(target_place, arrow_p.position);
		arrow_p.LookAt(target_place);
		arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime; 
				
				if(dist < 0.4)
				{
					ca_h_earth_p_b2_boom boom1=(ca_h_earth_p_b2_boom)Instantiate(boom, transform.position, Quaternion.identity);
						boom1.damage=damage;
						boom1.owner = owner;
						boom1.skill=skill;
						boom1.boom_range=boom_range;
					Destroy(gameObject);
					enabled = false;
				}		
		}
		if(target == null)
		{
			Destroy(gameObject);
		}
	}
}
