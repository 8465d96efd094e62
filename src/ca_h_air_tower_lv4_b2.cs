/*
 * Runs a placed air tower: each physics step it picks the nearest collider in range on layer 8,
 * fires a projectile when its cooldown reaches zero, and opens a stats panel when the player taps
 * it. Attack timing and damage are read through a sibling ca_tower_accesor, which Awake seeds with
 * this tower's base AttackCD and damage before Start calls Cast. Once exp reaches exp_max a
 * level-up marker shows until a skill is chosen in a second window, and the chosen skill number is
 * handed to each projectile. While the panel is open, static flags in ca_GameCore lock the camera
 * and build menu.
 */
using UnityEngine;

public class ca_h_air_tower_lv4_b2 : MonoBehaviour {
    private int guiFontSize;
    public int armor_reduce;
    public GUISkin VGS64;
    public int exp;
    public int exp_max;
    public Texture2D[] skillicons;
    public ca_h_air_p_b2 ca_h_air_p_go;
    public Vector3 AttackPoint;
    public string tname;
    public string targets_av;
    public string attack_type_str;
    public string tdesc;
    public string AoE;
    public float AttackTimer;
    public float AttackCD;
    public int sellprice;
    public int range;
    public int attack_type;
    public int damage;
    public bool isselected;
    private bool skillwindow;
    private Rect windowRect;
    private RaycastHit hit;
    public AudioClip ca_h_air_tower_shoot;
    public GameObject target;
    public GameObject[] towers;
    public int skill;
    public int skilltolearn;
    public string skilldesc;
    public GameObject Range_Circle;
    public range_circle rc;
    public level_up lu;
    public int boom_range;
    private ca_tower_accesor cta;

    void Awake()
    {
        // The panel covers the left half of the screen at full height, and both windows reuse this
        // rect.
        windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
        rc = GetComponentInChildren<range_circle>();
        rc.renderer.enabled = false;
        cta = GetComponent<ca_tower_accesor>();
        // The accessor gets this tower's base values before Start calls cta.Cast, and later shots
        // and the panel read cta.AttackCD and cta.Damage instead of the fields here.
        cta.tower_AttackCD = AttackCD;
        cta.towerDamage = damage;
        lu = GetComponentInChildren<level_up>();
        lu.renderer.enabled = false;
        // The circle is scaled by range on X and Z and flattened on Y, and stays hidden until the
        // tower is selected.
        Range_Circle.transform.localScale = new Vector3(range, 0F, range);
    }

    void Start()
    {
        // Font size steps with screen height: up to 480 gets 20, 481–600 gets 24, and 601–800 gets
        // 30.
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
        cta.Cast();
        // Projectiles spawn at the tower's X and Z but at a fixed height of 2.7.
        AttackPoint = new Vector3(transform.position.x, 2.7f, transform.position.z);
    }

    void FixedUpdate()
    {
        // A new target is searched for only when the current one is gone or tagged Dead, so the
        // tower otherwise stays on one enemy.
        if (target == null || target.tag == "Dead")
        {
            target = GetClosestTarget(transform.position);
        }

        if (target != null)
        {
            // The exact zero test works because a negative timer is clamped to 0 further down.
            // With AttackCD 1.5 the timer counts down until it drops below zero, is clamped to 0
            // on the next step that has a target, and fires on the step after that.
            if (AttackTimer == 0)
            {
                Attack();
                AttackTimer = cta.AttackCD;
            }

            float distance = Vector3.Distance(target.transform.position, transform.position);
            // Leaving range clears the target after the shot check, so the next step searches
            // again.
            if (distance > range)
            {
                target = null;
            }

            if (AttackTimer < 0)
            {
                AttackTimer = 0;
            }
        }

        if (AttackTimer > 0)
        {
            AttackTimer -= Time.deltaTime;
        }

        // Capping exp lets the exp == exp_max checks below and in the panel match.
        if (exp > exp_max)
        {
            exp = exp_max;
        }

        if (Input.touchCount > 0)
        {
            // Only a finished first touch selects the tower, and only while no build menu is open
            // and select_index is 0.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && !ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                // The ray must hit the object in towers[1]. Selecting moves the camera 13 units
                // straight above the tower, locks camera movement and shows the range circle.
                if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == towers[1])
                {
                    ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
                    ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
                    ca_GameCore.buildmenu = true;
                    ca_GameCore.cameramove = false;
                    isselected = true;
                    rc.renderer.enabled = true;
                }
            }
        }

        // The level-up marker shows only while exp is full and no skill has been learned.
        if (exp == exp_max && skill != 0)
        {
            lu.renderer.enabled = false;
        }

        if (exp == exp_max && skill == 0)
        {
            lu.renderer.enabled = true;
        }
    }

    /// <summary>
    /// Overlaps a sphere of radius range with layer mask 256 (layer 8) and keeps the nearest
    /// collider by squared distance, which orders the same as real distance without a square root.
    /// It returns null when nothing overlaps.
    /// </summary>
    GameObject GetClosestTarget(Vector3 position)
    {
        Collider[] colliders = Physics.OverlapSphere(position, range, 256);
        if (colliders.Length == 0)
        {
            return null;
        }

        float closestDistance = Mathf.Infinity;
        GameObject closest = null;
        float sqrDistance;
        Transform candidate;
        foreach (Collider hitCollider in colliders)
        {
            candidate = hitCollider.transform;
            sqrDistance = (candidate.position - position).sqrMagnitude;
            if (sqrDistance < closestDistance)
            {
                closestDistance = sqrDistance;
                closest = hitCollider.gameObject;
            }
        }
        return closest;
    }

    void Attack()
    {
        audio.PlayOneShot(ca_h_air_tower_shoot);
        // The spawned projectile gets the splash radius, the current target, the learned skill,
        // the accessor's damage and this tower as owner.
        ca_h_air_p_b2 bullet = (ca_h_air_p_b2)Instantiate(ca_h_air_p_go, AttackPoint, transform.rotation);
        bullet.boom_range = boom_range;
        bullet.target = target;
        bullet.skill = skill;
        bullet.damage = cta.Damage;
        bullet.owner = gameObject;
    }

    void OnGUI()
    {
        GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;

        // isselected and skillwindow are switched so that only one of the two windows is drawn at
        // a time.
        if (isselected)
        {
            GUI.Window(0, windowRect, DoTowerWindow, string.Empty);
        }

        if (skillwindow)
        {
            GUI.Window(0, windowRect, DoSkillWindow, string.Empty);
        }
    }

    void DoTowerWindow(int windowID)
    {
        GUILayout.BeginVertical();
        // Damage and reload time show the base value, with the accessor's adjusted value in
        // brackets.
        GUILayout.Label(tname + "\n\n" + "Attack Type: " + attack_type_str + "\n" + "Damage: " + damage + "(" + cta.Damage + ")" + "\n" + "Reload Time: " + AttackCD + "(" + cta.AttackCD + ")" + "\n" + "Range: " + range + "\n" + "AoE: " + AoE + "\n" + "Experience: " + exp + "/" + exp_max + "\n\n" + skilldesc);

        if (exp == exp_max)
        {
            // The button opens the skill window only while no skill is learned. The icon drawn
            // over it is skillicons[0], which DoSkillWindow replaces with the icon of the learned
            // skill.
            if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill"))
            {
                if (skill == 0)
                {
                    isselected = false;
                    skillwindow = true;
                }
            }
            GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[0]);
        }

        // Selling counts the sale in ca_GameCore and in KilledCreeps[15], and saves that count to
        // PlayerPrefs under TowersSold. It then refunds sellprice, returns the camera to its
        // angled view at height scaleInt, places towers[0] on this spot and destroys this tower.
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G"))
        {
            ca_GameCore.towersSold++;
            AchievementWindow.KilledCreeps[15]++;
            PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            ca_GameCore.gold += sellprice;
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
            Instantiate(towers[0], transform.position, transform.rotation);
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            isselected = false;
            skillwindow = false;
            Destroy(gameObject);
        }

        // Closing restores the same camera view as selling, but it keeps the tower and hides its
        // range circle.
        if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
        {
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            isselected = false;
            skillwindow = false;
            rc.renderer.enabled = false;
        }
        GUILayout.EndVertical();
    }

    void DoSkillWindow(int windowID)
    {
        // Each of the three icon buttons only stages skilltolearn and its description. Nothing is
        // learned until the Learn Skill button below is pressed.
        if (GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
        {
            skilltolearn = 1;
            skilldesc = "Furious Wind \nThis skill allows to throw back an enemy with 2% chance";
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[1]);

        if (GUI.Button(new Rect(Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
        {
            skilltolearn = 2;
            skilldesc = "Piercing Wind \nThis skill allows to ignores an enemy armor";
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[2]);

        if (GUI.Button(new Rect(Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), ""))
        {
            skilltolearn = 3;
            skilldesc = "Unrestrained Wind \nThis skill allows to inflict 2x damage with 25% chance";
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[3]);

        GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.3f), skilldesc);

        if (skilltolearn > 0)
        {
            if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill"))
            {
                // Learning copies the staged number into skill, which Attack passes to every
                // projectile, and makes the chosen icon the panel's skill icon.
                skill = skilltolearn;
                skillwindow = false;
                isselected = true;
                skillicons[0] = skillicons[skilltolearn];
            }
        }

        // Cancel returns to the tower panel and clears the staged choice.
        if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CANCEL"))
        {
            isselected = true;
            skillwindow = false;
            skilltolearn = 0;
        }
    }
}
