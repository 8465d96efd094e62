/*
 * Flies a shell at 12 units per second toward a point fixed at Start, 0.1 above where the target
 * stood, so the shell does not follow later movement. Target must therefore be set before Start
 * runs. Within 0.4 units it spawns the boom prefab, passes on damage, owner, skill and boom_range,
 * and destroys itself. If the target is destroyed first, the shell vanishes without a blast.
 */
using UnityEngine;

    public class ca_h_fire_p_b2 : MonoBehaviour {
	
		public GameObject owner;
		public ca_h_fire_p_b2_boom boom;
		public GameObject target;
		public Vector3 target_place;
		public Transform arrow_p;
		public int moveSpeed;
		public int rotationSpeed;
		public int damage;
		public int skill;
		public int boom_range;
		
		private ca_h_fire_tower_lv4_b2 owner1;
		
		void Start () {			
			target_place = new Vector3(target.transform.position.x, target.transform.position.y + 0.1f, target.transform.position.z);
			arrow_p = transform;
			moveSpeed = 12;
			rotationSpeed = 20;
		}
		
		void FixedUpdate () {
			if (target != null) {
		    	float dist = Vector3.Distance(target_place, arrow_p.position);
				
				arrow_p.LookAt(target_place);
		
				arrow_p.position = arrow_p.position + arrow_p.forward * moveSpeed * Time.deltaTime;
				
				if(dist <= 0.4f) {
					ca_h_fire_p_b2_boom boom_em = (ca_h_fire_p_b2_boom)Instantiate(boom, transform.position, Quaternion.identity);
					boom_em.damage = damage;
					boom_em.owner = owner;
					boom_em.skill = skill;
					boom_em.boom_range = boom_range;
					Destroy(gameObject);
					enabled = false;
				}
			}
			if (target == null) {
				Destroy(gameObject);
			}
		}
	}
