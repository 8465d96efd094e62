/*
 * Shows the same kind of build menu as the map2 variant at this object's position, with six icon
 * slots instead of five. Start picks a font size and window from the screen height, flattens the
 * range marker to the tower's range and turns the shared camera to look straight down. Each GUI
 * pass draws the stat window with BUILD and CLOSE, then the icon row. Any icon, BUILD or CLOSE
 * spawns a prefab here and destroys this menu; only BUILD and CLOSE reset the camera and the build
 * flags.
 */
using System;
using UnityEngine;

public class ca_h_fire_tower_g_map3 : MonoBehaviour
{
	public GameObject _ca_h_tf;

	public Rect windowRect;

	public GameObject Range_Circle;

	public Texture2D[] icons;

	public GameObject[] towersG;

	public GameObject _ca_h_fire_tower;

	public GUISkin VGS64;

	private int guiFontSize;

	/// <summary>
	/// Read-only stat block from the _ca_h_fire_tower prefab's ca_h_fire_tower_lv1 component; Start
	/// and DoFireTowerWindow both depend on it.
	/// </summary>
	private ca_h_fire_tower_lv1 ca_h_ft_lv1;

	private void Awake()
	{
		this.ca_h_ft_lv1 = this._ca_h_fire_tower.GetComponent<ca_h_fire_tower_lv1>();
	}

	private void Start()
	{
		// The checks run in turn and never overlap, so at most one sets the size. For example, 600
		// px gives 24, and 900 px leaves it at 0, the skin font's own size.
		if (Screen.height <= 480)
		{
			this.guiFontSize = 20;
		}
		if (Screen.height <= 600 && Screen.height >= 481)
		{
			this.guiFontSize = 24;
		}
		if (Screen.height <= 800 && Screen.height >= 601)
		{
			this.guiFontSize = 30;
		}
		// The top 80% is left for the window, so it never overlaps the icon row below.
		this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height * 0.8f);
		// The marker's diameter in x and z is the range, with y zeroed to keep it flat.
		this.Range_Circle.transform.localScale = new Vector3(this.ca_h_ft_lv1.range, 0f, this.ca_h_ft_lv1.range);
		transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		// A 90 degree pitch gives a top-down view centred over this spot.
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	private void OnGUI()
	{
		GUI.skin = this.VGS64;
		GUI.skin.label.fontSize = this.guiFontSize;
		GUI.skin.button.fontSize = this.guiFontSize;
		// Window id 0 is drawn with DoFireTowerWindow each pass before the icon row.
		GUI.Window(0, this.windowRect, this.DoFireTowerWindow, string.Empty);
		// The slots step by 12% of the width: 0, 12, 24, 36 and 48%, then a gap to 72%. On an
		// 800-wide screen the 48% slot starts at x 384.
		if (GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			// The chosen prefab appears at the same position and rotation. This menu is removed at
			// frame end.
			Instantiate(this.towersG[0], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[0]);
		if (GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[1], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.12f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[1]);
		if (GUI.Button(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.24f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[2]);
		if (GUI.Button(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[3], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.36f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[3]);
		if (GUI.Button(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.48f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[4]);
		if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[5], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[5]);
	}

	private void DoFireTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(this.ca_h_ft_lv1.tname + "\n\nAttack Type: " + this.ca_h_ft_lv1.attack_type_str + "\nCost: " + this.ca_h_ft_lv1.price_lv1 + "\nDamage: " + this.ca_h_ft_lv1.damage + "\nReload Time: " + this.ca_h_ft_lv1.AttackCD + "\nRange: " + this.ca_h_ft_lv1.range + "\nAoE: " + this.ca_h_ft_lv1.AoE);
		// Drawing comes first and the gold check second, so BUILD stays visible but spends nothing
		// when gold is short.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "BUILD\n" + this.ca_h_ft_lv1.price_lv1 + "G") && ca_GameCore.gold >= this.ca_h_ft_lv1.price_lv1)
		{
			ca_GameCore.towersBuilt++;
			// Achievement slot 14 is persisted through PlayerPrefs right after each build.
			AchievementWindow.KilledCreeps[14]++;
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			ca_GameCore.gold -= this.ca_h_ft_lv1.price_lv1;
			// The tower is spawned where the menu stood, then the flags return control to the
			// camera.
			Instantiate(this._ca_h_fire_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// The camera height comes from ca_GameCore.scaleInt and sits 2 units behind in z at a
			// 63 degree pitch.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		// CLOSE restores _ca_h_tf and the camera without touching gold or the build counters.
		if (GUI.Button(new Rect(Screen.width * 0.18f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "CLOSE"))
		{
			Instantiate(this._ca_h_tf, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		GUILayout.EndVertical();
	}
}
