/*
 * Acts as an empty build spot that waits for a tap, as long as no menu is open and the game is not
 * paused. On a tap that hits _sk_h_tf, it spawns towerG[0] at its own place, opens the build menu,
 * locks the camera and destroys itself.
 */
using UnityEngine;

public class sk_h_tf : MonoBehaviour {
	
	public GameObject _sk_h_tf;
	private RaycastHit hit;
	
	public GameObject[] towerG;
	
	void Start(){
	// Lifts the spot slightly above the ground plane.
	transform.position = new Vector3(transform.position.x,0.1f,transform.position.z);
	}
	
	void Update () {
	  // A tap's end lasts one frame, so it is read every frame; a paused game takes none.
	  if (Input.touchCount > 0){		
        if(Input.GetTouch(0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && Time.timeScale != 0){	
            if(ca_GameCore.select_index == 0){
                Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(0).position);
                if (Physics.Raycast(ray, out hit)) { 
                    if(hit.collider.gameObject == _sk_h_tf){
				     Instantiate(towerG[0],transform.position, transform.rotation);
                     ca_GameCore.buildmenu=true;
                     ca_GameCore.cameramove = false;
                     Destroy(gameObject);
                    }
                }
            }
        }
	   }
	}
}
