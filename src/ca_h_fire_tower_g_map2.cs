/*
 * Shows a build menu for one tower at this object's spot. On start it sizes the font and window to
 * the screen, scales the range marker to the tower's range and points the shared camera straight
 * down from 13 units up. Each GUI pass draws a stat window and a bottom row of icon buttons. An
 * icon swaps this menu for a towersG prefab, BUILD spends gold and spawns the tower, and CLOSE
 * spawns _ca_h_tf; the last two also restore the tilted camera and clear ca_GameCore.buildmenu.
 */
using System;
using UnityEngine;

public class ca_h_fire_tower_g_map2 : MonoBehaviour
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
	/// Stat source for Start and the window, taken from the _ca_h_fire_tower prefab, which must
	/// carry a ca_h_fire_tower_lv1 component.
	/// </summary>
	private ca_h_fire_tower_lv1 ca_h_ft_lv1;

	/// <summary>
	/// Awake runs before Start, so ca_h_ft_lv1 is ready when Start reads its range.
	/// </summary>
	private void Awake()
	{
		this.ca_h_ft_lv1 = this._ca_h_fire_tower.GetComponent<ca_h_fire_tower_lv1>();
	}

	private void Start()
	{
		// Font bands are 20 up to 480 px high, 24 for 481 to 600 and 30 for 601 to 800, so a 720
		// px screen gets 30. Above 800 nothing matches, and the field stays 0, which Unity GUI
		// treats as the font's own size.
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
		// The window fills the left half and top 80%, leaving the bottom 20% for the icon row. The
		// width uses integer division, so a 1281x720 screen gives a 640x576 window.
		this.windowRect = new Rect(0f, 0f, Screen.width / 2, Screen.height * 0.8f);
		// A y scale of 0 flattens the marker to a disc whose x and z equal the tower's range.
		this.Range_Circle.transform.localScale = new Vector3(this.ca_h_ft_lv1.range, 0f, this.ca_h_ft_lv1.range);
		// Sets this object to y 0, so every prefab spawned from it lands on that plane.
		transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
		ca_GameCore._camera.transform.position = new Vector3(transform.position.x, 13f, transform.position.z);
		ca_GameCore._camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	private void OnGUI()
	{
		GUI.skin = this.VGS64;
		GUI.skin.label.fontSize = this.guiFontSize;
		GUI.skin.button.fontSize = this.guiFontSize;
		GUI.Window(0, this.windowRect, this.DoFireTowerWindow, string.Empty);
		// Each slot is 12% wide and 20% high, starting at 80% of the height; at 1280x720 that is
		// 153.6x144 at y 576. Its icon is drawn after the button so it shows on top while the
		// button still takes the click.
		if (GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			// Swaps menus in place. Destroy takes effect at frame end, so the rest of this pass
			// still draws.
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
		// This slot sits six slot widths in, at 72% of the width.
		if (GUI.Button(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), string.Empty))
		{
			Instantiate(this.towersG[4], transform.position, transform.rotation);
			Destroy(gameObject);
		}
		GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.8f, Screen.width * 0.12f, Screen.height * 0.2f), this.icons[4]);
	}

	private void DoFireTowerWindow(int windowID)
	{
		GUILayout.BeginVertical();
		GUILayout.Label(this.ca_h_ft_lv1.tname + "\n\nAttack Type: " + this.ca_h_ft_lv1.attack_type_str + "\nCost: " + this.ca_h_ft_lv1.price_lv1 + "\nDamage: " + this.ca_h_ft_lv1.damage + "\nReload Time: " + this.ca_h_ft_lv1.AttackCD + "\nRange: " + this.ca_h_ft_lv1.range + "\nAoE: " + this.ca_h_ft_lv1.AoE);
		// The button is evaluated first in the &&, so it is always drawn. A click while gold is
		// below price_lv1 does nothing.
		if (GUI.Button(new Rect(Screen.width * 0.04f, Screen.height * 0.53f, Screen.width * 0.12f, Screen.height * 0.2f), "BUILD\n" + this.ca_h_ft_lv1.price_lv1 + "G") && ca_GameCore.gold >= this.ca_h_ft_lv1.price_lv1)
		{
			// The towersBuilt count and achievement slot 14 both go up, and the slot is saved
			// under "TowersBuilt" so it outlasts the session.
			ca_GameCore.towersBuilt++;
			AchievementWindow.KilledCreeps[14]++;
			PlayerPrefs.SetInt("TowersBuilt", AchievementWindow.KilledCreeps[14]);
			// The check above ensures the result is not negative; with 100 gold and a price of 100
			// it leaves 0.
			ca_GameCore.gold -= this.ca_h_ft_lv1.price_lv1;
			Instantiate(this._ca_h_fire_tower, transform.position, transform.rotation);
			ca_GameCore.buildmenu = false;
			ca_GameCore.cameramove = true;
			// Undoes Start's top-down view. The camera moves to height scaleInt, 2 units behind in
			// z, tilted 63 degrees.
			ca_GameCore._camera.transform.position = new Vector3(transform.position.x, ca_GameCore.scaleInt, transform.position.z - 2f);
			ca_GameCore._camera.transform.rotation = Quaternion.Euler(63f, 0f, 0f);
			Destroy(gameObject);
		}
		// CLOSE costs nothing. It puts _ca_h_tf back in place of this menu.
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
