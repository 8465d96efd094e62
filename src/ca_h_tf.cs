/*
 * Turns a tapped build spot into a tower: the spot picks a prefab by the loaded scene, raises the
 * build-menu flags, stops camera movement and removes itself.
 */
using UnityEngine;

public class ca_h_tf : MonoBehaviour {
	//Load Level
	private int LevelToLoad;
	public GameObject _ca_h_tf;
	private RaycastHit hit;
	public GameObject[] towerG;
	
	void Start () {
		LevelToLoad = PlayerPrefs.GetInt ("LevelToLoad");
		// Y is pinned to 0.1 whatever height the spot was placed at.
		transform.position = new Vector3(transform.position.x,0.1f,transform.position.z);
	
	}

	void Update(){
		// A tap's end lasts one frame, so it is read every frame; a paused game takes none.
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0 && Time.timeScale != 0) {
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				
				if (Physics.Raycast (ray, out hit)) {
					
					// Scenes ca_map1 to ca_map3 take towerG[0] to towerG[2]. Any other scene uses
					// towerG[3], and only when the saved LevelToLoad is 4 or more; otherwise the
					// tap does nothing.
					if (hit.collider.gameObject == _ca_h_tf) {
						if(Application.loadedLevelName == "ca_map1"){
							Instantiate (towerG[0], transform.position, transform.rotation);
							ca_GameCore.buildmenu = true;
							ca_GameCore.cameramove = false;
							Destroy (this.gameObject);
						}
						if(Application.loadedLevelName == "ca_map2"){
							Instantiate (towerG[1], transform.position, transform.rotation);
							ca_GameCore.buildmenu = true;
							ca_GameCore.cameramove = false;
							Destroy (this.gameObject);
						}
						if(Application.loadedLevelName == "ca_map3"){
							Instantiate (towerG[2], transform.position, transform.rotation);
							ca_GameCore.buildmenu = true;
							ca_GameCore.cameramove = false;
							Destroy (this.gameObject);
						}
						if(LevelToLoad>=4){
							if(Application.loadedLevelName != "ca_map1" && Application.loadedLevelName != "ca_map2" && Application.loadedLevelName != "ca_map3"){
								Instantiate (towerG[3], transform.position, transform.rotation);
								ca_GameCore.buildmenu = true;
								ca_GameCore.cameramove = false;
								Destroy (this.gameObject);
							}
						}
					}		
				}
			}
		}
	}
}
