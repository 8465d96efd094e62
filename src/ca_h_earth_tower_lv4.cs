using UnityEngine;

/// <summary>
/// A tower that finds the nearest collider in range, fires ca_h_earth_p projectiles at it on a
/// cooldown read from ca_tower_accesor, and draws an immediate-mode GUI for stats, skill learning
/// and selling once it is touched.
/// </summary>
public class ca_h_earth_tower_lv4 : MonoBehaviour {

    private int guiFontSize;

    /// <summary>
    /// Passed unchanged to each projectile spawned in Attack.
    /// </summary>
    public int armor_reduce;

    public AudioClip ca_h_earth_tower_shoot;

    public GUISkin VGS64;

    public GameObject target;

    /// <summary>
    /// towers[0] is instantiated in this tower's place when it is sold; a touch ray must hit
    /// towers[1] to select the tower.
    /// </summary>
    public GameObject[] towers;

    /// <summary>
    /// exp is clamped to exp_max every physics step, and reaching exactly exp_max unlocks the Learn
    /// Skill button and the level-up marker.
    /// </summary>
    public int exp;
    public int exp_max;

    /// <summary>
    /// Zero means no skill learned yet; DoSkillWindow sets 1 to 3, and the value is forwarded to
    /// each projectile.
    /// </summary>
    public int skill;

    /// <summary>
    /// Index 0 is the icon on the tower window's Learn Skill button and is overwritten by the
    /// learned skill's icon; indices 1 to 3 are the three choices.
    /// </summary>
    public Texture2D[] skillicons;

    public string skilldesc;
    /// <summary>
    /// Choice staged in the skill window; while it is 0 that window's Learn Skill button is hidden.
    /// </summary>
    public int skilltolearn;

    public ca_h_earth_p ca_h_earth_p_go;

    public Vector3 AttackPoint;

    public GameObject Range_Circle;

    public range_circle rc;
    public level_up lu;
    private ca_tower_accesor cta;

    public string tname;
    public string targets_av;
    public string attack_type_str;
    public string tdesc;
    public string AoE;
    /// <summary>
    /// Counts down in seconds; an attack fires only on a step where it reads exactly 0.
    /// </summary>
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

	void Awake()
	{
		// The window covers the left half of the screen at full height, for example 400x480 on an
		// 800x480 screen.
		windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
		
        rc = this.GetComponentInChildren<range_circle>();
        // The range circle and level-up marker stay hidden until the tower is selected or has
        // experience to spend.
        rc.renderer.enabled = false;

        cta = GetComponent<ca_tower_accesor>();
        // Base cooldown and damage are handed to the accessor, and the effective values are read
        // back as cta.AttackCD and cta.Damage; the tower window shows those in parentheses beside
        // the base ones.
        cta.tower_AttackCD = AttackCD;
        cta.towerDamage = damage;

        lu = this.GetComponentInChildren<level_up>();
        lu.renderer.enabled = false;

        // Scales the range indicator by range on x and z and flattens y to zero.
        Range_Circle.transform.localScale = new Vector3(range, 0, range);
	}

	//Start is called before the first frame update
	void Start () {

        // Font size depends on the screen height band: up to 480 gives 20, 481 to 600 gives 24,
        // and 601 to 800 gives 30; taller screens keep whatever guiFontSize already holds.
        if(Screen.height <= 480)
        {
            guiFontSize = 20;
        }

        if(Screen.height <= 600 && Screen.height >= 481)
        {
            guiFontSize = 24;
        }

        if(Screen.height <= 800 && Screen.height >= 601)
        {
            guiFontSize = 30;
        }

        // Runs after Awake has filled in the accessor's tower fields.
        cta.Cast();

        // The projectile spawn point is computed once at a fixed height of 1.7, so it does not
        // follow the tower if the tower moves later.
        AttackPoint = new Vector3(this.transform.position.x, 1.7f, this.transform.position.z);
	}
	
	void FixedUpdate () {

	    // A target tagged Dead is replaced in the same step by a fresh search.
	    if(target == null || target.tag == "Dead")
        {
            target = GetClosestTarget(this.transform.position);
        }

        if(target != null)
        {
            // Firing resets the timer to the accessor's current cooldown. The decrement below can
            // step past zero, and the clamp puts it back to 0 so firing can resume. For example, a
            // 1.0 cooldown with 0.02 steps reaches about 0 after 50 steps.
            if(AttackTimer == 0)
            {
                Attack();
                AttackTimer = cta.AttackCD;
            }
            float distanceToTarget = Vector3.Distance(target.transform.position, transform.position);
            // An out-of-range target is dropped only after this step's shot, and a new one is
            // searched for on the next step.
            if(distanceToTarget > range)
            {
                target = null;
            }
            if(AttackTimer < 0)
            {
                AttackTimer = 0;
            }
        }

        if(AttackTimer > 0)
        {
            AttackTimer -= Time.deltaTime;
        }

        if(exp > exp_max)
        {
            exp = exp_max;
        }

        // Selection reacts only to the end of the first touch, and only when no build menu is open
        // and select_index is 0.
        if(Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if(!ca_GameCore.buildmenu && ca_GameCore.select_index == 0)
                {
                    Ray myRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    if(Physics.Raycast(myRay, out hit))
                    {
                        if(hit.collider.gameObject == towers[1])
                        {
                            // The camera snaps straight down above the tower at height 13. The
                            // buildmenu and cameramove flags block other selections and camera
                            // panning until CLOSE or SELL clears them.
                            ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, 13, this.transform.position.z);
                            ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
                            ca_GameCore.buildmenu = true;
                            ca_GameCore.cameramove = false;
                            isselected = true;
                            rc.renderer.enabled = true;
                        }
                    }
                }
            }
        }
        
        // The level-up marker shows only while experience is full and no skill has been chosen.
        if(exp == exp_max && skill != 0)
        {
            lu.renderer.enabled = false;
        }

        if(exp == exp_max && skill == 0)
        {
            lu.renderer.enabled = true;
        }
	}

    private GameObject GetClosestTarget(Vector3 position)
    {
        // Searches a sphere of radius range filtered by the layer mask 256. Squared distances keep
        // the same ordering without taking a square root.
        Collider[] hitcolliders = Physics.OverlapSphere(position, range, 256);
        if(hitcolliders.Length <= 0)
        {
            return null;
        }
        float closest = Mathf.Infinity;
        GameObject result = null;
        foreach(var col in hitcolliders)
        {
            Transform t = col.transform;
            float dist = (t.position - position).sqrMagnitude;
            if(dist < closest)
            {
                closest = dist;
                result = col.gameObject;
            }
        }
        return result;
    }

    void Attack()
    {
        // Needs an AudioSource on the same object.
        audio.PlayOneShot(ca_h_earth_tower_shoot);

        // The projectile takes its damage from the accessor rather than the base damage field, so
        // modifiers applied there take effect.
        ca_h_earth_p petrifaction = (ca_h_earth_p)Instantiate(ca_h_earth_p_go, AttackPoint, transform.rotation);
        petrifaction.armor_reduce = armor_reduce;
        petrifaction.attacktype = attack_type;
        petrifaction.target = target;
        petrifaction.skill = skill;
        petrifaction.damage = cta.Damage;
        petrifaction.owner = this.gameObject;
    }

    void OnGUI()
    {
        // Font sizes are set on the shared skin on every call, so each window drawn uses the
        // screen-based size.
        GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;

        if (isselected)
        {
            // The buttons swap isselected and skillwindow, so normally only one of the two windows
            // is open.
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
        GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str +
        "\nDamage: " + damage + "(" + cta.Damage + ")" + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")" +
        "\nRange: " + range + "\nAoE: " + AoE + "\nExperience: " + exp + "/" + exp_max + "\n\n" + skilldesc);

        // The button appears once experience is full, but clicking it after a skill is learned
        // does nothing because skill is nonzero; the icon texture is drawn over the button.
        if (exp == exp_max)
        {

            if(GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill"))
            {
                if(skill == 0)
                {
                    isselected = false;
                    skillwindow = true;
                }
            }
            GUI.DrawTexture(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[0]);
        }

        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice + "G"))
        {
            // Selling increments the session counter and the persisted TowersSold value held in
            // KilledCreeps[15]. It then adds the gold, restores the angled camera, spawns
            // towers[0] at the same spot and destroys this tower.
            ca_GameCore.towersSold++;
            AchievementWindow.KilledCreeps[15]++;
            PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            ca_GameCore.gold += sellprice;
            ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, ca_GameCore.scaleInt, this.transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
            Instantiate(towers[0], this.transform.position, this.transform.rotation);
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            isselected = false;
            skillwindow = false;
            Destroy(this.gameObject);
        }

        // CLOSE restores the same angled camera as SELL but keeps the tower and hides its range
        // circle.
        if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
        {
            ca_GameCore._camera.transform.position = new Vector3(this.transform.position.x, ca_GameCore.scaleInt, this.transform.position.z - 2);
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

        // Each of the three icon buttons only stages a choice and its description; nothing is
        // learned until Learn Skill is pressed.
        if (GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
            skilltolearn = 1;
            skilldesc = "Petrifaction \nThis skill allows to turn to stone with 10% chance";
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[1]);

        if (GUI.Button(new Rect(Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
            skilltolearn = 2;
            skilldesc = "Rock of Illusion \nThis skill allows to ignore an enemy armor";
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[2]);

        if (GUI.Button(new Rect(Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
        {
            skilltolearn = 3;
            skilldesc = "Jagged Rock \nThis skill allows to inflict 2x damage with 25% chance";
        }
        GUI.DrawTexture(new Rect(Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f), skillicons[3]);

        GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.3f), skilldesc);

        if (skilltolearn > 0)
        {
            if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "Learn\nSkill"))
            {
                // Learning copies the chosen icon into slot 0, so from then on the tower window's
                // button shows it.
                skill = skilltolearn;
                skillwindow = false;
                isselected = true;
                skillicons[0] = skillicons[skilltolearn];
            }
        }

        // Cancel returns to the tower window and clears the staged choice, but skilldesc keeps the
        // last description.
        if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CANCEL"))
        {
            isselected = true;
            skillwindow = false;
            skilltolearn = 0;
        }
    }
}
