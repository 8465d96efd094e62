/*
 * Runs a first-level tower. On each physics step it picks the nearest collider on layer 8 within
 * range, and fires a ca_h_air_p projectile whenever its cooldown timer reaches zero. It opens a
 * side-panel menu when its own tap target is touched. Awake copies damage and reload time into the
 * sibling ca_tower_accesor, and the tower fires with that component's Damage and AttackCD. The
 * menu has two windows, switched by isselected and do_up_window: the info window leads to selling
 * or to an upgrade window, which offers three prefabs and replaces this object with the one
 * chosen.
 */
using System;
using UnityEngine;

public class ca_h_air_tower_lv1 : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the screen height, and written into the skin's label and button styles on
    /// every OnGUI call.
    /// </summary>
    private int guiFontSize;
    public GUISkin VGS64;
    public ca_h_air_p ca_h_air_p_go;
    public Texture2D[] towericons;
    public Vector3 AttackPoint;
    public string tname;
    public string targets_av;
    public string attack_type_str;
    public string tdesc;
    public string AoE;
    public float AttackTimer;
    public float AttackCD;
    /// <summary>
    /// Selects which upgrade DoUpWindow previews: 0 none, 1 ca_h_air_tower_lv2, 2 the _b1 prefab, 3
    /// the _b2 prefab.
    /// </summary>
    public int updesc;
    public int price_lv1;
    public int price;
    public int sellprice;
    public int range;
    public int attack_type;
    public int damage;
    /// <summary>
    /// isselected draws the info window and do_up_window draws the upgrade window. The UPGRADE and
    /// CANCEL buttons flip both together, so normally only one is drawn.
    /// </summary>
    public bool isselected;
    public bool do_up_window;
    private Rect windowRect;
    private RaycastHit hit;
    public AudioClip[] ca_h_air_tower_sounds;
    public GameObject target;
    /// <summary>
    /// Index 0 is spawned in place of the tower when it is sold, and index 1 is the object whose
    /// tap selects it. Indexes 2 to 4 hold the three upgrade components looked up in Awake.
    /// </summary>
    public GameObject[] towers;
    public GameObject Range_Circle;
    public ParticleEmitter[] fx;
    private range_circle rc;
    private ca_h_air_tower_lv2 ca_h_airt_lv2;
    private ca_h_air_tower_lv2_b1 ca_h_airt_lv2_b1;
    private ca_h_air_tower_lv2_b2 ca_h_airt_lv2_b2;
    private ca_tower_accesor cta;

    private void Awake()
    {
        // Covers the left half of the screen at full height; for example, 800x480 gives a 400x480
        // window. Screen size is read only here.
        this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
        // The range circle starts hidden and is shown only while the tower is selected.
        this.rc = this.GetComponentInChildren<range_circle>();
        this.rc.renderer.enabled = false;
        this.cta = this.GetComponent<ca_tower_accesor>();
        // Base stats are pushed into ca_tower_accesor before Start calls cta.Cast(). Firing and
        // the cooldown use cta.Damage and cta.AttackCD rather than these base fields.
        this.cta.tower_AttackCD = this.AttackCD;
        this.cta.towerDamage = this.damage;
        // The circle is scaled by range in x and z and flattened to 0 in y.
        this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
        // Upgrade components are read from the prefabs here, so both windows can show their stats
        // without creating them.
        this.ca_h_airt_lv2 = this.towers[2].gameObject.GetComponent<ca_h_air_tower_lv2>();
        this.ca_h_airt_lv2_b1 = this.towers[3].gameObject.GetComponent<ca_h_air_tower_lv2_b1>();
        this.ca_h_airt_lv2_b2 = this.towers[4].gameObject.GetComponent<ca_h_air_tower_lv2_b2>();
    }

    private void DoTowerWindow(int windowID)
    {
        GUILayout.BeginVertical();
        // Each stat shows the base value with the ca_tower_accesor value in parentheses; for
        // example, damage 10 with cta.Damage 12 prints "Damage: 10(12)".
        GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")\nRange: " + this.range + "\nAoE: " + this.AoE + "\n" + this.tdesc);
        // Button rects are fractions of the screen; at 800x480 this one is 96x96 at (32, 350.4).
        // Moving to the upgrade window leaves the range circle visible.
        if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE"))
        {
            this.isselected = false;
            this.do_up_window = true;
        }
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice))
        {
            // Slot 15 of AchievementWindow.KilledCreeps counts sold towers and is saved to
            // PlayerPrefs after each increment.
            AchievementWindow.KilledCreeps[15]++;
            PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            ca_GameCore.towersSold++;
            // towers[0] is spawned at the same position and rotation, and sellprice is added to
            // gold before this object is destroyed.
            Instantiate(this.towers[0], transform.position, transform.rotation);
            ca_GameCore.gold += this.sellprice;
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            // Puts the camera at the scaleInt height, 2 units back from the tower on z, tilted 63
            // degrees, and re-enables camera movement. This undoes the top-down view set on
            // selection.
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
            this.isselected = false;
            Destroy(gameObject);
        }
        if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
        {
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            this.isselected = false;
            this.rc.renderer.enabled = false;
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
        }
        GUILayout.EndVertical();
    }

    private void DoUpWindow(int windowID)
    {
        // Each icon button has empty text, and its texture is painted over the same rect
        // afterwards. The left icon sets 2, the middle sets 1 and the right sets 3, so icon order
        // and updesc values differ.
        if (GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
            this.updesc = 2;
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), this.towericons[1]);
        if (GUI.Button(new Rect(Screen.width * 0.19f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
            this.updesc = 1;
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.19f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), this.towericons[2]);
        if (GUI.Button(new Rect(Screen.width * 0.33f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
            this.updesc = 3;
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.33f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), this.towericons[3]);
        // Each preview compares the current base and accessor values with the prefab's stats. The
        // attack type always comes from this tower, and only option 3 shows an AoE change.
        if (this.updesc == 1)
        {
            GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width * 0.4f, Screen.height * 0.5f), this.ca_h_airt_lv2.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_airt_lv2.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_airt_lv2.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_airt_lv2.range + "\nAoE: " + this.AoE);
        }
        if (this.updesc == 2)
        {
            GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width * 0.4f, Screen.height * 0.5f), this.ca_h_airt_lv2_b1.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_airt_lv2_b1.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_airt_lv2_b1.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_airt_lv2_b1.range + "\nAoE: " + this.AoE);
        }
        if (this.updesc == 3)
        {
            GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width * 0.4f, Screen.height * 0.5f), this.ca_h_airt_lv2_b2.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_airt_lv2_b2.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_airt_lv2_b2.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_airt_lv2_b2.range + "\nAoE: " + this.AoE + "-->" + this.ca_h_airt_lv2_b2.AoE);
        }
        if (this.updesc > 0)
        {
            // All three buy buttons share one rect, and only the one for the current updesc is
            // drawn. Each costs this tower's price, and with too little gold a click does nothing
            // and the window stays open.
            if ((this.updesc == 1) && GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.76f, Screen.width * 0.12f, Screen.height * 0.2f), "Upgrade\n" + this.price + "G"))
            {
                if (ca_GameCore.gold >= this.price)
                {
                    AchievementWindow.KilledCreeps[16]++;
                    PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
                    ca_GameCore.gold -= this.price;
                    // Instantiating a component clones its whole prefab and returns the copy's
                    // component. The copy's Awake has already run, so its rc is assigned and
                    // hidden; it is shown again below because the new tower opens selected.
                    ca_h_air_tower_lv2 upgraded = (ca_h_air_tower_lv2)Instantiate(this.ca_h_airt_lv2, transform.position, transform.rotation);
                    upgraded.isselected = true;
                    upgraded.audio.PlayOneShot(this.ca_h_air_tower_sounds[1]);
                    upgraded.rc.renderer.enabled = true;
                    // The upgrade effect spawns at AttackPoint, the firing height set in Start.
                    Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
                    Destroy(gameObject);
                }
            }
            if ((this.updesc == 2) && GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.76f, Screen.width * 0.12f, Screen.height * 0.2f), "Upgrade\n" + this.price + "G"))
            {
                if (ca_GameCore.gold >= this.price)
                {
                    AchievementWindow.KilledCreeps[16]++;
                    PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
                    ca_GameCore.gold -= this.price;
                    ca_h_air_tower_lv2_b1 upgradedB1 = (ca_h_air_tower_lv2_b1)Instantiate(this.ca_h_airt_lv2_b1, transform.position, transform.rotation);
                    upgradedB1.isselected = true;
                    upgradedB1.audio.PlayOneShot(this.ca_h_air_tower_sounds[1]);
                    upgradedB1.rc.renderer.enabled = true;
                    Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
                    Destroy(gameObject);
                }
            }
            if ((this.updesc == 3) && GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.76f, Screen.width * 0.12f, Screen.height * 0.2f), "Upgrade\n" + this.price + "G"))
            {
                if (ca_GameCore.gold >= this.price)
                {
                    AchievementWindow.KilledCreeps[16]++;
                    PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
                    ca_GameCore.gold -= this.price;
                    ca_h_air_tower_lv2_b2 upgradedB2 = (ca_h_air_tower_lv2_b2)Instantiate(this.ca_h_airt_lv2_b2, transform.position, transform.rotation);
                    upgradedB2.isselected = true;
                    upgradedB2.audio.PlayOneShot(this.ca_h_air_tower_sounds[1]);
                    upgradedB2.rc.renderer.enabled = true;
                    Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
                    Destroy(gameObject);
                }
            }
        }
        if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.76f, Screen.width * 0.12f, Screen.height * 0.2f), "CANCEL"))
        {
            // Returns to the info window and clears the preview, so no buy button shows when the
            // upgrade window opens again.
            this.updesc = 0;
            this.isselected = true;
            this.do_up_window = false;
        }
    }

    /// <summary>
    /// Nearest collider on layer 8 (mask 256) within range; squared distances are compared to
    /// skip square roots. Returns null when nothing overlaps.
    /// </summary>
    private GameObject GetClosestTarget(Vector3 position)
    {
        Collider[] hitColliders = Physics.OverlapSphere(position, this.range, 256);
        if (hitColliders.Length == 0)
        {
            return null;
        }
        // Starting at infinity lets the first collider win. A later one replaces it only if
        // strictly closer, so ties keep the earlier entry; distance is measured to each collider's
        // transform.
        float closestDistance = float.PositiveInfinity;
        GameObject closest = null;
        foreach (Collider o in hitColliders)
        {
            Transform t = o.transform;
            float sqrDistance = (t.position - position).sqrMagnitude;
            if (sqrDistance < closestDistance)
            {
                closestDistance = sqrDistance;
                closest = o.gameObject;
            }
        }
        return closest;
    }

    private void OnGUI()
    {
        // Skin and font size are reapplied on every OnGUI call.
        GUI.skin = this.VGS64;
        GUI.skin.label.fontSize = this.guiFontSize;
        GUI.skin.button.fontSize = this.guiFontSize;
        if (this.isselected)
        {
            // Both windows use ID 0; the button handlers keep the two flags exclusive.
            GUI.Window(0, this.windowRect, this.DoTowerWindow, string.Empty);
        }
        if (this.do_up_window)
        {
            GUI.Window(0, this.windowRect, this.DoUpWindow, string.Empty);
        }
    }

    private void Start()
    {
        // Heights up to 480 get 20, 481 to 600 get 24, and 601 to 800 get 30. Above 800 no branch
        // matches and guiFontSize keeps its initial 0.
        if (Screen.height <= 480)
        {
            this.guiFontSize = 20;
        }
        if ((Screen.height <= 600) && (Screen.height >= 481))
        {
            this.guiFontSize = 24;
        }
        if ((Screen.height <= 800) && (Screen.height >= 601))
        {
            this.guiFontSize = 30;
        }
        this.cta.Cast();
        // AttackPoint sits at y 1.7 over the tower's x and z, and projectiles and the upgrade
        // effect spawn there.
        this.AttackPoint = new Vector3(transform.position.x, 1.7f, transform.position.z);
    }

    private void Attack()
    {
        audio.PlayOneShot(this.ca_h_air_tower_sounds[0]);
        ca_h_air_p projectile = (ca_h_air_p)Instantiate(this.ca_h_air_p_go, this.AttackPoint, transform.rotation);
        // The projectile receives cta.Damage rather than the base damage, along with the current
        // target and this object as owner.
        projectile.attacktype = this.attack_type;
        projectile.target = this.target;
        projectile.damage = this.cta.Damage;
        projectile.owner = gameObject;
    }

    private void FixedUpdate()
    {
        // A new target is searched for only when none is held or the held one is tagged Dead.
        // Otherwise the tower keeps its target even when a closer one appears.
        if ((this.target == null) || (this.target.tag == "Dead"))
        {
            this.target = this.GetClosestTarget(transform.position);
        }
        if (this.target != null)
        {
            // Fires only when the timer is exactly zero. The countdown below can overshoot below
            // zero, and the clamp further down resets it to 0 while a target is held. For example,
            // with cooldown 1.0 and 0.02 steps, the timer dips under zero after about 50 steps, is
            // clamped, and the shot comes one step later.
            if (this.AttackTimer == 0f)
            {
                this.Attack();
                this.AttackTimer = this.cta.AttackCD;
            }
            float distance = Vector3.Distance(this.target.transform.position, transform.position);
            // Range is checked against the target's transform position. A collider that
            // OverlapSphere found, but whose centre lies beyond range, is dropped here and
            // searched for again on the next step.
            if (distance > this.range)
            {
                this.target = null;
            }
            if (this.AttackTimer < 0f)
            {
                this.AttackTimer = 0f;
            }
        }
        if (this.AttackTimer > 0f)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step length.
            this.AttackTimer -= Time.deltaTime;
        }
        // Only the first touch, on release, can select a tower, and only while no build menu is
        // open and select_index is 0. Every tower runs this raycast and opens only when the first
        // hit is its own towers[1].
        if ((Input.touchCount > 0) && ((Input.GetTouch(0).phase == TouchPhase.Ended) && (!ca_GameCore.buildmenu && (ca_GameCore.select_index == 0f))))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            if (Physics.Raycast(ray, out this.hit))
            {
                if (this.hit.collider.gameObject == this.towers[1])
                {
                    // Selection moves the camera 13 units above the tower looking straight down,
                    // and locks camera movement until CLOSE or SELL.
                    ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
                    ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                    ca_GameCore.buildmenu = true;
                    ca_GameCore.cameramove = false;
                    this.isselected = true;
                    this.rc.renderer.enabled = true;
                }
            }
        }
    }
}
