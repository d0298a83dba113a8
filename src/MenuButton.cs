/*
 * Handles one touch-driven GUITexture button whose action depends on the texture's name and on
 * which menu object is present in the scene. Each frame it picks the pressed or normal texture,
 * showing the sound and music toggles pressed while their preference is 1. A touch that ends on
 * the button then runs btnAction, and most actions send messages to the stats or Loading objects
 * and set Time.timeScale.
 */
using UnityEngine;
    
public class MenuButton : MonoBehaviour
{

	public Texture2D btn_n;
	public Texture2D btn_p;

	public string btn_name;

	public int tag;

	void Start()
	{
		GameObject.Find ("Admob").GetComponent<GoogleMobileAdsDemoScript> ().RequestInterstitial ();	
	}


	void Update ()
	{
		if(PlayerPrefs.GetInt ("sound") == 1 && tag == 1)
			guiTexture.texture = btn_p;
		else if(PlayerPrefs.GetInt ("music") == 1 && tag == 2)
			guiTexture.texture = btn_p;
		else
			guiTexture.texture = btn_n;

		// A touch that begins on the button plays the click and shows it pressed; only a touch
		// that ends on it runs the action.
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began && guiTexture.HitTest (touch.position))
				{
					GameObject.Find("stats").SendMessage("click");
					guiTexture.texture = btn_p;	
					btn_name = guiTexture.name;
				}

				if(touch.phase == TouchPhase.Ended && guiTexture.HitTest (touch.position))
				{
					guiTexture.texture = btn_n;
					btn_name = guiTexture.name;
					btnAction(); 
				}
			}
		}
	}

	private void btnAction()
	{
		// Menus are checked in the order PauseMenu, RetryMenu, MainMenu, and the pause button
		// branch runs only when none of them is found.
		if(GameObject.Find ("PauseMenu"))
		{
			if(btn_name == "_resume")
			{
				// timeScale goes back to 1 before leaving the pause menu, because the pause action
				// set it to 0 and it would otherwise stay 0, even across a scene load.
				Time.timeScale = 1;
				GameObject.Find("stats").SendMessage("UnLoadMenu",1);
			}
			else if(btn_name == "_retry")
			{
				Time.timeScale = 1;
				GameObject.Find("Loading").SendMessage("LoadNextLevel",Application.loadedLevelName);
			}
			else if(btn_name == "_main")
			{
				Time.timeScale = 1;
				GameObject.Find("Loading").SendMessage("LoadNextLevel","main");
			}
		}
		else if(GameObject.Find ("RetryMenu"))
		{
			if(btn_name == "_retry")
			{
				Time.timeScale = 1;
				GameObject.Find("Loading").SendMessage("LoadNextLevel",Application.loadedLevelName);
			}
			else if(btn_name == "_main")
			{
				Time.timeScale = 1;
				GameObject.Find("Loading").SendMessage("LoadNextLevel","main");
			}
		}
		else if(GameObject.Find ("MainMenu"))
		{
			if(btn_name == "_play")
			{
				GameObject.Find ("stats").SendMessage("UnLoadMenu",4);
				GameObject.Find ("stats").SendMessage("LoadMenu",3);
			}
		    else if(btn_name == "_sound")
			{
				// The value flips between 0 and 1; any other stored value is left unchanged.
				if(PlayerPrefs.GetInt("sound") == 0)
			    PlayerPrefs.SetInt ("sound",1);
			    else if(PlayerPrefs.GetInt("sound") == 1)
			    PlayerPrefs.SetInt ("sound",0);
			}
		    else if(btn_name == "_music")
			{			
				if(PlayerPrefs.GetInt("music") == 0)
					PlayerPrefs.SetInt ("music",1);
				else if(PlayerPrefs.GetInt("music") == 1)
					PlayerPrefs.SetInt ("music",0);
				
			    GameObject.Find("stats").SendMessage("music");
			}	
		}

		else if(btn_name == "_pause")
		{
			if(GameObject.Find ("PauseMenu") || GameObject.Find ("RetryMenu"))
				return;
			GameObject.Find ("Admob").GetComponent<GoogleMobileAdsDemoScript> ().ShowInterstitial ();	
		    GameObject.Find ("stats").SendMessage("LoadMenu",1);
			Time.timeScale = 0;
		}
	}
}
