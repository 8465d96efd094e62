/*
 * Serves as a build menu for a support tower with a row of three swap slots. On Start it drops
 * itself to ground level, points the camera straight down and sizes the range circle from the
 * prefab's range. Its window lists the prefab's stats and offers Build, which charges price_lv1
 * and spawns the tower when gold allows, and Close, which respawns _ca_h_tf. Both buttons restore
 * the angled camera and destroy this menu, and a swap slot replaces it with a towersG object.
 */
using UnityEngine;
public class ca_h_support_tower_g_map1 : MonoBehaviour
{
	public GameObject _ca_h_tf;
	public Rect windowRect;
	
	public Texture2D[] icons;
	public GameObject[] towersG;
	public GameObject _ca_h_support_tower;
	public GameObject Range_Circle;
	public GUISkin VGS64;
	public static bool ct_bool;
	private int guiFontSize;
	private ca_h_support_tower_lv1 ca_h_st_lv1;
	
	void Awake ()
	{
		// Stats come from the ca_h_support_tower_lv1 on the prefab reference, and Start and the
		// window both read it.
		ca_h_st_lv1 = _ca_h_support_tower.GetComponent <ca_h_support_tower_lv1>();
	}
	void Start() 
	{
		if (Screen.height <= 480)
			guiFontSize = 20;
		if (Screen.height <= 600 && Screen.height >= 481)
			guiFontSize = 24;
		if (Screen.height <= 800 && Screen.height >= 601)
			guiFontSize = 30;
		
		windowRect = new Rect(0, 0, (Screen.width / 2), Screen.height * 0.8f);
		Range_Circle.transform.localScale = new Vector3 (ca_h_st_lv1.range, 0, ca_h_st_lv1.range);
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		ca_GameCore._camera.transform.position = new Vector3 (transform.position.x, 13, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler (90, 0, 0);
	}
    void OnGUI()
    {
        GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;
		
		GUI.Window (0, windowRect, DoArrowTowerWindow, string.Empty);
		
		// Only three slots swap this object for towersG[0] to towersG[2], leaving the middle of
		// the bottom row empty.
		if (GUI.Button (new Rect (Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			Instantiate (towersG[0],transform.position,transform.rotation);
			Destroy (this.gameObject);
		}
		GUI.DrawTexture (new Rect (Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[0]);
		
		if (GUI.Button (new Rect (Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			Instantiate (towersG[1],transform.position,transform.rotation);
			Destroy (this.gameObject);
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[1]);
		
		if (GUI.Button (new Rect (Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			Instantiate (towersG[2],transform.position,transform.rotation);
			Destroy (this.gameObject);
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[2]);
		
		// The last slot at 72% of the width shows icons[3] and has no action.
		if (GUI.Button (new Rect (Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[3]);
    }
    void DoArrowTowerWindow (int windowID) 
	{
		GUILayout.BeginVertical();
		GUILayout.Label (ca_h_st_lv1.tname  + "\n"
                        +"Cost: " + ca_h_st_lv1.price_lv1 + "\n"
						+"Increase Damage: " + ca_h_st_lv1.damage_inc_string + "%\n"
						+"Increase AtkSpd: " + ca_h_st_lv1.AtkSpd_inc_string + "%\n"
						+"Slowing: " + ca_h_st_lv1.slowing_string + "%\n"
						+"Armor Reduce: " + ca_h_st_lv1.armor_reduce_string + "\n"
						+"Range: " + ca_h_st_lv1.range + "\n"
						+ca_h_st_lv1.tdesc);
        // The click is checked before gold, so with less than price_lv1 pressing Build does
        // nothing.
        if (GUI.Button (new Rect (Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), 
                        "BUILD\n" + ca_h_st_lv1.price_lv1 + "G") && ca_GameCore.gold >= ca_h_st_lv1.price_lv1)
        {
            ca_GameCore.gold -= ca_h_st_lv1.price_lv1;
			Instantiate (_ca_h_support_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(gameObject);
		}
        if (GUI.Button (new Rect (Screen.width * 0.18f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
        {
			// Close restores _ca_h_tf here and returns the camera to its 63-degree view.
			Instantiate (_ca_h_tf,transform.position,transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
