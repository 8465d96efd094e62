/*
 * Runs one placed level-two tower that fires ca_h_water_p_b2 projectiles, each carrying a
 * boom_range value. On each physics step it keeps its target or picks the nearest creep on layer
 * 8. It launches from a fixed point at height 2.7 whenever the timer is at zero, then counts the
 * timer down. Awake hands the base cooldown and damage to ca_tower_accesor, and shots read back
 * its AttackCD and Damage. A tap on the towers[1] collider opens a window that upgrades to the
 * towers[2] prefab, sells for towers[0] or closes, all coordinated through static ca_GameCore
 * flags.
 */
using System;
using UnityEngine;
public class ca_h_water_tower_lv2_b2 : MonoBehaviour
{
    private int guiFontSize;
 	public GUISkin VGS64;
 	public ca_h_water_p_b2 ca_h_water_p_go;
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
 	/// <summary>
 	/// This is copied onto every projectile as it is launched.
 	/// </summary>
 	public int boom_range;
 	public range_circle rc;
 	private ca_h_water_tower_lv3_b2 ca_h_wt_lv3_b2;
 	private ca_tower_accesor cta;
    private void Awake()
    {
        // The window covers the left half of the screen at full height, sized at wake.
        this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
        this.rc = GetComponentInChildren<range_circle>();
        this.rc.renderer.enabled = false;
        // The accessor gets base values here so they are set before Start calls Cast.
        this.cta = (ca_tower_accesor)GetComponent("ca_tower_accesor");
        this.cta.tower_AttackCD = this.AttackCD;
        this.cta.towerDamage = this.damage;
        // A Y scale of 0 flattens the range circle.
        this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
        // towers[2] is the upgrade prefab, used for the preview stats, including AoE, and cloned
        // on upgrade.
        this.ca_h_wt_lv3_b2 = (ca_h_water_tower_lv3_b2)this.towers[2].gameObject.GetComponent("ca_h_water_tower_lv3_b2");
    }

    private void Start()
    {
        // Screens taller than 800 match no branch, so the size stays 0, the font's own size in
        // Unity's GUIStyle.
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
        // The launch point sits at height 2.7 over the tower, set once in Start.
        this.AttackPoint = new Vector3(transform.position.x, 2.7f, transform.position.z);
    }

    private void FixedUpdate()
    {
        if ((this.target == null) || (this.target.tag.ToString() == "Dead"))
        {
            this.target = this.GetClosestTarget(transform.position);
        }
        if (this.target != null)
        {
            // The exact zero test works because of the clamp below. A timer at -0.01 is set to 0
            // on one step, and the shot fires on the next.
            if (this.AttackTimer == 0)
            {
                this.Attack();
                this.AttackTimer = this.cta.AttackCD;
            }
            float distance = Vector3.Distance(this.target.transform.position, transform.position);
            // This gives a 0.3 slack over the search radius. With range 5, a creep at 5.2 stays
            // and one at 5.4 is released.
            if (distance > (this.range + 0.3f))
            {
                this.target = null;
            }
            if (this.AttackTimer < 0)
            {
                this.AttackTimer = 0;
            }
        }
        // The countdown runs even with no target, so the cooldown can expire while the tower is
        // idle.
        if (this.AttackTimer > 0)
        {
            this.AttackTimer -= Time.deltaTime;
        }
        // Only the first touch counts, on release, while no build menu is open and select_index is
        // 0.
        if ((Input.touchCount > 0) && (Input.GetTouch(0).phase == TouchPhase.Ended) && !ca_GameCore.buildmenu && (ca_GameCore.select_index == 0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            if (Physics.Raycast(ray, out this.hit) && (this.hit.collider.gameObject == this.towers[1]))
            {
                // The top-down camera at height 13 and buildmenu true keep other towers from
                // opening their windows through this check.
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
        // The search is limited to layer 8 and compares squared distances, which keep the same
        // order without a square root. On a tie, the first collider wins.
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
        // The cloned projectile gets its splash radius, target, the accessor's damage and this
        // tower as owner.
        ca_h_water_p_b2 projectile = (ca_h_water_p_b2)Instantiate(this.ca_h_water_p_go, this.AttackPoint, transform.rotation);
        projectile.boom_range = this.boom_range;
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
            GUI.Window(0, this.windowRect, this.DoTowerWindow, string.Empty);
        }
    }

    private void DoTowerWindow(int windowID)
    {
        GUILayout.BeginVertical();
        // Unlike the damage and range lines, AoE shows only base value and next value.
        GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_wt_lv3_b2.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_wt_lv3_b2.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_wt_lv3_b2.range + "\nAoE: " + this.AoE + "-->" + this.ca_h_wt_lv3_b2.AoE + "\n" + this.tdesc);
        // The button always draws, and a click without enough gold does nothing.
        if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + this.price + "G") && (ca_GameCore.gold >= this.price))
        {
            AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
            ca_GameCore.gold -= this.price;
            // The clone starts selected with its circle shown, so the window carries over to the
            // new tower.
            ca_h_water_tower_lv3_b2 upgraded = (ca_h_water_tower_lv3_b2)Instantiate(this.ca_h_wt_lv3_b2, transform.position, transform.rotation);
            upgraded.isselected = true;
            upgraded.audio.PlayOneShot(this.ca_h_water_tower_sounds[1]);
            upgraded.rc.renderer.enabled = true;
            Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
            Destroy(gameObject);
        }
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice + "G"))
        {
        	ca_GameCore.towersSold++;
            AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            // The towers[0] prefab replaces this tower, and Destroy takes effect at the end of the
            // frame.
            Instantiate(this.towers[0], transform.position, transform.rotation);
            ca_GameCore.gold += this.sellprice;
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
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
