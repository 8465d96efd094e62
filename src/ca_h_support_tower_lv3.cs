/*
 * A level-three support tower with the same cycle as the level-two one, but with base strengths of
 * 0.2 and an armor reduction of 3, and an upgrade to level four. Every second, Launch slows and
 * strips armor from creeps on layer 8 and boosts towers on layer 10, replacing weaker effects
 * already present. A tap on towers[1] selects the tower and sets the shared ca_GameCore flags; the
 * window then draws until UPGRADE, SELL or CLOSE. UPGRADE and SELL both destroy this object after
 * spawning its successor.
 */
using UnityEngine;
using System.Collections;

public class ca_h_support_tower_lv3 : MonoBehaviour {
    #region Variables-
    //----------------------------------
    int guiFontSize;
    public GameObject slow_effect;
    private float Damage_inc_b;
    private float AtkSpd_inc_b;
    private float Slowing_b;
    private float Armor_Reduce_b;
    public float Damage_inc;
    public float AtkSpd_inc;
    public float Slowing;
    public float Armor_Reduce;
    /// <summary>
    /// Scratch references reused for whichever creep or tower the current loop step handles.
    /// </summary>
    ca_skill_st_slow cssts;
    ca_skill_st_armor_reduce csstar;
    ca_tower_accesor cta;
    
    // Audio
    public AudioClip[] ca_h_support_tower_sounds;
    
    // GUI
    public GUISkin VGS64;
    public string tname;
    public string targets_av;
    public string tdesc;
    public int price;
    public int sellprice;
    public float range;
    /// <summary>
    /// Whole-percent copies of the strengths for the window label, filled by Calculate.
    /// </summary>
    public int damage_inc_string;
    public int AtkSpd_inc_string;
    public int slowing_string;
    public float armor_reduce_string;
    public bool isselected;
    Rect windowRect;
    RaycastHit hit;
    public GameObject[] towers; // place lv0 this lv1 lv2 lv3 lv4 in this order
    public GameObject target;
    public GameObject Range_Circle;
    public ParticleEmitter[] fx;
    public range_circle rc;
    ca_h_support_tower_lv4 ca_h_st_lv4;
    //----------------------------------
    #endregion
    #region awake/start/update-
    //----------------------------------
    void Awake() {
        Damage_inc_b = PlayerPrefs.GetFloat("Damage_inc_b");
        AtkSpd_inc_b = PlayerPrefs.GetFloat("AtkSpd_inc_b");
        Slowing_b = PlayerPrefs.GetFloat("Slowing_b");
        Armor_Reduce_b = PlayerPrefs.GetFloat("Armor_Reduce_b");
        // Left half of the screen at full height, measured once here.
        windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
        rc = GetComponentInChildren<range_circle>();
        rc.renderer.enabled = false;
        // The same range also sets the radius of every OverlapSphere query below.
        Range_Circle.transform.localScale = new Vector3(range, 0, range); // Set radius for range circle
        // towers[2] here must carry ca_h_support_tower_lv4, the prefab UPGRADE clones.
        ca_h_st_lv4 = towers[2].gameObject.GetComponent<ca_h_support_tower_lv4>();
    }
    void Start() {
        // A screen taller than 800 leaves guiFontSize at whatever it already held.
        if(Screen.height<=480) {
            guiFontSize = 20;
        }
        if(Screen.height<=600 && Screen.height>=481) {
            guiFontSize = 24;
        }
        if(Screen.height<=800 && Screen.height>=601) {
            guiFontSize = 30;
        }
		// Example: with no saved bonus, each percentage is 0.2 and Armor_Reduce is 3; with an
		// armor bonus of 1 it becomes 4.
		Damage_inc = 0.2f + Damage_inc_b;
        AtkSpd_inc = 0.2f + AtkSpd_inc_b;
        Slowing = 0.2f + Slowing_b;
        Armor_Reduce = 3f + Armor_Reduce_b;
        // The loop begins 0.6 seconds after Start and then repeats once a second.
        StartCoroutine("Launch", 0.6f);
        Calculate();
    }
    void Update() {
        if(Input.touchCount > 0) { // execute code on every touch
            if(Input.GetTouch(0).phase == TouchPhase.Ended) { // perform the execute code only when the first finger leaves the screen
				// The buildmenu test makes selection exclusive: once this tower sets it, no tap
				// passes here until the flag is cleared.
				if(!ca_GameCore.buildmenu && ca_GameCore.select_index == 0 && Time.timeScale != 0) {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    if(Physics.Raycast(ray, out hit)) {
                        if(hit.collider.gameObject == towers[1]) { // If1
                            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z); // Move camera to base
                            ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0); // Rotate camera to base
                            ca_GameCore.buildmenu = true;
                            ca_GameCore.cameramove = false;
                            isselected = true;
                            rc.renderer.enabled = true;
                        } // If1_end
                    }
                }
            }
        }
    }
    void Calculate() {
        // Rounded to the nearest whole percent, so 0.2 gives 20.
        damage_inc_string = Mathf.RoundToInt(Damage_inc * 100);
        AtkSpd_inc_string = Mathf.RoundToInt(AtkSpd_inc * 100);
        slowing_string = Mathf.RoundToInt(Slowing * 100);
        armor_reduce_string = Armor_Reduce;
    }
    //----------------------------------
    #endregion
    #region Collider-
    //----------------------------------
    IEnumerator Launch(float waitTime) {
        yield return new WaitForSeconds(waitTime); // wait for waitTime
        CreepTargets(transform.position);
        TowerTargets(transform.position);
        // The coroutine restarts itself by name, so only StopCoroutine("Launch") or destroying the
        // object ends the loop.
        StartCoroutine("Launch", 1f); // call Launch(1f) every 1f
    }
    GameObject CreepTargets(Vector3 position) {
        // Look for targets
        Collider[] hitColliders = Physics.OverlapSphere(position, range, 256); // Get all colliders of a layer(256) and name them
        if(hitColliders.Length == 0) { // If2
            return null;
        } // If2_end
        GameObject returnTarget = null;
        foreach (Collider collider in hitColliders) { // Command for every collider
            // SLOWING
            // Upgrade or replace slow if old is smaller and delete dispell coroutine
            if(collider.gameObject.GetComponent<ca_skill_st_slow>() != null) {
                cssts = collider.gameObject.GetComponent<ca_skill_st_slow>();
                // Example: a creep slowed 0.15 by a level-two tower is raised to 0.2 here; a creep
                // already at 0.2 keeps its current slow and dispell timer.
                if(cssts.slow < Slowing) {
                    cssts.StopCoroutine("dispell");
                    cssts.CastUpdate();
                    cssts.slow = Slowing;
                    cssts.Cast();
                }
            }
            //Skill Casting
            if(collider.gameObject.GetComponent<ca_skill_st_slow>() == null) {
                GameObject slow_effect_p = Instantiate(slow_effect, collider.gameObject.transform.position, Quaternion.Euler(Vector3.up)) as GameObject;
                slow_effect_p.transform.parent = collider.gameObject.transform;// Parent refering to crrent creep
                collider.gameObject.AddComponent<ca_skill_st_slow>();
                cssts = collider.gameObject.GetComponent<ca_skill_st_slow>();
                cssts.slow = Slowing;
                cssts.Cast();
            }
            // ARMOR REDUCTION
            if(collider.gameObject.GetComponent<ca_skill_st_armor_reduce>() != null) {
                csstar = collider.gameObject.GetComponent<ca_skill_st_armor_reduce>();
                // Armor uses the same rule: an ar of 2 from a level-two tower is replaced by 3.
                if(csstar.ar < Armor_Reduce) {
                    csstar.StopCoroutine("dispell");
                    csstar.CastUpdate();
                    csstar.ar = Armor_Reduce;
                    csstar.Cast();
                }
            }
            if(collider.gameObject.GetComponent<ca_skill_st_armor_reduce>() == null) {
                collider.gameObject.AddComponent<ca_skill_st_armor_reduce>();
                csstar = collider.gameObject.GetComponent<ca_skill_st_armor_reduce>();
                csstar.ar = Armor_Reduce;
                csstar.Cast();
            }
        }
        return returnTarget;
    }
    GameObject TowerTargets(Vector3 position) {
        // Look for targets
        Collider[] hitColliders = Physics.OverlapSphere(position, range, 1024); // Get all colliders of a layer(1024) and name them
        if(hitColliders.Length == 0) { // If2
            return null;
        } // If2_end
        GameObject returnTarget = null;
        foreach (Collider collider in hitColliders) { // Command for every collider
            // ATTACK SPEED
            cta = collider.gameObject.GetComponent<ca_tower_accesor>();
            // Attack speed and damage are checked separately, so a tower may be upgraded on one
            // and not the other.
            if(cta.CD_r < AtkSpd_inc) {
                // Targetting
                cta = collider.gameObject.GetComponent<ca_tower_accesor>();
                cta.CDUpdate();
                cta.CD_r = AtkSpd_inc;
                cta.Cast();
            }
            // DAMAGE INCREASE
            if(cta.Damage_i < Damage_inc) { // If3
                // Targetting
                cta = collider.gameObject.GetComponent<ca_tower_accesor>();
                cta.DUpdate();
                cta.Damage_i = Damage_inc;
                cta.Cast();
            } // If3_end
        }
        return returnTarget;
    }
    //----------------------------------
    #endregion
    #region GUI-
    //----------------------------------
    void OnGUI() {
        // Font sizes are written into the shared skin on every GUI call, before the window draws.
        GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;
        if(isselected) {
            GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
        }
    }
    void DoTowerWindow(int windowID) {
        GUILayout.BeginVertical();
        // Reads, with no bonus, 20%(20%)--->25% and 3(3)--->4.
        GUILayout.Label(tname + "\n\n" + "Increase Damage: 20%(" + damage_inc_string + "%)--->25%" + "\n" + "Increase AtkSpd: 20%(" + AtkSpd_inc_string + "%)--->25%" + "\n" + "Slowing: 20%(" + slowing_string + "%)--->25%" + "\n" + "Armor Reduce: 3(" + armor_reduce_string + ")--->4" + "\n" + "Range: " + range + "\n" + tdesc);
        // UPGRADE
        if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE" + "\n" + price + "G")) {
            // Without enough gold the press does nothing.
            if(ca_GameCore.gold >= price) { // If4
                ca_GameCore.gold = ca_GameCore.gold - price;
                StopCoroutine("Launch");
                // The lv4 copy inherits the selection: isselected set, range circle shown, while
                // buildmenu stays true.
                ca_h_support_tower_lv4 ca_h_st_lv4_p = Instantiate(ca_h_st_lv4, transform.position, transform.rotation) as ca_h_support_tower_lv4;
                ca_h_st_lv4_p.isselected = true;
                ca_h_st_lv4_p.audio.PlayOneShot(ca_h_support_tower_sounds[1]);
                ca_h_st_lv4_p.rc.renderer.enabled = true;
                Instantiate(fx[0], transform.position, transform.rotation);
                Destroy(this.gameObject);
            } // If4_end
        }
        // SELL
        if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL" + "\n" + sellprice)) {
            // The towers[0] object takes this tower's place before gold is credited.
            Instantiate(towers[0], transform.position, transform.rotation);
            ca_GameCore.gold = ca_GameCore.gold + sellprice; // sellprice are values that selected in editor
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2); // Move camera to base
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0); // Rotate camera to base
            isselected = false;
            // Every tower in range loses this tower's boosts.
            foreach(Collider col in Physics.OverlapSphere(transform.position, range, 1 << 10)) {
                cta = col.gameObject.GetComponent<ca_tower_accesor>();
                if(cta != null) {
                    cta.DUpdate();
                    cta.CDUpdate();
                }
            }
            // Destroy takes effect after the current frame, so the remaining buttons in this call
            // still run.
            Destroy(this.gameObject);
        }
        // CLOSE
        if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE")) {
            // Restores free camera movement and hides the range circle, but the tower keeps
            // buffing.
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            isselected = false;
            rc.renderer.enabled = false;
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2); // Move camera to base
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0); // Rotate camera to base
        }
        GUILayout.EndVertical();
    }
    //----------------------------------
    #endregion
}
