/*
 * A level-two support tower that, once a second, slows and lowers the armor of creeps in range and
 * raises the attack speed and damage of towers in range, with a tap-opened window to upgrade, sell
 * or close. Awake reads saved bonuses and caches the upgrade prefab. Start adds those bonuses to
 * the base strengths and starts the Launch loop, which calls CreepTargets and then TowerTargets.
 * Update and the window share state through the static flags on ca_GameCore (buildmenu,
 * cameramove, gold) and through isselected, which OnGUI reads to decide whether to draw. Upgrading
 * or selling spawns a replacement and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class ca_h_support_tower_lv2 : MonoBehaviour {
    #region Variables-
    //----------------------------------
    int guiFontSize;
    public GameObject slow_effect;
    /// <summary>
    /// Bonus amounts loaded from PlayerPrefs in Awake and added in Start; PlayerPrefs.GetFloat
    /// yields 0 for a missing key, so with nothing saved the base strengths stand alone.
    /// </summary>
    private float Damage_inc_b;
    private float AtkSpd_inc_b;
    private float Slowing_b;
    private float Armor_Reduce_b;
    /// <summary>
    /// Effective strengths as fractions, so 0.15 means 15%; they are compared against what creeps
    /// and towers already carry.
    /// </summary>
    public float Damage_inc;
    public float AtkSpd_inc;
    public float Slowing;
    public float Armor_Reduce;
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
    public int damage_inc_string;
    public int AtkSpd_inc_string;
    public int slowing_string;
    public float armor_reduce_string;
    public bool isselected;
    Rect windowRect;
    RaycastHit hit;
    /// <summary>
    /// Going by the code, a tap must hit towers[1] to select this tower, towers[0] is spawned in
    /// its place on sale, and towers[2] supplies the upgrade.
    /// </summary>
    public GameObject[] towers; // place lv0 this lv1 lv2 lv3 lv4 in this order
    public GameObject target;
    public GameObject Range_Circle;
    public ParticleEmitter[] fx;
    public range_circle rc;
    ca_h_support_tower_lv3 ca_h_st_lv3;
    //----------------------------------
    #endregion
    #region awake/start/update-
    //----------------------------------
    void Awake() {
        Damage_inc_b = PlayerPrefs.GetFloat("Damage_inc_b");
        AtkSpd_inc_b = PlayerPrefs.GetFloat("AtkSpd_inc_b");
        Slowing_b = PlayerPrefs.GetFloat("Slowing_b");
        Armor_Reduce_b = PlayerPrefs.GetFloat("Armor_Reduce_b");
        windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
        rc = GetComponentInChildren<range_circle>();
        rc.renderer.enabled = false;
        Range_Circle.transform.localScale = new Vector3(range, 0, range); // Set radius for range circle
        // Cached so the UPGRADE button can clone this prefab.
        ca_h_st_lv3 = towers[2].gameObject.GetComponent<ca_h_support_tower_lv3>();
    }
    void Start() {
        // Heights above 800 match no branch and leave guiFontSize unchanged.
        if(Screen.height<=480) {
            guiFontSize = 20;
        }
        if(Screen.height<=600 && Screen.height>=481) {
            guiFontSize = 24;
        }
        if(Screen.height<=800 && Screen.height>=601) {
            guiFontSize = 30;
        }
        // Example: a saved Damage_inc_b of 0.05 gives 0.15 + 0.05 = 0.2, which Calculate shows as
        // 20.
        Damage_inc = 0.15f + Damage_inc_b;
        AtkSpd_inc = 0.15f + AtkSpd_inc_b;
        Slowing = 0.15f + Slowing_b;
        Armor_Reduce = 2f + Armor_Reduce_b;
        // First pulse after 0.6 seconds; Calculate runs after the sums above so the label shows
        // the bonused values.
        StartCoroutine("Launch", 0.6f);
        Calculate();
    }
    void Update() {
        if(Input.touchCount > 0) { // execute code on every touch
            if(Input.GetTouch(0).phase == TouchPhase.Ended) { // perform the execute code only when the first finger leaves the screen
                // Taps are ignored while any build menu is open, while select_index is nonzero, or
                // while timeScale is 0; since the branch below sets buildmenu, later taps are
                // rejected until CLOSE or SELL clears it.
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
        // Each pass starts a fresh Launch by name, giving a loop with a one-second period;
        // starting it by name is what lets StopCoroutine("Launch") end it.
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
                // Only a strictly weaker slow is replaced: an existing 0.1 loses to this tower's
                // 0.15, while an equal value is left untouched. Its dispell coroutine is stopped
                // and CastUpdate runs before the new strength is cast.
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
                // Same strictly-greater rule as slowing, compared on ar; here Armor_Reduce is 2
                // plus the bonus.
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
            // A tower already boosted to an equal or higher value is skipped; otherwise CDUpdate
            // runs before CD_r is overwritten and Cast applies it.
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
        GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;
        if(isselected) {
            GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
        }
    }
    void DoTowerWindow(int windowID) {
        GUILayout.BeginVertical();
        // Shows the base value, then the bonused value in parentheses, then the next level's base
        // after the arrow; with no bonus it reads 15%(15%)--->20%.
        GUILayout.Label(tname + "\n\n" + "Increase Damage: 15%(" + damage_inc_string + "%)--->20%" + "\n" + "Increase AtkSpd: 15%(" + AtkSpd_inc_string + "%)--->20%" + "\n" + "Slowing: 15%(" + slowing_string + "%)--->20%" + "\n" + "Armor Reduce: 2(" + armor_reduce_string + ")--->3" + "\n" + "Range: " + range + "\n" + tdesc);
        // UPGRADE
        if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE" + "\n" + price + "G")) {
            if(ca_GameCore.gold >= price) { // If4
                ca_GameCore.gold = ca_GameCore.gold - price;
                StopCoroutine("Launch");
                // Instantiate on a component clones its whole GameObject and returns the copy's
                // component; the copy starts selected with its range circle shown, and buildmenu
                // stays true, so its window takes over.
                ca_h_support_tower_lv3 ca_h_st_lv3_p = Instantiate(ca_h_st_lv3, transform.position, transform.rotation) as ca_h_support_tower_lv3;
                ca_h_st_lv3_p.isselected = true;
                ca_h_st_lv3_p.audio.PlayOneShot(ca_h_support_tower_sounds[1]);
                ca_h_st_lv3_p.rc.renderer.enabled = true;
                // Effects already cast on creeps and towers are left in place; the new tower's
                // higher values replace them under the strictly-greater rule.
                Instantiate(fx[0], transform.position, transform.rotation);
                Destroy(this.gameObject);
            } // If4_end
        }
        // SELL
        if(GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL" + "\n" + sellprice)) {
            Instantiate(towers[0], transform.position, transform.rotation);
            ca_GameCore.gold = ca_GameCore.gold + sellprice; // sellprice are values that selected in editor
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            // Overview pose: scaleInt height, 2 units back, tilted 63 degrees, the same pose CLOSE
            // uses.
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
            Destroy(this.gameObject);
        }
        // CLOSE
        if(GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE")) {
            // CLOSE only undoes the selection; the Launch loop keeps running.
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
