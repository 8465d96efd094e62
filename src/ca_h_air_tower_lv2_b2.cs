/*
 * Runs a tower that fires projectiles instead of damaging targets itself. Each fixed step it takes
 * the nearest collider on layer mask 256 within range. When the cooldown allows, it spawns a
 * ca_h_air_p_b2 at AttackPoint, carrying boom_range, the target, cta.Damage and this object as
 * owner. ca_tower_accesor receives this level's damage and AttackCD in Awake before Cast runs in
 * Start, and the cooldown is read back from it. Tapping the collider in towers[1] opens a window
 * that compares stats with the next level on towers[2] and lets the player upgrade, sell or close.
 */
using UnityEngine;

public class ca_h_air_tower_lv2_b2 : MonoBehaviour {

	public GUISkin VGS64;
	public ca_h_air_p_b2 ca_h_air_p_go;
	public Vector3 AttackPoint;
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	/// <summary>
	/// Handed to every projectile. The AoE string shown in the window is set separately.
	/// </summary>
	public int boom_range;
	/// <summary>
	/// Exactly 0 means ready to fire. The timer counts down whether or not a target is held.
	/// </summary>
	public float AttackTimer;
	public float AttackCD;
	public int price;
	public int sellprice;
	public float range;
    public int attack_type;
    public int damage;
    private int guiFontSize;
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	public AudioClip [] ca_h_air_tower_sounds;
	public GameObject target;
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter [] fx;
	public range_circle rc;
	ca_h_air_tower_lv3_b2 ca_h_airt_lv3_b2;
	ca_tower_accesor cta;
		
	void  Awake ()
	{	
		windowRect = new Rect(0,0,Screen.width/2,Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;	
		cta = GetComponent<ca_tower_accesor>();
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		Range_Circle.transform.localScale = new Vector3(range,0,range);
		// Read from the next level's prefab, which serves as both the stat preview and the upgrade
		// template.
		ca_h_airt_lv3_b2 = towers[2].gameObject.GetComponent<ca_h_air_tower_lv3_b2>();
	}
	void  Start ()
	{
		// Heights above 800 match no branch, so guiFontSize keeps its default of 0.
		if(Screen.height <= 480)
		{
			guiFontSize = 20;
		}
		if(Screen.height <= 600 && Screen.height >= 481)
		{
			guiFontSize = 24;
		}
		if(Screen.height <= 800 && Screen.height >= 601 )
		{
			guiFontSize = 30;
		}	
		cta.Cast();
		// Spawn point for projectiles and for the upgrade effect: the tower's x and z at a fixed
		// height of 2.7.
		AttackPoint = new Vector3(transform.position.x, 2.7f,transform.position.z);
	}
	void FixedUpdate ()
	{
		if (target == null || target.tag == "Dead"){
			target = GetClosestTarget(transform.position);
		}
		
		if (target != null){
            // Zero is usually reached by the clamp below, so a shot fires on the step after the
            // timer is clamped. The timer then resets to the cooldown held by cta.
            if (AttackTimer == 0)
            {
                Attack();
                AttackTimer = cta.AttackCD;
            }
			float distance = Vector3.Distance (target.transform.position, transform.position);
			// Targets are picked within range but are dropped only beyond range + 0.3, so a target
			// at the edge is not re-picked every step.
			if (distance > (range+0.3f)) {
				target = null;
			}
			if(AttackTimer<0){
				AttackTimer = 0;
			}
		}
		// A countdown that passes zero with no target stays negative. It is clamped to 0 once a
		// target is held, and the shot follows on the next step.
		if(AttackTimer>0){
			AttackTimer -= Time.deltaTime;
		}
		if(Input.touchCount>0) {
			// Every tower runs this test, but only the tower whose towers[1] was hit by the first
			// touch's ray reacts, and only while no build menu is open.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0) {
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray,out hit)) {
					if(hit.collider.gameObject == towers[1]) {			
	                    ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13, transform.position.z);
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
	/// <summary>
	/// Picks the nearest collider on layer 8 (mask 256) within range by squared distance. Returns
	/// null when none overlap, and the first collider wins a tie.
	/// </summary>
	GameObject GetClosestTarget(Vector3 position) {
        Collider[] nearbyColliders = Physics.OverlapSphere(position, range, 256);
 
        if (nearbyColliders.Length == 0) {
            return null;
        }
 
        float sqrDistanceMin = Mathf.Infinity;
        GameObject closestEnemy = null;
 
        foreach (Collider nearby in nearbyColliders) {
            Transform otherTransform = nearby.transform;
            float sqrDistance = (otherTransform.position - position).sqrMagnitude;
 
            if (sqrDistance < sqrDistanceMin) {
                sqrDistanceMin = sqrDistance;
                closestEnemy = nearby.gameObject;
            }
        }
 
        return closestEnemy;
    }
	/// <summary>
	/// No damage is dealt here. The projectile gets cta.Damage as it is at the moment of firing,
	/// plus the target and this tower as owner.
	/// </summary>
	void Attack(){
		audio.PlayOneShot(ca_h_air_tower_sounds[0]);
		ca_h_air_p_b2 ca_h_air_p_clone;
		ca_h_air_p_clone = (ca_h_air_p_b2)Instantiate(ca_h_air_p_go,AttackPoint,transform.rotation);
		ca_h_air_p_clone.boom_range = boom_range;
		ca_h_air_p_clone.target = target;
		ca_h_air_p_clone.damage = cta.Damage; 
		ca_h_air_p_clone.owner = gameObject; 
	}
	void OnGUI(){
    	GUI.skin = VGS64;
    	GUI.skin.label.fontSize = guiFontSize; 
        GUI.skin.button.fontSize = guiFontSize;
    	if (isselected) GUI.Window(0,windowRect, DoTowerWindow, string.Empty);
    }    

	void DoTowerWindow(int windowID){			
		GUILayout.BeginVertical();
		// Shows base values, the cta values in parentheses and the next level's values after each
		// arrow.
		GUILayout.Label(tname+"\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")"+"-->"+ ca_h_airt_lv3_b2.damage + "\nReload Time: " + AttackCD + "(" + cta.AttackCD + ")" + "-->"+  ca_h_airt_lv3_b2.AttackCD + "\nRange: " + range + "-->"+ ca_h_airt_lv3_b2.range + "\nAoE: " + AoE + "-->" + ca_h_airt_lv3_b2.AoE + "\n" + tdesc);
		// The button is evaluated before the gold test, so a click without enough gold is
		// consumed. The clone opens selected so the window stays up, and its sound plays on the
		// clone because this object is destroyed.
		if(GUI.Button(new Rect (Screen.width*0.04f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"UPGRADE\n"+price+"G")&&ca_GameCore.gold >=price){
            AchievementWindow.KilledCreeps[16]++;
            PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= price;			
			ca_h_air_tower_lv3_b2 ca_h_airt_lv3_b2_clone = (ca_h_air_tower_lv3_b2)Instantiate(ca_h_airt_lv3_b2,transform.position,transform.rotation);		
			ca_h_airt_lv3_b2_clone.isselected = true;
			ca_h_airt_lv3_b2_clone.audio.PlayOneShot(ca_h_air_tower_sounds[1]);
			ca_h_airt_lv3_b2_clone.rc.renderer.enabled = true;
			Instantiate(fx[0],AttackPoint,transform.rotation);
			Destroy(gameObject);
		}
		// Refunds sellprice, puts towers[0] back in place and restores the tilted camera before
		// this tower is removed.
		if(GUI.Button(new Rect (Screen.width*0.18f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n"+sellprice+"G")){
            ca_GameCore.towersSold++;
            AchievementWindow.KilledCreeps[15]++;
            PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			Instantiate(towers[0],transform.position,transform.rotation);		
			ca_GameCore.gold += sellprice;
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);	
			Destroy(gameObject);
		}
		// Only hides the window and range circle and restores the camera. The tower keeps firing.
		if(GUI.Button(new Rect (Screen.width*0.32f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"CLOSE")){			
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			isselected = false;
			rc.renderer.enabled = false;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);
		}
		GUILayout.EndVertical();
	}
}
