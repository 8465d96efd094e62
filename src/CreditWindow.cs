/*
 * Shows a full-screen window holding one logo texture, and hands control back to the TD_MainMenu
 * on the same object when Escape is released.
 */
using UnityEngine; 

public class CreditWindow : MonoBehaviour
{
	public GUISkin VGS;
	
	public Texture2D Logo;
	
	private TD_MainMenu TDmm;
	
	private Rect MainWindowRect;
	
    // Use this for initialization
	private void Start()
	{

		
		TDmm = GetComponent<TD_MainMenu>();
		MainWindowRect = new Rect(0f, 0f, Screen.width, Screen.height);
		
		
	}
	
	
	private void Update()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			TDmm.enabled = true;
			this.enabled = false;
		}
	}

	private void OnGUI()
	{
		GUI.skin = VGS;

		GUI.Window(0, MainWindowRect, MainWindow, string.Empty);

	}

	private void MainWindow(int windowID)
	{
		
		// Stretches the logo over the screen, leaving a 1% margin at each side and 2% at top and
		// bottom.
		GUI.DrawTexture(new Rect(Screen.width * 0.01f, Screen.height * 0.02f, Screen.width * 0.98f, Screen.height * 0.96f), Logo);
		
		
		

	}
	
	
	

}
