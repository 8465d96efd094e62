/*
 * Runs a first-level earth tower. Each physics step it picks the nearest enemy in range and fires
 * a projectile at it on a cooldown, and tapping the tower opens a menu that locks the camera. Base
 * stats go into the sibling ca_tower_accesor in Awake, and the damage and reload used afterwards
 * are read back from it once Start has called cta.Cast(). The menu switches between a stats window
 * (sell, close, upgrade) and an upgrade window offering three level-two prefabs. Selling or
 * upgrading spawns a replacement object and destroys this one.
 */
using UnityEngine;

public class ca_h_earth_tower_lv1 : MonoBehaviour {
int guiFontSize;

public GUISkin VGS64;
public ca_h_earth_p ca_h_earth_p_go;
public Texture2D[] towericons;
public Vector3 AttackPoint;


public string tname;
public string targets_av;
public string attack_type_str;
public string tdesc;
public string AoE;
public float  AttackTimer;
public float  AttackCD;
public int    updesc;
public int    price_lv1;
public int    price;
public int    sellprice;
public int    range;
public int    attack_type;
public int    damage;
public bool   isselected;
public bool   do_up_window;
Rect windowRect;

RaycastHit hit;

public AudioClip[] ca_h_earth_tower_sounds;
public GameObject target;
public GameObject[] towers;
public GameObject Range_Circle;
public ParticleEmitter[] fx;
range_circle rc;

ca_h_earth_tower_lv2 ca_h_et_lv2;
ca_h_earth_tower_lv2_b1 ca_h_et_lv2_b1;
ca_h_earth_tower_lv2_b2 ca_h_et_lv2_b2;

ca_tower_accesor cta;

/// <summary>
/// towers[2], towers[3] and towers[4] must hold the three upgrade prefabs, because DoUpWindow reads
/// their stats and clones them.
/// </summary>
void Awake() {
 windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
 rc =  GetComponentInChildren<range_circle>();
 rc.renderer.enabled = false;
 
 cta = GetComponent<ca_tower_accesor>();
 cta.tower_AttackCD = AttackCD;
 cta.towerDamage = damage;
 // The circle is scaled by range on X and Z so its size follows the range, and it stays hidden
 // until the tower is selected.
 Range_Circle.transform.localScale = new Vector3(range, 0, range);

 ca_h_et_lv2  = towers[2].gameObject.GetComponent<ca_h_earth_tower_lv2>();
 ca_h_et_lv2_b1  = towers[3].gameObject.GetComponent<ca_h_earth_tower_lv2_b1>();
 ca_h_et_lv2_b2  = towers[4].gameObject.GetComponent<ca_h_earth_tower_lv2_b2>();
    
    
}

// Use this for initialization
void Start() {
 // Heights above 800 match no branch and leave guiFontSize at 0, which GUIStyle treats as the
 // font's own size.
 if(Screen.height <=480) { guiFontSize = 20;}
 if(Screen.height <= 600 && Screen.height >= 481) { guiFontSize = 24;}
 if(Screen.height <= 800 && Screen.height >= 601) { guiFontSize = 30;}
 // Runs after Awake has given cta the base AttackCD and damage.
 cta.Cast();

 // Projectiles and upgrade effects start here, at a fixed height of 1.7 over the tower.
 AttackPoint = new Vector3(transform.position.x, 1.7f, transform.position.z);
}
	
void FixedUpdate() {

 // A new target is looked up only when the old one is gone or tagged "Dead".
 if(target == null || target.tag == "Dead") 
 {
  target = GetClosestTarget(transform.position);
 }

 if(target != null) 
 {
  // The timer must be exactly zero to fire. Repeated subtraction rarely lands on 0, and the clamp
  // below runs after this check, so a shot usually comes a step or two after the cooldown ends.
  if(AttackTimer == 0) 
  {
   Attack();
   AttackTimer = cta.AttackCD;
  }
  // The distance is measured to the target's centre, but OverlapSphere accepts any collider
  // touching the sphere. A just-found target whose centre lies past range can therefore be dropped
  // on the same step, possibly right after being fired at.
  float distance = Vector3.Distance(target.transform.position, transform.position);
  if(distance > range) 
  {
   target = null;
  }
  if(AttackTimer < 0) 
  {
   AttackTimer = 0;
  }
 }

 // Inside FixedUpdate, Time.deltaTime is the fixed step, so the cooldown runs in physics time even
 // while there is no target.
 if (AttackTimer > 0) {
  AttackTimer -= Time.deltaTime;
 }

 if(Input.touchCount>0) 
 {
  if(Input.GetTouch(0).phase == TouchPhase.Ended) 
  {
   // Selecting a tower sets buildmenu, which blocks this branch, so a second tower cannot open its
   // window over the first.
   if(!ca_GameCore.buildmenu && ca_GameCore.select_index == 0) 
   {
	Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
    if(Physics.Raycast(ray,out hit)) 
	{
     // Only the tower whose towers[1] is the hit object reacts, and the camera moves 13 units
     // above it, looking straight down.
     if(hit.collider.gameObject == towers[1])
	 {
	  ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
	  ca_GameCore._camera.transform.rotation = Quaternion.Euler(90,0,0);
	 
	  ca_GameCore.buildmenu = true;
	  ca_GameCore.cameramove = false;
	  isselected = true;
	  rc.renderer.enabled = true;
	 }
    }
   }
  }
 }
	
}

/// <summary>
/// Returns the nearest collider within range on mask 256, or null. Squared distances keep the order
/// without a square root: colliders 3 and 4 units away compare as 9 and 16. On a tie, the earlier
/// collider is kept.
/// </summary>
GameObject GetClosestTarget(Vector3 position) {
 Collider[] hitColliders = Physics.OverlapSphere(position,  range, 256);
 if(hitColliders.Length == 0) return null;

 var close = float.PositiveInfinity; 
 GameObject go = null;

 foreach (Collider collider in hitColliders)
 {
  Transform tr = collider.transform;
  var heading = tr.position - position;
  var distance = heading.sqrMagnitude;
  if (distance < close )
  { 
   close = distance; 
   go = collider.gameObject;
  }
 }
 return go;
}

/// <summary>
/// The shot's damage comes from cta.Damage, not from the damage field.
/// </summary>
void Attack() {
 audio.PlayOneShot(ca_h_earth_tower_sounds[0]);
	
 ca_h_earth_p _myCopy = (ca_h_earth_p)Instantiate(ca_h_earth_p_go, AttackPoint, transform.rotation);
 _myCopy.attacktype = attack_type;
 _myCopy.target = target;
 _myCopy.damage = cta.Damage;
 _myCopy.owner = gameObject;
        

}
/// <summary>
/// Both windows use id 0, and the UPGRADE and CANCEL buttons switch between the two flags.
/// </summary>
void OnGUI() {
  GUI.skin = VGS64;
  GUI.skin.label.fontSize = guiFontSize;
  GUI.skin.button.fontSize = guiFontSize;

  if(isselected) 
  {
   GUI.Window (0, windowRect, DoTowerWindow, "");
  }	 

  if (do_up_window) 
  {
   GUI.Window (0, windowRect, DoUpWindow, "");
  }
}

void DoTowerWindow (int windowID) {
 
 GUILayout.BeginVertical();
 // Each stat shows the base value with cta's current value in parentheses.
 GUILayout.Label( tname+"\n\nAttack Type: "+attack_type_str+"\nDamage: "+damage+"("+cta.Damage+")"+"\nReload Time: "+AttackCD+"("+cta.AttackCD+")"+"\nRange: "+range+"\nAoE: "+AoE+"\n"+tdesc);
 
 if(GUI.Button (new Rect(Screen.width * 0.04f ,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f ), "UPGRADE")) 
 {
  isselected = false;
  do_up_window = true;
 } 

 if(GUI.Button (new Rect(Screen.width * 0.18f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f ), "SELL\n"+sellprice)) 
 {
  // Selling updates the session count and the saved "TowersSold" count, puts towers[0] back at
  // this spot and refunds sellprice. It then returns the camera to the angled view (scaleInt high,
  // 2 units back, 63 degrees) before the tower is destroyed.
  ca_GameCore.towersSold++;
  AchievementWindow.KilledCreeps[15]++;
  PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
  Instantiate(towers[0], transform.position, transform.rotation);
  ca_GameCore.gold +=sellprice;
  ca_GameCore.buildmenu = false;
  ca_GameCore.cameramove = true;
  ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z -2);
  ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
  isselected = false;
  Destroy(gameObject);
 }

 if(GUI.Button (new Rect(Screen.width * 0.32f ,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f ), "CLOSE")) 
 {
  // Restores the same camera view as selling, but keeps the tower and hides its circle.
  ca_GameCore.buildmenu = false;
  ca_GameCore.cameramove = true;
  isselected = false;
  rc.renderer.enabled = false;
  ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z -2);
  ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
 } 

 GUILayout.EndVertical();
}

void DoUpWindow (int windowID) {
 
 // Each empty button catches the tap and its icon is drawn over it afterwards. The icon order
 // differs from updesc: the first icon picks 2 (lv2_b1), the second 1 (lv2) and the third 3
 // (lv2_b2).
 if(GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), "")) 
 {
  updesc = 2;
 }
 GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), towericons[1] as Texture);

 if(GUI.Button (new Rect(Screen.width * 0.19f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), "")) 
 {
  
  updesc = 1;
 }
 GUI.DrawTexture(new Rect(Screen.width * 0.19f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), towericons[2] as Texture);

 if(GUI.Button (new Rect(Screen.width * 0.33f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), "")) 
 {
  updesc = 3;
 }
 GUI.DrawTexture(new Rect(Screen.width * 0.33f, Screen.height * 0.04f, Screen.width * 0.12f, Screen.height * 0.2f), towericons[3] as Texture);

 if(updesc == 1) 
 {
  GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width * 0.4f,  Screen.height * 0.5f), ca_h_et_lv2.tname+"\n\nAttack Type: "+attack_type_str+"\nDamage: "+damage+"("+cta.Damage+")"+"-->"+ca_h_et_lv2.damage+"\nReload Time: "+AttackCD+"("+cta.AttackCD+")"+"-->"+ca_h_et_lv2.AttackCD+"\nRange: "+range+"-->"+ca_h_et_lv2.range+"\nAoE: "+AoE);
 }
 if(updesc == 2) 
 {
  GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width * 0.4f,  Screen.height * 0.5f), ca_h_et_lv2_b1.tname+"\n\nAttack Type: "+attack_type_str+"\nDamage: "+damage+"("+cta.Damage+")"+"-->"+ca_h_et_lv2_b1.damage+"\nReload Time: "+AttackCD+"("+cta.AttackCD+")"+"-->"+ca_h_et_lv2_b1.AttackCD+"\nRange: "+range+"-->"+ca_h_et_lv2_b1.range+"\nAoE: "+AoE);
 }
 // Only the lv2_b2 text also compares AoE.
 if(updesc == 3) 
 {
  GUI.Label(new Rect(Screen.width * 0.04f, Screen.height * 0.25f, Screen.width * 0.4f,  Screen.height * 0.5f), ca_h_et_lv2_b2.tname+"\n\nAttack Type: "+attack_type_str+"\nDamage: "+damage+"("+cta.Damage+")"+"-->"+ca_h_et_lv2_b2.damage+"\nReload Time: "+AttackCD+"("+cta.AttackCD+")"+"-->"+ca_h_et_lv2_b2.AttackCD+"\nRange: "+range+"-->"+ca_h_et_lv2_b2.range+"\nAoE: "+AoE+"-->"+ca_h_et_lv2_b2.AoE);
 }

 // Upgrade tower
 // lv2
 if(updesc>0) {
  
  // All three choices charge this tower's own price, and without enough gold the tap does nothing.
  if(updesc == 1) 
  {
   if(GUI.Button (new Rect(Screen.width * 0.04f ,Screen.height * 0.76f,Screen.width * 0.12f, Screen.height * 0.2f ), "Upgrade\n"+price+"G")) 
   {
    if(ca_GameCore.gold >= price) 
	{
      AchievementWindow.KilledCreeps[16]++;
      PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
     
	 ca_GameCore.gold -= price;

     // Instantiate has already run the copy's Awake, so its rc is assigned and hidden; enabling it
     // shows the circle. The copy is marked selected, so its window opens at once while buildmenu
     // stays set. The sound plays on the copy because this object is destroyed right after.
     ca_h_earth_tower_lv2 _myCopylv2 = (ca_h_earth_tower_lv2)Instantiate(ca_h_et_lv2, transform.position, transform.rotation);
     _myCopylv2.isselected = true;
     _myCopylv2.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
     _myCopylv2.rc.renderer.enabled = true;
     Instantiate(fx[0], AttackPoint, transform.rotation);

     Destroy(gameObject);
    }
   }
  }
  if(updesc == 2) 
  {
    if(GUI.Button (new Rect(Screen.width * 0.04f ,Screen.height * 0.76f,Screen.width * 0.12f, Screen.height * 0.2f ), "Upgrade\n"+price+"G")) 
    {
     if(ca_GameCore.gold >= price) 
     {
      AchievementWindow.KilledCreeps[16]++;
      PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
	 
	  ca_GameCore.gold -= price;

      // Same steps as the lv2 branch, with the lv2_b1 prefab.
      ca_h_earth_tower_lv2_b1 _myCopylv2_b1 = (ca_h_earth_tower_lv2_b1)Instantiate(ca_h_et_lv2_b1, transform.position, transform.rotation);
      _myCopylv2_b1.isselected = true;
      _myCopylv2_b1.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
      _myCopylv2_b1.rc.renderer.enabled = true;
      Instantiate(fx[0], AttackPoint, transform.rotation);

      Destroy(gameObject);
	 }
    }
  }
 
  if(updesc == 3) 
  {
   if(GUI.Button (new Rect(Screen.width * 0.04f ,Screen.height * 0.76f,Screen.width * 0.12f, Screen.height * 0.2f ), "Upgrade\n"+price+"G")) 
   {
    if(ca_GameCore.gold >= price) 
	{
     AchievementWindow.KilledCreeps[16]++;
     PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
     
	 ca_GameCore.gold -= price;

     // Same steps with the lv2_b2 prefab.
     ca_h_earth_tower_lv2_b2 _myCopylv2_b2 = (ca_h_earth_tower_lv2_b2)Instantiate(ca_h_et_lv2_b2, transform.position, transform.rotation);
     _myCopylv2_b2.isselected = true;
     _myCopylv2_b2.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
     _myCopylv2_b2.rc.renderer.enabled = true;
     Instantiate(fx[0], AttackPoint, transform.rotation);

     Destroy(gameObject);
	}
   }
  }

 } 
 // Clears the choice, so reopening shows no stats, and returns to the stats window.
 if(GUI.Button (new Rect(Screen.width * 0.32f ,Screen.height * 0.76f,Screen.width * 0.12f, Screen.height * 0.2f ), "CANCEL")) 
 {
  updesc = 0;
  isselected = true;
  do_up_window = false;
 }
}
}
