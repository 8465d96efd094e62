/*
 * Shows the build menu for a spot that offers five other tower choices. The window describes the
 * support tower using values cached in Awake from the ca_h_support_tower_lv1 component of
 * _ca_h_support_tower. Start snaps the menu to ground level and turns the shared camera to a
 * top-down view. A bottom button spawns towersG[i] and destroys the menu. BUILD spends gold and
 * spawns the support tower. CLOSE restores _ca_h_tf. BUILD and CLOSE both reset
 * ca_GameCore.buildmenu, cameramove and the camera.
 */
using UnityEngine;

/// <summary>
/// Ca H support tower g_map.
/// </summary>
public class ca_h_support_tower_g_map3: MonoBehaviour {
	public GameObject _ca_h_tf;
	public Rect windowRect;
	public GameObject Range_Circle;
	public Texture2D[] icons;
	public GameObject[] towersG;
	public GameObject _ca_h_support_tower;
	public GUISkin VGS64;
	public static bool ct_bool;
	int guiFontSize;
	ca_h_support_tower_lv1 ca_h_st_lv1;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// BUILD instantiates this same object, so the stats shown are those of the tower that will
		// be built.
		ca_h_st_lv1 = _ca_h_support_tower.GetComponent<ca_h_support_tower_lv1>();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// Font size follows screen height: 20 up to 480, 24 for 481–600, 30 for 601–800. Heights
		// above 800 leave it at 0.
		if (Screen.height <= 480) {
			guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481) {
			guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601) {
			guiFontSize = 30;
		}

		windowRect = new Rect(0,0,Screen.width/2,Screen.height*0.8f);

		// The circle's x and z scale both equal range, and its height is flattened to 0.
		Range_Circle.transform.localScale = new Vector3(ca_h_st_lv1.range,0,ca_h_st_lv1.range);

		// Spawned objects and the camera both use this position, so forcing y to 0 places them on
		// the ground plane.
		transform.position = new Vector3(transform.position.x,0,transform.position.z);

		ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13f,transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);

	}

	void OnGUI() {
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		GUI.Window(0, windowRect, DoArrowTowerWindow, "");

		// Five 12%-wide slots at x = 0, 0.12, 0.24, 0.36 and 0.48 of the width map to towersG[0]
		// through towersG[4] and icons[0] through icons[4]. The slot at 0.72 uses icons[5].
		if (GUI.Button(new Rect(Screen.width*0,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate(towersG[0], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width*0,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f), icons[0]);

		if (GUI.Button(new Rect(Screen.width*0.12f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate(towersG[1], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width*0.12f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f), icons[1]);
		
		if (GUI.Button(new Rect(Screen.width*0.24f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate(towersG[2], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width*0.24f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f), icons[2]);

		if (GUI.Button(new Rect(Screen.width*0.36f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate(towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width*0.36f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f), icons[3]);

		if (GUI.Button(new Rect(Screen.width*0.48f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate(towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width*0.48f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f), icons[4]);

		if (GUI.Button(new Rect(Screen.width*0.72f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){

		}
		GUI.DrawTexture(new Rect(Screen.width*0.72f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f), icons[5]);
	}

	void DoArrowTowerWindow(int windowID) {
		GUILayout.BeginVertical();
		
		GUILayout.Label(ca_h_st_lv1.tname+"\nCost: "+ca_h_st_lv1.price_lv1+"\nIncrease Damage: "+ca_h_st_lv1.damage_inc_string+"%"+"\nIncrease AtkSpd: "+ca_h_st_lv1.AtkSpd_inc_string+"%"+"\nSlowing: "+ca_h_st_lv1.slowing_string+"%"+"\nArmor Reduce: "+ca_h_st_lv1.armor_reduce_string
		                +"\nRange: "+ca_h_st_lv1.range
		                +"\n"+ca_h_st_lv1.tdesc);
		
		if (GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.53f,Screen.width*0.12f,Screen.height*0.2f), "BUILD\n"+ca_h_st_lv1.price_lv1+"G")) {
			// A press without enough gold changes nothing, and the menu stays up.
			if(ca_GameCore.gold >= ca_h_st_lv1.price_lv1){
				ca_GameCore.gold -= ca_h_st_lv1.price_lv1;
				Instantiate(_ca_h_support_tower, transform.position, transform.rotation);
				ca_GameCore.buildmenu = false;
				ca_GameCore.cameramove = true;
				// This restores the normal view: height scaleInt, 2 units back on z, pitched 63
				// degrees.
				ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2f);
				ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
				Destroy(gameObject);
			}
		}
		
		if (GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.53f,Screen.width*0.12f,Screen.height*0.2f), "CLOSE")) {
			// Unlike BUILD, CLOSE costs nothing and swaps the menu back to _ca_h_tf.
			Instantiate(_ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
