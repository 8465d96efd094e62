/*
 * An area projectile. In Start it fixes a point 1.4 units above the target's position and flies
 * straight to it at 15 units per second. Within 0.4 units it spawns a ca_h_air_p_b2_boom there,
 * copying damage, owner, skill and range, and then destroys itself.
 */
using UnityEngine;

public class ca_h_air_p_b2 : MonoBehaviour {

	public GameObject owner;
	public ca_h_air_p_b2_boom boom;
	public GameObject target;
	public Vector3 target_place;
	public Transform arrow_p;
	public int moveSpeed;
	public int rotationSpeed;
	public int damage;
	public int skill = 0;
	public int boom_range;
	
	private ca_h_air_tower_lv4_b2 owner1;


	void Start () {
		// The point is captured only once, so the shot lands where the target was at launch.
		// target must be set before Start runs.
		target_place = new Vector3(target.transform.position.x, target.transform.position.y + 1.4f, target.transform.position.z);

		arrow_p = transform;
		moveSpeed = 15;
		rotationSpeed = 20;
	}
	
	
	void FixedUpdate () {
		if (target != null) {
			float arrowdistance = Vector3.Distance(target_place, arrow_p.position);
			arrow_p.LookAt(target_place);
			
			arrow_p.position += arrow_p.forward * moveSpeed * Time.deltaTime;

			if (arrowdistance <= 0.4f) {

				ca_h_air_p_b2_boom boomc = (ca_h_air_p_b2_boom)Instantiate(boom, target_place, Quaternion.identity);
				
				boomc.damage = this.damage;
				boomc.owner = this.owner;
				boomc.skill = this.skill;
				boomc.boom_range = this.boom_range;
				
				Destroy(gameObject);
				enabled = false;
			}
		}
		// If the target disappears before impact, the projectile is removed without spawning an
		// explosion.
		if (target == null) {
			Destroy(gameObject);
		}
	}
}
