/*
 * Shows a modal panel describing the creeps of the coming wave between waves. Awake and
 * FixedUpdate follow the game core's ind value into the spawner's ca_Spawns list to pick the
 * ca_creep_params to describe. OnGUI opens the panel only when the core's counters and flags allow
 * it and disables the core. The OK button re-enables the core and sets the static boss flag.
 */
using UnityEngine;

public class ca_wave_info : MonoBehaviour {

	public GUISkin VGS;
	private Rect windowRect;
	private GameObject players_gc;
	private GameObject curspwn;
	public int spindex;
	public int spindex_max;
	private int guiFontSize;
	private ca_GameCore ca_gc;
	private ca_Spawner ca_spwn;
	private ca_creep_params creep;
	
	void Awake ()
	{
		players_gc = GameObject.FindWithTag("MainCamera");
		ca_gc = players_gc.GetComponent<ca_GameCore>();
		ca_spwn = GetComponent<ca_Spawner>();
		spindex = ca_gc.ind;
        curspwn = ca_spwn.ca_Spawns[spindex].gameObject;
        creep = curspwn.GetComponent<ca_creep_params>();
	}
	
	void Start () {
		if (Screen.height <= 480)
        {
            guiFontSize = 24;
        }
        if (Screen.height <= 600 && Screen.height >= 481)
        {
            guiFontSize = 30;
        }
        if (Screen.height <= 800 && Screen.height >= 601)
        {
            guiFontSize = 36;
        }
		// Integer division centres a half-width column, so a 1280-wide screen gives x 320 and
		// width 640.
		windowRect = new Rect(Screen.width/4,0,Screen.width/2,Screen.height);
		
		
	}
	
	void FixedUpdate () {
		// Refreshed every physics step so the panel follows changes to ind. Because ind indexes
		// ca_Spawns directly, it must stay within the list.
		spindex = ca_gc.ind;
		curspwn = ca_spwn.ca_Spawns[spindex].gameObject;
        creep = curspwn.GetComponent<ca_creep_params>();
	}
	
	void OnGUI () {
		GUI.skin = VGS;
		GUI.skin.label.fontSize = guiFontSize;
		GUI.skin.button.fontSize = guiFontSize;
		if(ca_GameCore.enemycounter <=0 && ca_gc.Wave >= 0 && ca_gc.showwaveinfo && !ca_gc.wc_active && ca_GameCore.Lives >= 1){
			GUI.Window(10,windowRect,DoMonsterInfoWave1,string.Empty);
			ca_GameCore.buildmenu=true;
			// Disabling the game core component stops its update callbacks until OK sets enabled
			// back to true.
			ca_gc.enabled=false;
		}
	}
	
	void DoMonsterInfoWave1 (int windowID){
		GUI.Label(new Rect(Screen.width * 0.2f,Screen.height * 0.05f,Screen.width * 0.6f,Screen.height * 0.1f),"Wave Informer");
		GUI.Label (new Rect(Screen.width * 0.02f,Screen.height * 0.10f,Screen.width * 0.46f,Screen.height),"\nName: "+creep.creepname+
		"\nHealth: "+creep.maxHP+
		"\nMovespeed: "+creep.moveSpeed+
		"\nArmor Type: "+creep.armor_type_str+
		"\nArmor: "+creep.armor+" ("+creep.armor_p_str+"% incoming damage reduction)"+
		"\nGold Reward: "+creep.Reward+
		"\nAbilities: "+creep.ability);
		
		if(GUI.Button(new Rect(Screen.width * 0.09f,Screen.height * 0.82f,Screen.width * 0.32f,Screen.height * 0.13f),"OK")){
			ca_gc.showwaveinfo = false;
			ca_gc.enabled = true;
			ca_gc.gc_active = true;
			ca_GameCore.buildmenu=false;
			// Waves 4, 9 and so on up to 59 set boss, and waves 5, 10 up to 60 clear it. Any other
			// wave leaves it unchanged, so 14 sets it, 15 clears it and 16 changes nothing.
			if(ca_gc.Wave == 4 || ca_gc.Wave == 9 || ca_gc.Wave == 14 || ca_gc.Wave == 19
			|| ca_gc.Wave == 24 || ca_gc.Wave == 29 || ca_gc.Wave==34 || ca_gc.Wave==39
			|| ca_gc.Wave == 44 || ca_gc.Wave == 49 || ca_gc.Wave==54 || ca_gc.Wave == 59)
			{
				ca_GameCore.boss=true;
			}

			else if(ca_gc.Wave == 5 || ca_gc.Wave == 10 || ca_gc.Wave == 15 || ca_gc.Wave == 20
			|| ca_gc.Wave == 25 || ca_gc.Wave == 30 || ca_gc.Wave==35 || ca_gc.Wave==40
			|| ca_gc.Wave == 45 || ca_gc.Wave == 50 || ca_gc.Wave==55 || ca_gc.Wave == 60)
			{
				ca_GameCore.boss=false;
			}
		}	
	}
}
