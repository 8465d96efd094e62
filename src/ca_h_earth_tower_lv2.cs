/*
 * Runs a second-level earth tower with the same targeting, firing and tap-to-select behaviour as
 * level one. Its stats window upgrades straight to a single level-three prefab. Base stats go into
 * cta in Awake, and cta's values are read after Start calls cta.Cast().
 */
using UnityEngine;


public class ca_h_earth_tower_lv2 : MonoBehaviour {

int guiFontSize;

public GUISkin VGS64;
public ca_h_earth_p ca_h_earth_p_go;
public Vector3 AttackPoint;

public string tname;
public string targets_av;
public string attack_type_str;
public string tdesc;
public string AoE;
public float  AttackTimer;
public float  AttackCD;
public int    price;
public int    sellprice;
public float  range;
public int    attack_type;
public int    damage;
public bool   isselected;
Rect windowRect;

RaycastHit hit;

public AudioClip[] ca_h_earth_tower_sounds;
public GameObject target;
public GameObject[] towers;
public GameObject Range_Circle;
public ParticleEmitter[] fx;
public range_circle rc;

ca_h_earth_tower_lv3 ca_h_et_lv3;

ca_tower_accesor cta;

/// <summary>
/// towers[2] must hold the level-three prefab, whose stats are shown and which is cloned on
/// upgrade. rc is public so the lower tower that spawned this one can show its circle right after
/// Instantiate.
/// </summary>
void Awake() {
 windowRect = new Rect(0, 0, Screen.width / 2, Screen.height);
 rc =  GetComponentInChildren<range_circle>();
 rc.renderer.enabled = false;
 
 cta = GetComponent<ca_tower_accesor>();
 cta.tower_AttackCD = AttackCD;
 cta.towerDamage = damage;
 Range_Circle.transform.localScale = new Vector3(range, 0, range);

 ca_h_et_lv3  = towers[2].gameObject.GetComponent<ca_h_earth_tower_lv3>();
 
}

// Use this for initialization
void Start() {
 // Heights above 800 leave guiFontSize at 0, which means the font's own size.
 if(Screen.height <=480) { guiFontSize = 20;}
 if(Screen.height <= 600 && Screen.height >= 481) { guiFontSize = 24;}
 if(Screen.height <= 800 && Screen.height >= 601) { guiFontSize = 30;}
 cta.Cast();

 AttackPoint = new Vector3(transform.position.x, 1.7f, transform.position.z);
}
	
void FixedUpdate() {

 if(target == null || target.tag == "Dead") 
 {
  target = GetClosestTarget(transform.position);
 }

 if(target != null) 
 {
  // Fires only when the timer is exactly zero. An overshoot below zero is clamped after this
  // check, so the shot comes a step late.
  if(AttackTimer == 0) 
  {
   Attack();
   AttackTimer = cta.AttackCD;
  }
  float distance = Vector3.Distance(target.transform.position, transform.position);
  // The 0.3 margin keeps a target slightly past range. With range 5, it is dropped only beyond 5.3
  // from its centre.
  if(distance > range + 0.3f) 
  {
   target = null;
  }
  if(AttackTimer < 0) 
  {
   AttackTimer = 0;
  }
 }

 if (AttackTimer > 0) {
  AttackTimer -= Time.deltaTime;
 }

 if(Input.touchCount>0) 
 {
  if(Input.GetTouch(0).phase == TouchPhase.Ended) 
  {
   // Nothing is selected while buildmenu is set or select_index is non-zero.
   if(!ca_GameCore.buildmenu && ca_GameCore.select_index == 0) 
   {
	Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
    if(Physics.Raycast(ray,out hit)) 
	{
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
/// Returns the nearest collider within range on mask 256 by squared distance, or null. On a tie,
/// the earlier collider wins.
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

void Attack() {
 audio.PlayOneShot(ca_h_earth_tower_sounds[0]);
	
 ca_h_earth_p _myCopy = (ca_h_earth_p)Instantiate(ca_h_earth_p_go, AttackPoint, transform.rotation);
 _myCopy.attacktype = attack_type;
 _myCopy.target = target;
 _myCopy.damage = cta.Damage;
 _myCopy.owner = gameObject;
        

}
void OnGUI() {
  GUI.skin = VGS64;
  GUI.skin.label.fontSize = guiFontSize;
  GUI.skin.button.fontSize = guiFontSize;

  if(isselected) 
  {
   GUI.Window (0, windowRect, DoTowerWindow, "");
  }	 
}

void DoTowerWindow (int windowID) {
 
 GUILayout.BeginVertical();
 // Each stat shows the base value, then cta's value in parentheses, then the level-three value
 // after the arrow.
 GUILayout.Label( tname+"\n\nAttack Type: "+attack_type_str+"\nDamage: "+damage+"("+cta.Damage+")-->"+ca_h_et_lv3.damage+"\nReload Time: "+AttackCD+"("+cta.AttackCD+")-->"+ca_h_et_lv3.AttackCD+"\nRange: "+range+"-->"+ca_h_et_lv3.range+"\nAoE: "+AoE+"\n"+tdesc);
 
 // Upgrade tower
 if(GUI.Button (new Rect(Screen.width * 0.04f ,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f ), "UPGRADE\n"+price+"G")) 
 {
  // Without enough gold the tap does nothing. Otherwise the saved count rises and gold is spent.
  // The clone is opened with its circle shown (its Awake ran inside Instantiate), the sound plays
  // on the clone, and this tower is destroyed.
  if(ca_GameCore.gold >= price) 
  {
   AchievementWindow.KilledCreeps[16]++;
   PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
     
   ca_GameCore.gold -= price;

   ca_h_earth_tower_lv3 _myCopylv3 = (ca_h_earth_tower_lv3)Instantiate(ca_h_et_lv3, transform.position, transform.rotation);
   _myCopylv3.isselected = true;
   _myCopylv3.audio.PlayOneShot(ca_h_earth_tower_sounds[1]);
   _myCopylv3.rc.renderer.enabled = true;
   Instantiate(fx[0], AttackPoint, transform.rotation);

   Destroy(gameObject);
  } 
 } 

 // Refunds sellprice, restores towers[0] and the angled camera view, then destroys this tower.
 if(GUI.Button (new Rect(Screen.width * 0.18f,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f ), "SELL\n"+sellprice)) 
 {
  ca_GameCore.towersSold++;
  AchievementWindow.KilledCreeps[15]++;
  PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
  Instantiate(towers[0], transform.position, transform.rotation);
  
  ca_GameCore.gold +=sellprice;
  ca_GameCore.buildmenu = false;
  ca_GameCore.cameramove = true;
  ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z -2);
  ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
  Destroy(gameObject);
 }
 // Keeps the tower, hides its range circle and returns the camera to the angled view.
 if(GUI.Button (new Rect(Screen.width * 0.32f ,Screen.height * 0.73f,Screen.width * 0.12f, Screen.height * 0.2f ), "CLOSE")) 
 {
  ca_GameCore.buildmenu = false;
  ca_GameCore.cameramove = true;
  isselected = false;
  rc.renderer.enabled = false;
  ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z -2);
  ca_GameCore._camera.transform.rotation = Quaternion.Euler(63,0,0);
 } 

 GUILayout.EndVertical();
}
}
