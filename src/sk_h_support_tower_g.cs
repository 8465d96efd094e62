/*
 * Drives the build menu for a plot. It shows the stats of the level-one support tower, a Build and
 * a Close button, and a bottom row of icon buttons that swap this menu for another tower's menu.
 * Start snaps the object to ground level and points the shared camera straight down over it. Each
 * action that leaves the menu spawns a replacement object at the same position and then destroys
 * this one.
 */
using UnityEngine;

public class sk_h_support_tower_g : MonoBehaviour {

	public GameObject _ca_h_tf;
	public Rect windowRect;
	public GameObject Range_Circle;
	public Texture2D[] icons;
	public GameObject[] towersG;
	public GameObject _ca_h_support_tower;
	public GUISkin VGS64;
	public static bool ct_bool;
	private int guiFontSize;
	private sk_h_support_tower_lv1 ca_h_st_lv1;
    void Awake()
    {
        // Reads the component of the object that Build later clones, so the price shown and the
        // price charged come from the same place.
        ca_h_st_lv1 = _ca_h_support_tower.GetComponent<sk_h_support_tower_lv1>();
    }
	void Start () {
		if (Screen.height <= 480)
        {
            guiFontSize = 20;
        }
        if (Screen.height <= 600 && Screen.height >= 481)
        {
            guiFontSize = 24;
        }
        if (Screen.height <= 800 && Screen.height >= 601)
        {
            guiFontSize = 30;
        }
		windowRect = new Rect(0,0,Screen.width/2,Screen.height*0.8f);
		// The range circle is scaled by the tower range on x and z and flattened to zero on y.
		Range_Circle.transform.localScale = new Vector3(ca_h_st_lv1.range,0,ca_h_st_lv1.range);
		transform.position = new Vector3(transform.position.x,0,transform.position.z);
		// Height 13 with a 90 degree pitch looks straight down at the plot. Build and Close later
		// restore the tilted 63 degree view.
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x,13,transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
	}
	
	void OnGUI () {
		GUI.skin = VGS64;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		GUI.Window(0,windowRect,DoArrowTowerWindow,string.Empty);
		// Button i of the bottom row starts at 0.12 × i of the screen width, so index 3 starts at
		// 36%. Each of the first six replaces this menu with towersG[i].
		if(GUI.Button(new Rect(Screen.width*0f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate (towersG[0],transform.position, transform.rotation);
			Destroy(gameObject);
		}
		// The icon is drawn after its empty button in the same rect, so it appears on top while
		// the button still takes the click.
		GUI.DrawTexture(new Rect(Screen.width*0f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),icons[0]);
		if(GUI.Button(new Rect(Screen.width*0.12f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate (towersG[1],transform.position, transform.rotation);
			Destroy(gameObject);	
		}
		GUI.DrawTexture(new Rect(Screen.width*0.12f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),icons[1]);
		if(GUI.Button(new Rect(Screen.width*0.24f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate (towersG[2],transform.position, transform.rotation);
			Destroy(gameObject);	
		}
		GUI.DrawTexture(new Rect(Screen.width*0.24f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),icons[2]);
		if(GUI.Button(new Rect(Screen.width*0.36f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate (towersG[3],transform.position, transform.rotation);
			Destroy(gameObject);	
		}
		GUI.DrawTexture(new Rect(Screen.width*0.36f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),icons[3]);
		if(GUI.Button(new Rect(Screen.width*0.48f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate (towersG[4],transform.position, transform.rotation);
			Destroy(gameObject);	
		}
		GUI.DrawTexture(new Rect(Screen.width*0.48f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),icons[4]);
		if(GUI.Button(new Rect(Screen.width*0.6f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
			Instantiate (towersG[5],transform.position, transform.rotation);
			Destroy(gameObject);	
		}
		GUI.DrawTexture(new Rect(Screen.width*0.6f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),icons[5]);
		if(GUI.Button(new Rect(Screen.width*0.72f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),"")){
		}
		GUI.DrawTexture(new Rect(Screen.width*0.72f,Screen.height*0.8f,Screen.width*0.12f,Screen.height*0.2f),icons[6]);
	}
	
	void DoArrowTowerWindow (int windowID){
		GUILayout.BeginVertical();
		GUILayout.Label(ca_h_st_lv1.tname+
		"\nCost: "+ca_h_st_lv1.price_lv1+
		"\nIncrease Damage: "+ca_h_st_lv1.damage_inc_string+"%"+
		"\nIncrease AtkSpd: "+ca_h_st_lv1.AtkSpd_inc_string+"%"+
		"\nSlowing: "+ca_h_st_lv1.slowing_string+"%"+
		"\nArmor Reduce: "+ca_h_st_lv1.armor_reduce_string+
		"\nRange: "+ca_h_st_lv1.range+
		"\n"+ca_h_st_lv1.tdesc);
		// The click is tested before the gold check. With too little gold the button still draws,
		// but a press does nothing. With enough gold the price is deducted before the tower
		// spawns.
		if(GUI.Button(new Rect(Screen.width*0.04f,Screen.height*0.53f,Screen.width*0.12f,Screen.height*0.2f),"BUILD\n"+ca_h_st_lv1.price_lv1+"G") && ca_GameCore.gold >= ca_h_st_lv1.price_lv1){
			ca_GameCore.gold -= ca_h_st_lv1.price_lv1;
			Instantiate(_ca_h_support_tower,transform.position, transform.rotation);
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
			// Restored view uses scaleInt for height, sits two units behind on z and is pitched 63
			// degrees.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(gameObject);
		}
		if(GUI.Button(new Rect(Screen.width*0.18f,Screen.height*0.53f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE")){
			// Closing puts the _ca_h_tf object back at this spot instead of a tower.
			Instantiate(_ca_h_tf,transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z-2);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
