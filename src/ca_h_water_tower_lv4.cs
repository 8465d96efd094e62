using UnityEngine;
 
public class ca_h_water_tower_lv4 : MonoBehaviour
{
  // GUI Resize Value
  private int guiFontSize;
  // Tower Stats
  public int armor_reduce;
 
  public GUISkin VGS64;
 
  public int exp;
  public int exp_max;
  public Texture2D[] skillicons;
  
  public ca_h_water_p ca_h_water_p_go;
 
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
  public int attack_type; // Single/AoE
  public int damage;
  public bool isselected;
  private bool skillwindow;
 
 
  public AudioClip ca_h_water_tower_shoot;
  private Rect windowRect;
  private RaycastHit hit;
 
  public GameObject target;
  public GameObject[] towers;
 
  public int skill;// skills: 1-Glacial Water 2-Sway of water 3-Might of water
  public int skilltolearn;
  public string skilldesc; 
 
  public GameObject Range_Circle;
  public range_circle rc;
 
  public level_up lu;
 
  private ca_tower_accesor cta;
 
  void Awake()
  {
   windowRect = new Rect (0, 0, Screen.width / 2, Screen.height);
   rc = GetComponentInChildren<range_circle>();
   rc.renderer.enabled = false;
   
   cta = GetComponent<ca_tower_accesor>();
   // Base cooldown and damage are handed to the accessor before Start runs Cast, so buffs apply to
   // these values.
   cta.tower_AttackCD = AttackCD;
   cta.towerDamage = damage;
   
   lu = GetComponentInChildren<level_up>();
   lu.renderer.enabled = false;
   
   Range_Circle.transform.localScale = new Vector3 (range, 0, range);
  }
 
  void Start()
  {
   // GUI Auto Resize
   if (Screen.height <= 480)
   { guiFontSize = 20;}
   if (Screen.height <= 600 && Screen.height >=481)
   { guiFontSize = 24;}
   if (Screen.height <= 800 && Screen.height >=601)
   { guiFontSize = 30;}
   
   cta.Cast();
   
   // Shots spawn at a fixed height of 2.4 above the tower's ground position.
   AttackPoint = new Vector3 (transform.position.x, 2.4f, transform.position.z);
  }
 
  void FixedUpdate()
  {
   // Find Target if Current Target is Destroyed
   if (target == null || target.tag == "Dead")
   {
    target = GetClosestTarget(transform.position);
   }
   
   
   // if there is a valid target
   if (target != null)
   {
    // Attack if Attack Timer is Zero
    if (AttackTimer == 0)
    {
     Attack();
     // The cooldown comes from the accessor, not from AttackCD, so buffs cast through cta change
     // the fire rate; AttackCD is only the base value handed over in Awake.
     AttackTimer = cta.AttackCD;
    }
    
    // Nullify Target if Target is Out of Range
    float distance = Vector3.Distance (target.transform.position,transform.position);
    // Range is compared against centre-to-centre distance here, while the search uses an overlap
    // sphere that also catches colliders whose edge reaches the radius, so an enemy can be picked
    // and dropped again in the same step.
    if (distance > range)
    {
     target = null;
    }
   
    // Adjust Attack Timer
    if (AttackTimer < 0)
    {
     AttackTimer = 0;
    }
   }
   
   
   // Decrement Attack Timer
   if (AttackTimer > 0)
   {
    AttackTimer -= Time.deltaTime;
   }
   
   // Experience
   if (exp > exp_max)
   {
    // Capping keeps exp equal to exp_max once full, since the level-up icon and the learn button
    // test for equality, not for greater-or-equal.
    exp = exp_max;
   }
  
  
   // IF Not Selected & No GUI Window is Opened
   // Detect Touch on Tower
   if (Input.touchCount > 0)  
   {  
    // A tap is taken only when no build menu or other selection is open, so only one tower window
    // opens at a time.
    if (Input.GetTouch (0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0)  
    {   
     Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
      
       
      // The tap only selects the tower when the ray hits the object held in towers[1], so that
      // slot must reference this tower's own collider object; towers[0] is what replaces it on
      // sale.
      if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == towers[1]) 
      {            
       // Disable Camera
       ca_GameCore._camera.transform.position = new Vector3(transform.position.x , 12, transform.position.z);
       ca_GameCore._camera.transform.rotation = Quaternion.Euler(90, 0, 0);
       
       // Flag Booleans
       ca_GameCore.buildmenu = true;
       ca_GameCore.cameramove = false;
       isselected = true;
       
       // Enable Range Circle
       rc.renderer.enabled = true;
      }
    } 
   }  
   
   // if Exp is Full and Leveled up
   if (exp == exp_max && skill != 0)
   {
    lu.renderer.enabled = false;
   }
   // if exp is full but skill wasnt learned
   else if (exp == exp_max && skill == 0)
   {
    lu.renderer.enabled = true;
   }
  }
 
  // function for locating closest target
  // this function will traverse the entire 
  // monster layer and located closest within range
   GameObject GetClosestTarget (Vector3 position)
  {
   // Only layer 8 is searched, so enemies must sit on that layer to be targeted.
   Collider[] hitColliders = Physics.OverlapSphere (position, range, 1 << 8);
   // detect colliders within range
   if (hitColliders.Length == 0)
   return null;
   // closest collider will be returned
   float distance = Mathf.Infinity;
   GameObject target = null;
   
   // for each creep in the colliders array
   // calculate the square distance to see
   // distance from the tower and the monster
   foreach (Collider c in hitColliders) 
   {
    Transform t = c.transform;
    // Squared distance keeps the ordering without a square root; for example, offsets of 3 and 4
    // give 9 and 16, so the first stays the closer.
    var diff = (t.position - position).sqrMagnitude;
    
    // if the distance of the monster is
    // less than the distance, target will be the monster
    if (diff < distance) 
    {
     distance = diff;
     target = c.gameObject;
    }
   }
   // return target
   return target;
  }
 
  void Attack()
  {
   audio.PlayOneShot(ca_h_water_tower_shoot);
   ca_h_water_p go_missile = (ca_h_water_p)Instantiate (ca_h_water_p_go, AttackPoint, transform.rotation);
   
   go_missile.armor_reduce = armor_reduce;
   
   go_missile.attacktype = attack_type;
   go_missile.target = target;
   go_missile.skill = skill;
   go_missile.damage = cta.Damage;
   go_missile.owner = gameObject;
  }
 
 
  void OnGUI()
  {
   GUI.skin = VGS64;
   
   GUI.skin.label.fontSize = guiFontSize ;
   GUI.skin.button.fontSize = guiFontSize;
   
   if (isselected == true)
   {
    // Both windows use id 0; the flags are switched together so that only one is shown at once.
    GUI.Window(0, windowRect, DoTowerWindow, "" );
   }
   if (skillwindow == true)
   {
    GUI.Window(0, windowRect, DoSkillWindow, "" );
   }
  }
 
  void DoTowerWindow(int windowID)
  {
   GUILayout.BeginVertical();
   // Tower Description
   GUILayout.Label(tname + "\n\nAttack Type: " + attack_type_str
     + "\nDamage: " + damage + "("+ cta.Damage + ")" 
     + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")" 
     + "\nRange: " + range 
     + "\nAoE: " + AoE
     + "\nExperience: " + exp + "/" + exp_max
     + "\n\n" + skilldesc );
   
   
   // If Exp is Full, Display Lvl Up Button
   if (exp == exp_max)
   {
    // The click is accepted only while skill is 0, so a second skill cannot be learned; the button
    // still draws after learning.
    if (GUI.Button(new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f ), "Learn\nSkill") && skill == 0)
    {
     isselected = false;
     skillwindow = true;
    }
    // Slot 0 shows the learned skill icon once a skill is chosen, since learning copies the chosen
    // icon into it.
    GUI.DrawTexture(new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f ), skillicons[0]);
   }
   
   
   // SELL BUTTON
   if (GUI.Button(new Rect (Screen.width * 0.18f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f ), "SELL\n" + sellprice + "G"))
   {
    ca_GameCore.towersSold++;
    // Slot 15 of the achievement array counts towers sold, and it is saved to player prefs on
    // every sale.
    AchievementWindow.KilledCreeps[15]++;
    PlayerPrefs.SetInt("TowersSold",AchievementWindow.KilledCreeps[15]);
    ca_GameCore.gold += sellprice;
    
    // Enable Camera
    ca_GameCore._camera.transform.position = new Vector3(transform.position.x , 8, transform.position.z - 2 );
    ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
    // The base in towers[0] is spawned before this tower is destroyed, so the slot can be built on
    // again.
    Instantiate (towers[0], transform.position, transform.rotation);
    
    ca_GameCore.buildmenu = false;
    ca_GameCore.cameramove = true;
    isselected = false;
    skillwindow = false;
    Destroy(gameObject);
   }
    
   // CLOSE BUTTON
   if (GUI.Button(new Rect (Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f ), "CLOSE"))
   {
    // Enable Camera
    ca_GameCore._camera.transform.position = new Vector3(transform.position.x , 8, transform.position.z - 2 );
    ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
    
    ca_GameCore.buildmenu = false;
    ca_GameCore.cameramove = true;
    isselected = false;
    skillwindow = false;
    
    // Disable Range Circle
    rc.renderer.enabled = false;
   }
   
   GUILayout.EndVertical();
  }
  
  void DoSkillWindow(int windowID)
  {
   // Button To Choose Option 1
   if (GUI.Button(new Rect (Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f ), skillicons[1]))
   {
    skilltolearn = 1;
    skilldesc = "Glacial Water \nThis skill allows to spin and glide an enemy with 10% chance for 2 seconds";
   }
   GUI.DrawTexture(new Rect (Screen.width * 0.05f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f ), skillicons[1]);
  
   
   // Button To Choose Option 2
   if (GUI.Button(new Rect (Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f ), skillicons[2]))
   {
    skilltolearn = 2;
    skilldesc = "Sway of Water \nThis skill allows to ignore an enemy armor";
   }
   GUI.DrawTexture(new Rect (Screen.width * 0.19f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f ), skillicons[2]);
   
   // Button To Choose Option 3
   if (GUI.Button(new Rect (Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f ), skillicons[3]))
   {
    skilltolearn = 3;
    skilldesc = "Might of Water \nThis skill allows to inflict 2x damage with 25% chance";
   }
   GUI.DrawTexture(new Rect (Screen.width * 0.33f, Screen.height * 0.07f, Screen.width * 0.12f, Screen.height * 0.2f ), skillicons[3]);
   
   // Draw Desc
   GUI.Label(new Rect (Screen.width * 0.04f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.2f ),skilldesc);
    
   if (skilltolearn > 0)
   {
    // Learn Button
    if (GUI.Button(new Rect (Screen.width * 0.04f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f ), "Learn\nSkill"))
    {
     // skilltolearn is a value from 1 to 3 and matches both the skill index and the icon slot.
     skill = skilltolearn;
     skillwindow = false;
     isselected = true;
     skillicons[0] = skillicons[skilltolearn];
    }
   }
   
   // Cancel Button
   if (GUI.Button(new Rect (Screen.width * 0.32f, Screen.height * 0.73f, Screen.width * 0.12f, Screen.height * 0.2f ), "CANCEL"))
   {
    isselected = true;
    skillwindow = false;
    // Cancelling resets the pick, but skilldesc keeps the last description shown.
    skilltolearn = 0;
   }
  }
}
