/*
 * Shows one level-select button as unlocked or locked by comparing its level number with the
 * level_comp preference, and loads that level when a touch ends on an unlocked button.
 */
using UnityEngine;

public class load_levels : MonoBehaviour {


	public Texture2D unlocked;
	public Texture2D locked;

	public int level;

	private string level_name;

	void Start()
	{
		// An unset level_comp reads as 0 and is replaced by 2, so on first run level 1 is unlocked
		// and level 2 is locked.
		if(PlayerPrefs.GetInt("level_comp") == 0)
		PlayerPrefs.SetInt ("level_comp",2);
		// The texture is chosen only here, so a later change to level_comp does not show until
		// Start runs again.
		if(level < PlayerPrefs.GetInt("level_comp"))
		guiTexture.texture = unlocked;
		else
		guiTexture.texture = locked;
	}



	void Update () {

		if (Input.touchCount > 0) {
			if(level < PlayerPrefs.GetInt("level_comp"))
			{
			foreach (Touch touch in Input.touches) {
				if(touch.phase == TouchPhase.Began && guiTexture.HitTest (touch.position))
				{
					level_name = guiTexture.name;
				}
				if(touch.phase == TouchPhase.Ended && guiTexture.HitTest (touch.position))
				{
					level_name = guiTexture.name;

					load();
				
				}
			}
			}
		}
	}

	private void load(){

		// Both the button's name and the level number checked against level_comp must match, and a
		// name other than level_1 to level_3 does nothing.
		if(level_name == "level_1" && 1 < PlayerPrefs.GetInt("level_comp") )
		{
		GameObject.Find("Loading").SendMessage("LoadNextLevel","level_1");
		GameObject.Find("stats").SendMessage("UnLoadMenu",3);
		}
		else if(level_name == "level_2" && 2 < PlayerPrefs.GetInt("level_comp") )
		{
			GameObject.Find("stats").SendMessage("UnLoadMenu",3);
			GameObject.Find("Loading").SendMessage("LoadNextLevel","level_2");
		}
		else if(level_name == "level_3" && 3 < PlayerPrefs.GetInt("level_comp") )
		{
			GameObject.Find("stats").SendMessage("UnLoadMenu",3);
			GameObject.Find("Loading").SendMessage("LoadNextLevel","level_3");
		}
	}
}
