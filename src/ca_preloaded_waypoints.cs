/*
 * Gathers ten tagged waypoint objects into WPs when the component wakes; WPs[0] holds the object
 * tagged Waypoint01 and WPs[9] the one tagged Waypoint10.
 */
using UnityEngine;

public class ca_preloaded_waypoints : MonoBehaviour 
{
    public GameObject[] WPs;



    void Awake()
    {
        WPs = new GameObject[10];

        // FindWithTag returns one active object per tag, or null when none carries it, which
        // leaves that slot empty.
        WPs[0] = GameObject.FindWithTag("Waypoint01");
        WPs[1] = GameObject.FindWithTag("Waypoint02");
        WPs[2] = GameObject.FindWithTag("Waypoint03");
        WPs[3] = GameObject.FindWithTag("Waypoint04");
        WPs[4] = GameObject.FindWithTag("Waypoint05");
        WPs[5] = GameObject.FindWithTag("Waypoint06");
        WPs[6] = GameObject.FindWithTag("Waypoint07");
        WPs[7] = GameObject.FindWithTag("Waypoint08");
        WPs[8] = GameObject.FindWithTag("Waypoint09");
        WPs[9] = GameObject.FindWithTag("Waypoint10");
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
