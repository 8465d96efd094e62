/*
 * Runs one earth tower that targets the nearest creep on layer 8 and damages it directly, with
 * armor applied, on a cooldown. It also shows a touch-opened window for upgrading or selling the
 * tower. Awake hands the base damage and cooldown to the ca_tower_accesor before Start calls its
 * Cast, and Attack then reads cta.Damage. FixedUpdate handles targeting, the looping attack sound,
 * particle emission and turning the turret. OnGUI and DoTowerWindow act on the shared ca_GameCore
 * flags, camera and gold, and both upgrading and selling replace this object with a prefab from
 * towers.
 */
using System;
using System.Linq;
using UnityEngine;

public class ca_h_earth_tower_lv2_b1 : MonoBehaviour
{
//SET Texture2D for Tower profile ICON
public Texture2D[] towericons;
//SET Custom GUI
public GUISkin VGS64;
/// <summary>
/// Set in Start from the screen height; above 800 pixels it stays 0, which Unity's GUI treats as
/// the skin's default font size.
/// </summary>
int guiFontSize;
//SET Tower Attack POINT on the Tower Scene TOP
public Vector3 AttackPoint;
//Tower names
public string tname;
//TOWERS params
public string targets_av,attack_type_str,tdesc,AoE;
/// <summary>
/// AttackTimer holds the seconds left before the next hit; Attack fires only when it is exactly 0,
/// which the clamp in FixedUpdate produces after it drops below zero.
/// </summary>
public float AttackTimer, AttackCD;
public int price, sellprice;
public float range;
public int attack_type, damage, cdamage;
//Tower UI
public bool isselected;
private Rect windowRect;
private RaycastHit hit;
//Tower sounds
public AudioClip[] ca_h_earth_tower_sounds;
//Defaults
public GameObject target;
/// <summary>
/// towers[0] is spawned in this spot when the tower is sold, towers[1] is the object a touch ray
/// must hit to select this tower, and towers[2] carries the next level's component.
/// </summary>
public GameObject[] towers;
public GameObject Range_Circle;
public ParticleEmitter[] fx;
public range_circle rc;

/// <summary>
/// Read for the next level's stats in the window and cloned on upgrade.
/// </summary>
private ca_h_earth_tower_lv3_b1 ca_h_et_lv3_b1;
private h_tower_place htp; 
private h_tower_place_2 htp2;
private ca_creep_params CP;
private ca_tower_accesor cta;


    void Awake()
    {
        // The tower window covers the left half of the screen at full height.
        windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
        rc = GetComponentInChildren<range_circle>();
        rc.renderer.enabled = false;
        cta = GetComponent<ca_tower_accesor>();
        // Awake runs before Start, so the accessor already has these base values when cta.Cast is
        // called there.
        cta.tower_AttackCD = AttackCD;
        cta.towerDamage = damage;
        // Scales the range circle by range on x and z and flattens it on y.
        Range_Circle.transform.localScale = new Vector3 (range, 0, range);        
        ca_h_et_lv3_b1 = towers[2].gameObject.GetComponent<ca_h_earth_tower_lv3_b1>();
        htp2 = GetComponentInChildren<h_tower_place_2>();
    }

    void Start()
    {
        if ( Screen.height <= 480 )
        {
            guiFontSize = 20;
        }
        if ( Screen.height <= 600 && Screen.height >= 481 )
        {
            guiFontSize = 24;
        }
        if ( Screen.height <= 800 && Screen.height >= 601 )
        {
            guiFontSize = 30;
        }
        cta.Cast();
        htp = GetComponentInChildren<h_tower_place>();

    }

    void FixedUpdate()
    {
        if ( target == null || target.tag == "Dead" )
        {
            // The timer is reset to 0.2 on every searching step, so a newly found target is first
            // hit about 0.2 seconds later rather than at once.
            AttackTimer = 0.2f;
            htp.particleSystem.enableEmission = false;
            target = GetClosestTarget( transform.position );
            // The looping sound starts only when nothing is playing, so it is not restarted on
            // every step.
            if(!audio.isPlaying && target != null)
            {
                audio.clip	=	ca_h_earth_tower_sounds[0];
                audio.loop	=	true;
                audio.Play();
            }
            if( target == null )
            {
                audio.Stop ();
            }
        }

        if ( target != null )
        {
            // Fetched again each step so Attack always reads the current target's armor.
            CP = target.GetComponent<ca_creep_params>();
            if (AttackTimer == 0)
            {
                Attack();
                AttackTimer = AttackCD;
            }
            htp.particleSystem.enableEmission = true;
            // Aims the child turret at the centre of the target's collider bounds.
            htp2.transform.LookAt(target.transform.collider.bounds.center);
            float dist = Vector3.Distance(target.transform.position, transform.position);
            // Targets are found within range but kept until they pass range plus 0.3, so a creep
            // sitting on the edge does not flip between found and lost each step.
            if ( dist > range + 0.3f)
            {
                target = null;
            }

            // The timer rarely lands on exactly 0: a remainder of 0.01 becomes -0.01, this clamp
            // sets it to 0 on the next step, and Attack fires the step after that.
            if ( AttackTimer < 0f )
            {
                //set the attack timer to zero ready for the next hit
                AttackTimer = 0f;
            }

            // In this tower the timer only counts down while a target is held.
            if ( AttackTimer > 0f )
            {
                // decrease the attack timer by the amount of time that as passed since this code was last called. normally around 60 times a second 
                AttackTimer -= Time.deltaTime;
            }
        }
        if ( Input.touchCount > 0 )
        {
            // Selection needs a held, still touch, no open build menu and select_index 0, so only
            // one tower window can open at a time.
            if ( Input.GetTouch( 0 ).phase == TouchPhase.Stationary && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0)
            {
                Ray	ray	=	Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == towers[1])
                {
                    // Moves the shared camera to height 13 directly above the tower, looking
                    // straight down.
                    ca_GameCore._camera.transform.position	=	new	Vector3(transform.position.x,13,transform.position.z);
                    ca_GameCore._camera.transform.rotation	=	Quaternion.Euler(90,0,0); 
                    ca_GameCore.buildmenu = true;
                    ca_GameCore.cameramove = false;
                    isselected=true;
                    rc.renderer.enabled=true;
                }
            }
        }
       }

    private GameObject GetClosestTarget( Vector3 position )
    {
        // The mask 1<<8 limits the sphere check to layer 8.
        Collider[] hitColliders = Physics.OverlapSphere( position, range, 1<<8 );
        
        // An empty overlap returns null, which FixedUpdate treats as having no target.
        if ( hitColliders.Length == 0 ) return null;
        
        float sqrDistanceToCenter = Mathf.Infinity;
        GameObject closestTarget = null;
        
        foreach ( Collider collider in hitColliders )
        {
            Transform t = collider.transform;
            // Squared distances rank the same as real distances and skip the square root; on a tie
            // the first collider found is kept.
            float sqrDistance = ( t.position - position ).sqrMagnitude;
            
            if ( sqrDistance < sqrDistanceToCenter )
            {
                sqrDistanceToCenter = sqrDistance;
                closestTarget = collider.gameObject;
            }
        }

        return closestTarget;
    }

    private void Attack()
    	{
        // Damage after armor is Damage minus Damage times armor_p, then scaled by armor type:
        // types 0 and 2 by 1, type 1 by 0.5, type 3 by 2 and type 4 by 1.5. For Damage 40 and
        // armor_p 0.25 this gives 30, 15, 60 or 45. Any other armor_type leaves cdamage at the
        // value from the last hit.
        if(CP.armor_type == 0)
        {
            cdamage = Mathf.RoundToInt(cta.Damage - cta.Damage * CP.armor_p);
        }
        if(CP.armor_type == 1)
        {
            cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p)*0.5f);
        }
        if(CP.armor_type == 2)
        {
            cdamage = Mathf.RoundToInt(cta.Damage - cta.Damage * CP.armor_p);
        }
        if(CP.armor_type == 3)
        {
            cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p)*2);
        }
        if(CP.armor_type == 4)
        {
            cdamage = Mathf.RoundToInt((cta.Damage - cta.Damage * CP.armor_p)*1.5f);
        }
        // The rounded value goes to the creep's AdjustCurrentHealth.
        CP.AdjustCurrentHealth(cdamage);
    	}

    // OnGUI is called when the GUI needs to be redrawn
    // This can be frame based or event based
    void OnGUI()
    {
        // The font sizes are written into the shared skin on every redraw.
        GUI.skin = VGS64;
        GUI.skin.label.fontSize = guiFontSize;
        GUI.skin.button.fontSize = guiFontSize;

        if( isselected )
        {
            // Every tower uses window id 0, but only the selected one draws it.
            GUI.Window( 0, windowRect, DoTowerWindow, string.Empty );
        }
    }

    void DoTowerWindow( int windowID )
    {
        GUILayout.BeginVertical();
        // Shows the base value, then the accessor's current damage in brackets, then the next
        // level's value after the arrow.
        GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")" + "--->" + ca_h_et_lv3_b1.damage + "\nReload Time: " + AttackCD + "(" + AttackCD + ")" + "--->" + ca_h_et_lv3_b1.AttackCD + "\nRange: " + range + "--->" + ca_h_et_lv3_b1.range + "\nAoE: " + AoE + "\n" + tdesc);
        if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "UPGRADE\n" + price + "G"))
        {
            // Without enough gold the button does nothing and the window stays open.
            if (ca_GameCore.gold >= price)
            {
                AchievementWindow.KilledCreeps[16]++;
                PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
                ca_GameCore.gold -= price;
                // The new tower starts selected with its range circle shown, so its window
                // replaces this one while the camera and buildmenu stay as they are.
                ca_h_earth_tower_lv3_b1 newT = (ca_h_earth_tower_lv3_b1) Instantiate(ca_h_et_lv3_b1, transform.position, transform.rotation);
                
                newT.isselected = true;
                newT.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
                newT.rc.renderer.enabled = true;
                Instantiate(fx[0], transform.position, transform.rotation);
                    
                // This object is destroyed last, after the replacement and the effect exist.
                Destroy(this.gameObject);
            }
        }
        if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "SELL\n" + sellprice))
        {
            ca_GameCore.towersSold ++;
            AchievementWindow.KilledCreeps[15]++;
            PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
            // Puts the towers[0] object back in this spot before the refund is added.
            Instantiate(towers[0], transform.position, transform.rotation);
            ca_GameCore.gold += sellprice;
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            // Returns the camera to the normal view: height scaleInt, 2 units back on z, tilted 63
            // degrees.
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
            isselected = false;
            Destroy(this.gameObject);
        }
        if (GUI.Button(new Rect(Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
        {
            // Closing only restores the flags, circle and camera; the tower keeps working.
            ca_GameCore.buildmenu = false;
            ca_GameCore.cameramove = true;
            isselected = false;
            rc.renderer.enabled = false;
            ca_GameCore._camera.transform.position = new Vector3(transform.position.x,ca_GameCore.scaleInt,transform.position.z - 2);
            ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
        }

        GUILayout.EndVertical();

    }
}
