/*
 * Runs one placed level-two tower that fires ca_h_water_p projectiles. On each physics step it
 * keeps its target or picks the nearest creep on layer 8, and launches a projectile when the
 * cooldown timer sits at exactly zero. Awake hands the base cooldown and damage to the sibling
 * ca_tower_accesor, and later reads take those values back from it. A tap that ends on the
 * towers[1] collider sets isselected. OnGUI then draws a window whose buttons upgrade the tower
 * into the towers[2] prefab, sell it for the towers[0] prefab, or close. The static ca_GameCore
 * flags buildmenu and cameramove are shared with the rest of the game.
 */
using System;
using UnityEngine;
public class ca_h_water_tower_lv2 : MonoBehaviour
{
    private int guiFontSize;
 	public GUISkin VGS64;
 	public ca_h_water_p ca_h_water_p_go;
 	public Vector3 AttackPoint;
 	public string tname;
 	public string targets_av;
 	public string attack_type_str;
 	public string tdesc;
 	public string AoE;
 	public float AttackTimer;
 	public float AttackCD;
 	public int price;
 	public int sellprice;
 	public float range;
 	public int attack_type;
 	public int damage;
 	public bool isselected;
 	private Rect windowRect;
 	private RaycastHit hit;
 	public AudioClip[] ca_h_water_tower_sounds;
 	public GameObject target;
 	public GameObject[] towers;
 	public GameObject Range_Circle;
 	public ParticleEmitter[] fx;
 	public range_circle rc;
 	private ca_h_water_tower_lv3 ca_h_wt_lv3;
 	private ca_tower_accesor cta;
    private void Awake()
    {
        // The window covers the left half of the screen at full height, sized once from the screen
        // size at wake.
        this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
        this.rc = GetComponentInChildren<range_circle>();
        this.rc.renderer.enabled = false;
        // The accessor gets its base values here in Awake, so they are in place before Start calls
        // Cast on it.
        this.cta = (ca_tower_accesor)GetComponent("ca_tower_accesor");
        this.cta.tower_AttackCD = this.AttackCD;
        this.cta.towerDamage = this.damage;
        // A Y scale of 0 flattens the circle, and X and Z both take the range value.
        this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
        // towers[2] is the upgrade prefab. Its lv3 component feeds the preview stats in the window
        // and is cloned on upgrade.
        this.ca_h_wt_lv3 = (ca_h_water_tower_lv3)this.towers[2].gameObject.GetComponent("ca_h_water_tower_lv3");
    }

    private void Start()
    {
        // Heights above 800 match none of these branches and leave guiFontSize at 0, which Unity's
        // GUIStyle reads as the font's own size.
        if (Screen.height <= 480)
        {
            this.guiFontSize = 20;
        }
        if (Screen.height <= 600 && Screen.height >= 481)
        {
            this.guiFontSize = 24;
        }
        if (Screen.height <= 800 && Screen.height >= 601)
        {
            this.guiFontSize = 30;
        }
        this.cta.Cast();
        // The launch point is fixed at height 2.4 over the tower's x and z, taken in Start once
        // the tower is placed.
        this.AttackPoint = new Vector3(transform.position.x, 2.4f, transform.position.z);
    }

    private void FixedUpdate()
    {
        if ((this.target == null) || (this.target.tag.ToString() == "Dead"))
        {
            this.target = this.GetClosestTarget(transform.position);
        }
        if (this.target != null)
        {
            // The exact zero test works because the timer is clamped below. With AttackCD 1 and a
            // 0.02 step, the timer ends near -0.01, is clamped to 0 on the next step, and the shot
            // fires on the step after that.
            if (this.AttackTimer == 0)
            {
                this.Attack();
                this.AttackTimer = this.cta.AttackCD;
            }
            // This gives a 0.3 slack over the search radius. With range 4, a creep at 4.2 is kept
            // and one at 4.4 is dropped, so a new search runs on the next step.
            float distance = Vector3.Distance(this.target.transform.position, transform.position);
            if (distance > (this.range + 0.3f))
            {
                this.target = null;
            }
            if (this.AttackTimer < 0)
            {
                this.AttackTimer = 0;
            }
        }
        // This runs with or without a target, so the cooldown keeps expiring while the tower is
        // idle.
        if (this.AttackTimer > 0)
        {
            this.AttackTimer -= Time.deltaTime;
        }
        // Only the first touch counts, and only as it lifts, while no build menu is open and
        // select_index is 0.
        if ((Input.touchCount > 0) && (Input.GetTouch(0).phase == TouchPhase.Ended) && !ca_GameCore.buildmenu && (ca_GameCore.select_index == 0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            if (Physics.Raycast(ray, out this.hit) && (this.hit.collider.gameObject == this.towers[1]))
            {
                // The camera moves straight down over the tower at height 13. Setting buildmenu
                // true stops other towers running this check from opening a second window.
                ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
                ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                ca_GameCore.buildmenu = true;
                ca_GameCore.cameramove = false;
                this.isselected = true;
                this.rc.renderer.enabled = true;
            }
        }
    }

    private GameObject GetClosestTarget(Vector3 position)
    {
        // The mask 1 << 8 limits the search to layer 8. Squared distances keep the same order
        // without a square root: 3 and 4 become 9 and 16. On a tie, the earlier collider is kept.
        Collider[] colliders = Physics.OverlapSphere(position, this.range, 1 << 8);
        if (colliders.Length == 0)
        {
            return null;
        }
        float closestDistance = float.PositiveInfinity;
        GameObject closest = null;
        for (int i = 0; i < colliders.Length; i++)
        {
            Collider collider = colliders[i];
            Transform t = collider.transform;
            float sqrMagnitude = (t.position - position).sqrMagnitude;
            if (sqrMagnitude < closestDistance)
            {
                closestDistance = sqrMagnitude;
                closest = collider.gameObject;
            }
        }
        return closest;
    }

    private void Attack()
    {
        audio.PlayOneShot(this.ca_h_water_tower_sounds[0]);
        // Instantiating a component clones its prefab GameObject and returns the clone's
        // ca_h_water_p, which is then filled in.
        ca_h_water_p projectile = (ca_h_water_p)Instantiate(this.ca_h_water_p_go, this.AttackPoint, transform.rotation);
        projectile.attacktype = this.attack_type;
        projectile.target = this.target;
        projectile.damage = this.cta.Damage;
        projectile.owner = gameObject;
    }

    private void OnGUI()
    {
    	GUI.skin = VGS64;
    	GUI.skin.label.fontSize = guiFontSize;
    	GUI.skin.button.fontSize = guiFontSize;
        if (this.isselected)
        {
            // Every tower of this kind uses window id 0, and only a selected one draws.
            GUI.Window(0, this.windowRect, this.DoTowerWindow, string.Empty);
        }
    }

    private void DoTowerWindow(int windowID)
    {
        GUILayout.BeginVertical();
        // Each stat reads as base value, then the accessor's current value in brackets, then the
        // level-three value after the arrow.
        GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_wt_lv3.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_wt_lv3.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_wt_lv3.range + "\nAoE: " + this.AoE + "\n" + this.tdesc);
        // The button is drawn no matter how much gold there is. A click without enough gold does
        // nothing.
        if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + this.price + "G") && (ca_GameCore.gold >= this.price))
        {
            // Slot 16 of KilledCreeps counts upgrades and is saved under "TowersUpgraded" right
            // away.
            AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
            ca_GameCore.gold -= this.price;
            // The clone starts selected with its circle visible, so the window stays open on the
            // new tower while buildmenu stays true.
            ca_h_water_tower_lv3 upgraded = (ca_h_water_tower_lv3)Instantiate(this.ca_h_wt_lv3, transform.position, transform.rotation);
            upgraded.isselected = true;
            upgraded.audio.PlayOneShot(this.ca_h_water_tower_sounds[1]);
            upgraded.rc.renderer.enabled = true;
            Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
            // Destroy takes effect at the end of the frame, after this window call finishes.
            Destroy(gameObject);
        }
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice))
        {
        	ca_GameCore.towersSold++;
            AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            // Selling puts the towers[0] prefab back at the same spot.
            Instantiate(this.towers[0], transform.position, transform.rotation);
            ca_GameCore.gold += this.sellprice;
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            // The camera returns to the tilted 63 degree view at height scaleInt, 2 units back on
            // z.
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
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
}
