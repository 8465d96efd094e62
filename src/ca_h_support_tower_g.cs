/*
 * Acts as the build menu for a support tower on an empty spot. On Start it drops itself to ground
 * level, points the camera straight down from 13 units, and sizes the range circle from the
 * support tower prefab's range. Each GUI frame it draws a stats window with Build and Close
 * buttons, plus a bottom row of slots that swap this object for one of the towersG objects. Build
 * and Close restore the angled camera, and every exit spawns a replacement object before this one
 * destroys itself.
 */
using UnityEngine;
public class ca_h_support_tower_g : MonoBehaviour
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
		// Stats are read from the component on the prefab reference, so the window shows the
		// prefab's values.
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
		
		// The window takes the left half of the screen and the top 80% of its height, leaving the
		// bottom strip for the slot row.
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
		
		// Seven slots, each 12% of screen width, run left to right along the bottom 20%. The first
		// six replace this object with towersG[0] to towersG[5], so towersG needs six entries and
		// icons seven.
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
		
		if (GUI.Button (new Rect (Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			Instantiate (towersG[3],transform.position,transform.rotation);
			Destroy (this.gameObject);
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[3]);
		
		if (GUI.Button (new Rect (Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			Instantiate (towersG[4],transform.position,transform.rotation);
			Destroy (this.gameObject);
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[4]);
		
		if (GUI.Button (new Rect (Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
			Instantiate (towersG[5],transform.position,transform.rotation);
			Destroy (this.gameObject);
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[5]);
		
		// The seventh slot draws icons[6], but pressing its button does nothing.
		if (GUI.Button (new Rect (Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
		}
		GUI.DrawTexture (new Rect (Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[6]);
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
        // Gold is tested only after the button reports a click, so a click with less than
        // price_lv1 changes nothing.
        if (GUI.Button (new Rect (Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), 
                        "BUILD\n" + ca_h_st_lv1.price_lv1 + "G") && ca_GameCore.gold >= ca_h_st_lv1.price_lv1)
        {
            // Gold is deducted before the tower is spawned. Then buildmenu is cleared and camera
            // movement is re-enabled.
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
			// Closing puts _ca_h_tf back in this spot, then restores the 63-degree camera at
			// height scaleInt, 2 units behind.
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
