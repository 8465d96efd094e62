/*
 * Flies a projectile to the spot where its target stood at launch and, on arrival, spawns a boom
 * that receives this shot's damage, owner, skill and boom_range. The target must be set before
 * Start, and the shot disappears without exploding if the target is destroyed first.
 */
using UnityEngine;

public class ca_h_water_p_b2 : MonoBehaviour {
	
	public GameObject owner;
	public ca_h_water_p_b2_boom boom;
	public Transform arrow_p;
	public GameObject target; 
	public Vector3 target_place;
	public int moveSpeed;
	public int rotationSpeed;
	public int damage;
	public int skill;
	//skill 1 boom
	public int boom_range;
	private ca_h_water_tower_lv4_b2 owner1;
	
	
	void Start () {
		// The aim point is captured once, 0.1 above the target's pivot, so the shot does not
		// follow a creep that moves.
		target_place = new Vector3(target.transform.position.x,target.transform.position.y + 0.1f,target.transform.position.z);
		arrow_p = transform;
		moveSpeed = 25;
		rotationSpeed = 25;
	}
	
	
	void FixedUpdate () {

		if(target != null){
			float distance;
			distance =  Vector3.Distance(target_place, arrow_p.position);
			arrow_p.LookAt (target_place);
			arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime;
			

			
			if( distance <= 0.4f){


				ca_h_water_p_b2_boom b1;
				b1 = (ca_h_water_p_b2_boom)Instantiate (boom, transform.position, Quaternion.identity);
				b1.damage = damage;
				b1.owner=owner;
				b1.skill=skill;
				b1.boom_range=boom_range;


				Destroy(gameObject);
				enabled = false;
			}
		}
		if(target == null){Destroy(gameObject);}
	}
}
