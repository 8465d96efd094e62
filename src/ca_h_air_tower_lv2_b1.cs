/*
 * Runs a placed tower that hits targets directly. Each fixed step it takes the nearest collider on
 * layer mask 256 within range. On a cooldown it deals armor-scaled damage through the target's
 * ca_creep_params, and it turns the particles of its h_tower_place children on and aims them at
 * the target. Tapping the collider in towers[1] selects the tower, moves the shared camera
 * overhead and opens a window. The window compares stats with the next level on towers[2] and lets
 * the player upgrade for gold, sell (spawning towers[0] here) or close. Base damage goes to
 * ca_tower_accesor in Awake, and hits read cta.Damage.
 */
using UnityEngine;

public class ca_h_air_tower_lv2_b1 : MonoBehaviour {
	
	public GUISkin VGS64;
	public Vector3 AttackPoint;
	public string tname;
	public string targets_av;
	public string attack_type_str;
	public string tdesc;
	public string AoE;
	/// <summary>
	/// Counts down in FixedUpdate. A value of exactly 0 fires a shot, and the timer is held at 0.2
	/// while there is no live target.
	/// </summary>
	public float AttackTimer;
	public float AttackCD;
	public int price;
	public int sellprice;
	public float range;
    public int attack_type;
    public int damage;
	/// <summary>
	/// Damage from the latest hit after armor scaling. It stays as it was when no armor_type branch
	/// matches.
	/// </summary>
	public int cdamage;
    private int guiFontSize;
	public bool isselected;
	private Rect windowRect;
	private RaycastHit hit;
	public AudioClip [] ca_h_air_tower_sounds;
	public GameObject target;
	/// <summary>
	/// towers[0] is spawned when the tower is sold, towers[1] is the collider a tap must hit to
	/// select this tower, and towers[2] carries the next-level component used for the preview and
	/// the upgrade.
	/// </summary>
	public GameObject[] towers;
	public GameObject Range_Circle;
	public ParticleEmitter [] fx;
	public range_circle rc;
	ca_h_air_tower_lv3_b1 ca_h_airt_lv3_b1;
	h_tower_place htp;
	h_tower_place_2 htp2;
	ca_creep_params CP;
	ca_tower_accesor cta;
		
	void  Awake ()
	{	
		// Covers the left half of the screen, using the screen size at the time this tower wakes.
		windowRect = new Rect(0,0,Screen.width/2,Screen.height);
		rc = GetComponentInChildren<range_circle>();
		rc.renderer.enabled = false;	
		cta = GetComponent<ca_tower_accesor>();
		// Set here so that cta already holds this level's base values when Start calls cta.Cast.
		cta.tower_AttackCD = AttackCD;
		cta.towerDamage = damage;
		// The circle's x and z scale equal range, and y is flattened to 0.
		Range_Circle.transform.localScale = new Vector3(range,0,range);
		ca_h_airt_lv3_b1 = towers[2].gameObject.GetComponent<ca_h_air_tower_lv3_b1>();
		htp2 = GetComponentInChildren<h_tower_place_2>();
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
		htp = GetComponentInChildren<h_tower_place>();
	}
	void FixedUpdate ()
	{
		// A tag of Dead counts as no target. While searching, the timer is reset to 0.2 on every
		// step, so a newly found target is first hit only after that delay.
		if (target == null || target.tag == "Dead"){
			AttackTimer = 0.2f;
			htp.particleSystem.enableEmission = false;
			target = GetClosestTarget(transform.position);
			// The looping clip starts only when nothing is playing and a target was found, and it
			// stops as soon as a search comes back empty.
			if(audio.isPlaying == false && target!=null) {
				audio.clip = ca_h_air_tower_sounds[0];
                audio.loop = true;
                audio.Play();
			}
			if (target == null){
				audio.Stop();
			}
		}
		
		if (target != null){
			CP = target.GetComponent<ca_creep_params>();
            // Exact 0 is usually reached through the clamp below. The countdown passes zero, the
            // next step clamps the timer to 0, and the step after that fires. From 0.2 with 0.02 s
            // steps, that takes about twelve steps.
            if (AttackTimer == 0)
            {
                Attack();
                // The cooldown here uses this component's own AttackCD field, not a value read
                // from cta.
                AttackTimer = AttackCD;
            }
			htp.particleSystem.enableEmission = true;
			// Aims the h_tower_place_2 child at the minimum corner of the target's collider
			// bounds.
			htp2.transform.LookAt(target.transform.collider.bounds.min);
			float distance = Vector3.Distance (target.transform.position, transform.position);
			// Targets are picked within range but are dropped only beyond range + 0.3, so a target
			// at the edge is not lost and re-found every step. A shot in this step has already
			// fired before this check.
			if (distance > (range+0.3f)) {
				target = null;
			}
			if(AttackTimer<0){
				AttackTimer = 0;
			}
			// The countdown runs only while a target is held. Inside FixedUpdate, Time.deltaTime
			// is the fixed step.
			if(AttackTimer>0){
				AttackTimer -= Time.deltaTime;
			}
		}
		if(Input.touchCount>0) {
			// Reacts only to the first touch as it ends, and only while no build menu is open and
			// select_index is 0. Every tower runs this test, but only the tower whose towers[1]
			// was hit reacts.
			if (Input.GetTouch(0).phase == TouchPhase.Ended && ca_GameCore.buildmenu == false && ca_GameCore.select_index == 0) {
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray,out hit)) {
					if(hit.collider.gameObject == towers[1]) {			
	                    // Puts the camera at height 13 straight above the tower, looking down.
	                    // Setting buildmenu to true blocks other towers from being selected until
	                    // the window is closed.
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
	/// Picks the nearest collider on layer 8 (mask 256) inside range, comparing squared distances
	/// so no square root is needed. Returns null when nothing overlaps. On a tie the first collider
	/// found is kept.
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
	/// Removes the armor_p share from cta.Damage, scales the rest by a factor for each armor_type
	/// (0 and 3 give 1, 1 gives 1.5, 2 gives 0.5, 4 gives 2) and rounds to an int. For example,
	/// Damage 40 with armor_p 0.25 leaves 30, so type 1 gives 45 and type 2 gives 15.
	/// </summary>
	void Attack(){
       
        if (CP.armor_type == 0){

            cdamage = Mathf.RoundToInt(cta.Damage - (cta.Damage * CP.armor_p));
        }
        if (CP.armor_type == 1)
        {

            cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 1.5f);
        }
        if (CP.armor_type == 2)
        {

            cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 0.5f);
        }
        if (CP.armor_type == 3)
        {

            cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)));
        }
        if (CP.armor_type == 4)
        {

            cdamage = Mathf.RoundToInt((cta.Damage - (cta.Damage * CP.armor_p)) * 2);
        }
        CP.AdjustCurrentHealth(cdamage);       
	}

    void OnGUI(){
    	// Font sizes are written into the shared skin on every GUI pass, before the window is
    	// drawn.
    	GUI.skin = VGS64;
    	GUI.skin.label.fontSize = guiFontSize; 
        GUI.skin.button.fontSize = guiFontSize;
    	if (isselected) GUI.Window(0,windowRect, DoTowerWindow, string.Empty);
    }    

	void DoTowerWindow(int windowID){	
		GUILayout.BeginVertical();
		// Each stat shows this level's base value, a second value in parentheses and, after the
		// arrow, the value from the next-level component.
		GUILayout.Label(tname+"\n\nAttack Type: " + attack_type_str + "\nDamage: " + damage + "(" + cta.Damage + ")"+"--->"+ ca_h_airt_lv3_b1.damage + "\nReload Time: " + AttackCD + "(" + AttackCD +")" + "--->"+  ca_h_airt_lv3_b1.AttackCD + "\nRange: " + range + "--->"+ ca_h_airt_lv3_b1.range + "\nAoE: " + AoE + "\n" + tdesc);
		// GUI.Button runs before the gold test, so a click without enough gold is consumed and
		// does nothing.
		if(GUI.Button(new Rect (Screen.width*0.04f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"UPGRADE\n"+price+"G")&&ca_GameCore.gold >=price){
            AchievementWindow.KilledCreeps[16]++;
            PlayerPrefs.SetInt("TowersUpgraded", AchievementWindow.KilledCreeps[16]);
			ca_GameCore.gold -= price;			
			// The clone is placed at this tower's pose and opens selected, with its range circle
			// shown, so the window and buildmenu stay up across the swap. The sound plays on the
			// clone because this object is destroyed below.
			ca_h_air_tower_lv3_b1 ca_h_airt_lv3_b1_clone = (ca_h_air_tower_lv3_b1)Instantiate(ca_h_airt_lv3_b1,transform.position,transform.rotation);		
			ca_h_airt_lv3_b1_clone.isselected = true;
			ca_h_airt_lv3_b1_clone.audio.PlayOneShot(ca_h_air_tower_sounds[1]);
			ca_h_airt_lv3_b1_clone.rc.renderer.enabled = true;
			Instantiate(fx[0],transform.position,transform.rotation);
			Destroy(gameObject);
		}
		// Selling refunds sellprice without any check, puts towers[0] back at this spot and
		// restores the tilted 63-degree camera before this tower is removed.
		if(GUI.Button(new Rect (Screen.width*0.18f, Screen.height*0.73f,Screen.width*0.12f,Screen.height*0.2f),"SELL\n"+sellprice)){
            ca_GameCore.towersSold++;
            AchievementWindow.KilledCreeps[15]++;
            PlayerPrefs.SetInt("TowersSold", AchievementWindow.KilledCreeps[15]);
			Instantiate(towers[0],transform.position,transform.rotation);		
			ca_GameCore.gold += sellprice;	
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z-2);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63, 0, 0);	
			isselected = false;
			Destroy(gameObject);
		}
		// Closing only restores the camera and hides the window and the range circle. The tower
		// keeps attacking.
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
