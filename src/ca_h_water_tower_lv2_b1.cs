/*
 * Runs one placed level-two tower that damages its target directly, with no projectile. On each
 * physics step it keeps its target or picks the nearest creep on layer 8. It turns the child
 * h_tower_place_2 toward the target's collider and turns on emission of the h_tower_place particle
 * system. While it has a target it loops the first sound, and whenever the timer is at zero it
 * applies armor-adjusted damage through the creep's ca_creep_params. Awake passes base cooldown
 * and damage to ca_tower_accesor, and hits use its Damage. Tap selection, the window, upgrade to
 * towers[2], sell to towers[0] and close all share the static ca_GameCore flags.
 */
using System;
using UnityEngine;
public class ca_h_water_tower_lv2_b1 : MonoBehaviour
{
    private int guiFontSize;
 	public GUISkin VGS64;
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
 	public int cdamage;
 	public bool isselected;
 	private Rect windowRect;
 	private RaycastHit hit;
 	public AudioClip[] ca_h_water_tower_sounds;
 	public GameObject target;
 	public GameObject[] towers;
 	public GameObject Range_Circle;
 	public ParticleEmitter[] fx;
 	public range_circle rc;
 	private ca_h_water_tower_lv3_b1 ca_h_wt_lv3_b1;
 	private h_tower_place htp;
 	private h_tower_place_2 htp2;
 	private ca_creep_params CP;
 	private ca_tower_accesor cta;
    private void Awake()
    {
        // The window covers the left half of the screen at full height, sized once at wake.
        this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
        this.rc = GetComponentInChildren<range_circle>();
        this.rc.renderer.enabled = false;
        // The accessor fields are set in Awake, before Start calls Cast.
        this.cta = (ca_tower_accesor)GetComponent("ca_tower_accesor");
        this.cta.tower_AttackCD = this.AttackCD;
        this.cta.towerDamage = this.damage;
        this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
        // towers[2] is the upgrade prefab. Its component feeds the preview stats and is cloned on
        // upgrade.
        this.ca_h_wt_lv3_b1 = (ca_h_water_tower_lv3_b1)this.towers[2].gameObject.GetComponent("ca_h_water_tower_lv3_b1");
        // htp2 is the child that gets aimed at the target on each step.
        this.htp2 = (h_tower_place_2)GetComponentInChildren<h_tower_place_2>();
    }

    private void Start()
    {
        // Heights above 800 match no branch and leave the size at 0, the font's own size in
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
        // htp is looked up in Start, but FixedUpdate reads its particle system from the first
        // step.
        this.htp = (h_tower_place)GetComponentInChildren<h_tower_place>();
    }

    private void FixedUpdate()
    {
        if ((this.target == null) || (this.target.tag.ToString() == "Dead"))
        {
            // A lost target resets the timer to 0.2, so the first hit on a new target lands about
            // 0.2 seconds after it is found. Emission stops until a target is held again.
            this.AttackTimer = 0.2f;
            this.htp.particleSystem.enableEmission = false;
            this.target = this.GetClosestTarget(transform.position);
            // The looping clip starts only if nothing is already playing, so a switch straight
            // from one target to the next keeps the sound running. It stops once no creep is in
            // range.
            if (!this.audio.isPlaying && this.target != null)
            {
                this.audio.clip = this.ca_h_water_tower_sounds[0];
                this.audio.loop = true;
                this.audio.Play();
            }
            if (this.target == null)
            {
                this.audio.Stop();
            }
        }
        if (this.target != null)
        {
            // The creep's parameters are fetched on each step before Attack, which needs CP for
            // the current target.
            this.CP = (ca_creep_params)this.target.GetComponent("ca_creep_params");
            if (this.AttackTimer == 0)
            {
                this.Attack();
                // The cooldown restarts from this script's own AttackCD field, not from the
                // accessor.
                this.AttackTimer = this.AttackCD;
            }
            this.htp.particleSystem.enableEmission = true;
            // The child aims at the minimum corner of the target's collider bounds, not at its
            // pivot.
            this.htp2.transform.LookAt(this.target.transform.collider.bounds.min);
            float distance = Vector3.Distance(this.target.transform.position, transform.position);
            // This gives a 0.3 slack over the search radius. With range 3, a creep at 3.2 stays
            // and one at 3.4 is dropped.
            if (distance > (this.range + 0.3f))
            {
                this.target = null;
            }
            // Clamping to 0 lets the exact zero test above fire. A timer at -0.01 becomes 0 here,
            // and the hit comes on the next step.
            if (this.AttackTimer < 0)
            {
                this.AttackTimer = 0;
            }
            // The countdown runs only while a target is held, so the timer stays put while idle.
            if (this.AttackTimer > 0)
            {
                this.AttackTimer -= Time.deltaTime;
            }
        }
        // Only the first touch counts, as it lifts, while no build menu is open and select_index
        // is 0.
        if ((Input.touchCount > 0) && (Input.GetTouch(0).phase == TouchPhase.Ended) && !ca_GameCore.buildmenu && (ca_GameCore.select_index == 0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            // towers[1] is the collider that counts as this tower. Hitting it moves the camera
            // top-down at height 13 and blocks other towers from opening their windows.
            if (Physics.Raycast(ray, out this.hit) && (this.hit.collider.gameObject == this.towers[1]))
            {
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
        // Only layer 8 is searched, and squared distances keep the same order as real ones: 2 and
        // 5 become 4 and 25. On a tie, the first collider wins.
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
        // The armor fraction is taken off first, then scaled by type: 0 and 4 by 1, 1 by 2, 2 by
        // 1.5 and 3 by 0.5. With Damage 40 and armor_p 0.25, the base is 30, so type 1 gives 60
        // and type 3 gives 15. Any other type leaves cdamage at its last value.
        if (this.CP.armor_type == 0)
        {
            this.cdamage = Mathf.RoundToInt(this.cta.Damage - this.cta.Damage * this.CP.armor_p);
        }
        if (this.CP.armor_type == 1)
        {
            this.cdamage = Mathf.RoundToInt((this.cta.Damage - this.cta.Damage * this.CP.armor_p) * 2f);
        }
        if (this.CP.armor_type == 2)
        {
            this.cdamage = Mathf.RoundToInt((this.cta.Damage - this.cta.Damage * this.CP.armor_p) * 1.5f);
        }
        if (this.CP.armor_type == 3)
        {
            this.cdamage = Mathf.RoundToInt((this.cta.Damage - this.cta.Damage * this.CP.armor_p) * 0.5f);
        }
        if (this.CP.armor_type == 4)
        {
            this.cdamage = Mathf.RoundToInt(this.cta.Damage - this.cta.Damage * this.CP.armor_p);
        }
        // Damage goes straight to the creep in the same step, with no travel time.
        this.CP.AdjustCurrentHealth(this.cdamage);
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
        // Each stat shows base value, the current value in brackets, then the level-three value
        // after the arrow.
        GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")--->" + this.ca_h_wt_lv3_b1.damage + "\nReload Time: " + this.AttackCD + "(" + this.AttackCD + ")--->" + this.ca_h_wt_lv3_b1.AttackCD + "\nRange: " + this.range + "--->" + this.ca_h_wt_lv3_b1.range + "\nAoE: " + this.AoE + "\n" + this.tdesc);
        // The button always draws, and a click without enough gold does nothing.
        if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + this.price + "G") && (ca_GameCore.gold >= this.price))
        {
            AchievementWindow.KilledCreeps[16]++;
			PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
            ca_GameCore.gold -= this.price;
            // Instantiating the component clones the whole upgrade prefab. The clone starts
            // selected with its circle shown, so the menu stays open on it.
            ca_h_water_tower_lv3_b1 upgraded = (ca_h_water_tower_lv3_b1)Instantiate(this.ca_h_wt_lv3_b1, transform.position, transform.rotation);
            upgraded.isselected = true;
            upgraded.audio.PlayOneShot(this.ca_h_water_tower_sounds[1]);
            upgraded.rc.renderer.enabled = true;
            Instantiate(this.fx[0], transform.position, transform.rotation);
            // Destroy takes effect at the end of the frame, after this window call returns.
            Destroy(gameObject);
        }
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice))
        {
        	ca_GameCore.towersSold++;
            AchievementWindow.KilledCreeps[15]++;
			PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            // Selling puts the towers[0] prefab back in place and credits sellprice.
            Instantiate(this.towers[0], transform.position, transform.rotation);
            ca_GameCore.gold += this.sellprice;
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            // The camera returns to the tilted 63 degree view at height scaleInt, 2 units back on
            // z.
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
}
