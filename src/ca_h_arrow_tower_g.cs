/*
 * Shows the build panel for an empty tower spot, with the level-one arrow tower's stats, BUILD and
 * CLOSE buttons, and a row of element icons along the bottom. Awake reads the stats from the
 * ca_h_arrow_tower_lv1 on the _ca_h_arrow_tower prefab. Start sizes the range preview from those
 * stats and points the camera straight down at the spot. Each button that leaves the panel
 * instantiates a replacement object at the same position and destroys this one, and building or
 * closing also returns the camera to its angled view.
 */
using UnityEngine;

public class ca_h_arrow_tower_g : MonoBehaviour {

    public GameObject _ca_h_tf;
    public Rect windowRect;
    public GameObject Range_Circle;
    public Texture2D[] icons;
    public GameObject[] towersG;
    private int guiFontSize;
    public GameObject _ca_h_arrow_tower;

    public GUISkin VGS64;

    //others ca scripts
    private ca_h_arrow_tower_lv1 ca_h_at_lv1;

    void Awake()
    {
        // Stats come from the prefab's component, so the panel can show them before any tower
        // exists.
        ca_h_at_lv1 = _ca_h_arrow_tower.GetComponent<ca_h_arrow_tower_lv1>();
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
        // The window covers the left half and the top 80% of the screen, which leaves the bottom
        // strip for the icon row.
        windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height * 0.8f);
        // The preview circle uses the level-one range on X and Z, with zero height.
        Range_Circle.transform.localScale = new Vector3(ca_h_at_lv1.range, 0F, ca_h_at_lv1.range);
        
        // Snaps the spot to ground level, then places the camera 13 units above it looking
        // straight down.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
        ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
    }

    void OnGUI()
    {
        GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;

        // The icon row has seven slots, each 12% of the screen wide, starting at the left edge of
        // the bottom 20%. Slot 0 has a button with no action, while slots 1–6 swap this panel for
        // the towersG entry at the same index.
        GUI.Window(0, windowRect, DoArrowTowerWindow, string.Empty);
        //fire
            if (GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), "")) { }
        // Each icon is drawn after its button, so it covers the empty button face.
        GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[0]);
        //earth
        
            if (GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
            {
                // Choosing an element replaces this panel with the matching towersG entry and
                // destroys this one. No gold is checked or spent here.
                Instantiate(towersG[1], transform.position, transform.rotation);
                Destroy(gameObject);
            }
        GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[1]);
        //water
            if (GUI.Button(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
            {
                Instantiate(towersG[2], transform.position, transform.rotation);
                Destroy(gameObject);
            }

        GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[2]);
        //air
        
            if (GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
            {
                Instantiate(towersG[3], transform.position, transform.rotation);
                Destroy(gameObject);
            }

        GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[3]);
        //light
        
            if (GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
            {
                Instantiate(towersG[4], transform.position, transform.rotation);
                Destroy(gameObject);
            }

        GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[4]);
        //dark
            if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
            {
                Instantiate(towersG[5], transform.position, transform.rotation);
                Destroy(gameObject);
            }

        GUI.DrawTexture(new Rect(Screen.width * 0.6f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[5]);
        //time
        
            if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
            {
                Instantiate(towersG[6], transform.position, transform.rotation);
                Destroy(gameObject);
            }
        GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), icons[6]);
    }

    void DoArrowTowerWindow(int windowID)
    {
        GUILayout.BeginVertical();
        GUILayout.Label(ca_h_at_lv1.tname + "\n\n"+ "Attack Type: " + ca_h_at_lv1.attack_type_str + "\n" + "Cost: " + ca_h_at_lv1.price_lv1 + "\n" + "Damage: " + ca_h_at_lv1.damage + "\n" + "Reload Time: " + ca_h_at_lv1.AttackCD + "\n" + "Range: " + ca_h_at_lv1.range + "\n" + "AoE: " + ca_h_at_lv1.AoE);

        // Building needs gold of at least price_lv1. With less gold the click does nothing and the
        // panel stays open.
        if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "BUILD\n" + ca_h_at_lv1.price_lv1 + "G"))
        {
            if(ca_GameCore.gold >= ca_h_at_lv1.price_lv1)
            {
                // Counts the build in ca_GameCore and in KilledCreeps[14], which is saved to
                // PlayerPrefs as TowersBuilt. It then pays, spawns the tower and returns the
                // camera to its angled view at height scaleInt, two units behind the spot.
                ca_GameCore.towersBuilt++;
                AchievementWindow.KilledCreeps[14]++;
                PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
                ca_GameCore.gold -= ca_h_at_lv1.price_lv1;
                Instantiate(_ca_h_arrow_tower, transform.position, transform.rotation);
                ca_GameCore.buildmenu = false;
                ca_GameCore.cameramove = true;
                ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
                ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
                Destroy(gameObject);
            }
        }
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
        {
            // Closing puts the object in _ca_h_tf back on this spot instead of building, and frees
            // the camera and the build menu.
            Instantiate(_ca_h_tf, transform.position, transform.rotation);
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
            Destroy(gameObject);
        }
        GUILayout.EndVertical();
    }
}
