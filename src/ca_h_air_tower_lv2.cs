/*
 * Runs the second-level tower that the first-level menu creates. It targets, fires and opens its
 * menu on tap as the first level does, but its range is a float and it keeps a target until the
 * target is more than 0.3 beyond range. It has a single info window that previews the level-3
 * prefab's stats and offers upgrade, sell or close. Upgrading spawns ca_h_air_tower_lv3 in the
 * same place and destroys this object. Awake copies base damage and reload time into the sibling
 * ca_tower_accesor, and firing uses its values.
 */
using System;
using UnityEngine;

public class ca_h_air_tower_lv2 : MonoBehaviour
{
    private int guiFontSize;
    public GUISkin VGS64;
    public ca_h_air_p ca_h_air_p_go;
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
    public AudioClip[] ca_h_air_tower_sounds;
    public GameObject target;
    public GameObject[] towers;
    public GameObject Range_Circle;
    public ParticleEmitter[] fx;
    /// <summary>
    /// Public so that the tower creating this one can show the circle right after Instantiate;
    /// Awake assigns it and hides its renderer.
    /// </summary>
    public range_circle rc;
    /// <summary>
    /// Level-3 component read from towers[2]. Its stats fill the preview, and its prefab is cloned
    /// on upgrade.
    /// </summary>
    private ca_h_air_tower_lv3 ca_h_airt_lv3;
    private ca_tower_accesor cta;

    private void Awake()
    {
        this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height);
        this.rc = this.GetComponentInChildren<range_circle>();
        this.rc.renderer.enabled = false;
        this.cta = this.GetComponent<ca_tower_accesor>();
        this.cta.tower_AttackCD = this.AttackCD;
        this.cta.towerDamage = this.damage;
        this.Range_Circle.transform.localScale = new Vector3(this.range, 0f, this.range);
        this.ca_h_airt_lv3 = this.towers[2].gameObject.GetComponent<ca_h_air_tower_lv3>();
    }

    private void DoTowerWindow(int windowID)
    {
        GUILayout.BeginVertical();
        // This info window also shows the next level's damage, reload time and range after "-->".
        GUILayout.Label(this.tname + "\n\nAttack Type: " + this.attack_type_str + "\nDamage: " + this.damage + "(" + this.cta.Damage + ")-->" + this.ca_h_airt_lv3.damage + "\nReload Time: " + this.AttackCD + "(" + this.cta.AttackCD + ")-->" + this.ca_h_airt_lv3.AttackCD + "\nRange: " + this.range + "-->" + this.ca_h_airt_lv3.range + "\nAoE: " + this.AoE + "\n" + this.tdesc);
        if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + this.price + "G"))
        {
            // With gold below price the click does nothing. On success, slot 16 is incremented and
            // saved and gold is spent. The clone then opens selected with its range circle shown,
            // and this object is destroyed.
            if (ca_GameCore.gold >= this.price)
            {
                AchievementWindow.KilledCreeps[16]++;
                PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
                ca_GameCore.gold -= this.price;
                ca_h_air_tower_lv3 upgraded = (ca_h_air_tower_lv3)Instantiate(this.ca_h_airt_lv3, transform.position, transform.rotation);
                upgraded.isselected = true;
                upgraded.audio.PlayOneShot(this.ca_h_air_tower_sounds[1]);
                upgraded.rc.renderer.enabled = true;
                Instantiate(this.fx[0], this.AttackPoint, transform.rotation);
                Destroy(gameObject);
            }
        }
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + this.sellprice))
        {
            AchievementWindow.KilledCreeps[15]++;
            PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            ca_GameCore.towersSold++;
            // Spawns towers[0] in place and adds sellprice to gold, then restores the camera the
            // same way CLOSE does.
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

    /// <summary>
    /// Returns the nearest collider on layer 8 within range, compared by squared distance, or null
    /// when none overlap.
    /// </summary>
    private GameObject GetClosestTarget(Vector3 position)
    {
        Collider[] hitColliders = Physics.OverlapSphere(position, this.range, 256);
        if (hitColliders.Length == 0)
        {
            return null;
        }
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
        GUI.skin = this.VGS64;
        GUI.skin.label.fontSize = this.guiFontSize;
        GUI.skin.button.fontSize = this.guiFontSize;
        // This level has only one window, so isselected alone decides whether it is drawn.
        if (this.isselected)
        {
            GUI.Window(0, this.windowRect, this.DoTowerWindow, string.Empty);
        }
    }

    private void Start()
    {
        // Uses the same height bands as the first level: 20, 24 or 30, and 0 above 800.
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
        this.AttackPoint = new Vector3(transform.position.x, 1.7f, transform.position.z);
    }

    private void Attack()
    {
        audio.PlayOneShot(this.ca_h_air_tower_sounds[0]);
        ca_h_air_p projectile = (ca_h_air_p)Instantiate(this.ca_h_air_p_go, this.AttackPoint, transform.rotation);
        projectile.attacktype = this.attack_type;
        projectile.target = this.target;
        projectile.damage = this.cta.Damage;
        projectile.owner = gameObject;
    }

    private void FixedUpdate()
    {
        if ((this.target == null) || (this.target.tag == "Dead"))
        {
            this.target = this.GetClosestTarget(transform.position);
        }
        if (this.target != null)
        {
            // The exact-zero check works because the clamp below resets a negative timer to 0
            // while a target is held. The shot then comes one step after the countdown crosses
            // zero.
            if (this.AttackTimer == 0f)
            {
                this.Attack();
                this.AttackTimer = this.cta.AttackCD;
            }
            float distance = Vector3.Distance(this.target.transform.position, transform.position);
            // The 0.3 margin means a target sitting at the edge of the OverlapSphere, with its
            // centre just past range, is not dropped and searched for again on every step.
            if (distance > (this.range + 0.3f))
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
            this.AttackTimer -= Time.deltaTime;
        }
        // Selects the tower on the same terms as the first level: first touch released, no build
        // menu open, select_index 0, and the raycast's first hit must be towers[1].
        if ((Input.touchCount > 0) && ((Input.GetTouch(0).phase == TouchPhase.Ended) && (!ca_GameCore.buildmenu && (ca_GameCore.select_index == 0f))))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            if (Physics.Raycast(ray, out this.hit))
            {
                if (this.hit.collider.gameObject == this.towers[1])
                {
                    // Moves the camera 13 units above the tower looking straight down and locks
                    // camera movement until CLOSE or SELL.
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
