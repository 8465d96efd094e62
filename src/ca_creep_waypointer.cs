/*
 * In Awake, copies the first eight waypoints from ca_preloaded_waypoints on the object tagged
 * MainCamera into this creep's ca_creep_waypoints. Both WPs arrays need at least eight slots.
 * Awake runs before the waypoint component's delayed start reads WPs[i].
 */
using UnityEngine;

public class ca_creep_waypointer : MonoBehaviour {

	private ca_creep_waypoints ca_cw;
	private ca_preloaded_waypoints ca_pw;
	private GameObject players_gc;
	private RaycastHit hit;
	
	
	void Awake() {
		players_gc = GameObject.FindWithTag("MainCamera");
		ca_pw = players_gc.GetComponent<ca_preloaded_waypoints>();

		ca_cw = GetComponent<ca_creep_waypoints>();
		ca_cw.WPs[0] = ca_pw.WPs[0];
		ca_cw.WPs[1] = ca_pw.WPs[1];
		ca_cw.WPs[2] = ca_pw.WPs[2];
		ca_cw.WPs[3] = ca_pw.WPs[3];
		ca_cw.WPs[4] = ca_pw.WPs[4];
		ca_cw.WPs[5] = ca_pw.WPs[5];
		ca_cw.WPs[6] = ca_pw.WPs[6];
		ca_cw.WPs[7] = ca_pw.WPs[7];
	}
}
