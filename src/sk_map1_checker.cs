/*
 * Sets up this map with 60 waves and 100 starting gold, and resets the menu and camera flags. Each
 * physics step checks for the end of the last wave. Once the wave count reaches the maximum, the
 * spawner is stopped. The game returns to MainMenu after no enemies remain, lives are left and no
 * wave info or wc is shown.
 */
using UnityEngine;

public class sk_map1_checker : MonoBehaviour {
	
	
	private GameObject players_gc;
	private ca_GameCore ca_gc;
	private ca_Spawner ca_sp;
	
	void Awake(){
	players_gc = GameObject.FindWithTag("MainCamera");
	ca_gc = players_gc.GetComponent<ca_GameCore>();
	ca_sp = GetComponent<ca_Spawner>();
	ca_gc.max_waves = 60;
	}
	
	void Start () {
	  ca_GameCore.buildmenu = false;
	  ca_GameCore.cameramove = true;
	  ca_gc.showwaveinfo=true;
	  ca_GameCore.gold = 100;
	}
	
	void FixedUpdate () {
	  if(ca_gc.Wave == ca_gc.max_waves && ca_GameCore.enemycounter <= 0 && ca_GameCore.Lives >= 1 && ca_gc.showwaveinfo == false && ca_gc.wc_active == false){
	   Application.LoadLevel ("MainMenu");
	  }
	  if(ca_gc.Wave == ca_gc.max_waves){
	  ca_sp.stopall();
	  }
	}
}
