/*
 * Runs a level's flow each frame: it reads health and kills back from the Health and target GUI
 * texts, adds health every powerAfterEnemiesKilled kills, caps health at 100, and calls levelUP at
 * the kill goal or shows menu 2 at zero health. Escape opens menu 1 in a level, or steps back or
 * quits in scene 0. Stored sound and music values treat 1 as off and 0 as on.
 */
using UnityEngine;
using System.Collections;

public class stats : MonoBehaviour {

	public GameObject effect;
	public GameObject[]menues;
	
	public GameObject bg_music;
	public AudioClip clickSound;
	
	/// <summary>
	/// Set once the level's kill goal is met; blocks further levelUP calls and any playerHealth
	/// change.
	/// </summary>
	private bool isTarget;
	private int kills;
	
	private bool isDeadAll;
	
	private bool setPower;
	/// <summary>
	/// Bonus fires when kills minus this equals powerAfterEnemiesKilled, e.g. step 10: bonus at 10
	/// kills, then at 20.
	/// </summary>
	private int killsAtLastBonus;
	private float currHealth;
	public int powerAfterEnemiesKilled;
	
	public AudioClip[] hitsounds;
    private bool isHitted;
	
	
	void Awake () {
		music();
	}
	
	
	void Start () {
		
		GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
		
		
		
		// A missing key reads as 0, so only that case is written back; nonzero values stay.
		if(PlayerPrefs.GetInt("sound")!=0){


		}
		else
		{
			PlayerPrefs.SetInt("sound",0);
		}
		
		
		if(PlayerPrefs.GetInt("music")!=0){


		}
		else
		{
			PlayerPrefs.SetInt("music",0);
		}
		
	}
	
	
	 void click(){
		
		if(PlayerPrefs.GetInt("sound")==1)
		{
			return;
		}
			
		audio.PlayOneShot(clickSound);
		
	}
	 /// <summary>
	 /// Values other than 0 and 1 leave the music object as it is.
	 /// </summary>
	 void music()
	{
		if(PlayerPrefs.GetInt("music")==1){
			bg_music.SetActive(false);
		}
		else if(PlayerPrefs.GetInt("music")==0){
		    bg_music.SetActive(true);	
		}
	}
	
	void levelUP()
	{
		// GameObject.Find sees only active objects, so a live level_up clone blocks a second
		// spawn.
		if(GameObject.Find("level_up(Clone)")){return;}
		Instantiate(Resources.Load("level_up"));
		GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
		
		// Progress advances only when level_comp is one above this level, e.g. level 1 with
		// level_comp 2 gives 3; with 3 it stays.
		if(PlayerPrefs.GetInt("level_comp")-Application.loadedLevel==1){

		  PlayerPrefs.SetInt("level_comp",PlayerPrefs.GetInt("level_comp")+1);
		    
        }		
	}
	
	
	void Update () {
	    
		  // -1 is SleepTimeout.NeverSleep, keeping the screen on.
		  Screen.sleepTimeout =-1;
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			
	       	if(Application.loadedLevel>0)
			{
		     if(GameObject.Find("PauseMenu")||GameObject.Find("RetryMenu")){return;}
				
			 GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
				
			 LoadMenu(1);
			
			 // Freezes gameplay while menu 1 is shown.
			 Time.timeScale=0;
			 
			}
			else{
			
			 // Back out of the levels panel when it is active, otherwise quit.
			 if(GameObject.Find("levels")){
				
			  LoadMenu(4);
			  UnLoadMenu(3);
				
			 }
			 else{
				
			  Application.Quit();
			  
			  }
			}
			
		}
		
		// Kill goals are 100, 200 and 500 for levels 1 to 3. kills here still holds last frame's
		// count.
		if(kills>=100&&!isTarget&&Application.loadedLevel==1)
		{

		  levelUP();
		  isTarget=true;
			

		}
		else if(kills>=200&&!isTarget&&Application.loadedLevel==2)
		{
			
			levelUP();
			isTarget=true;
			
		}
		else if(kills>=500&&!isTarget&&Application.loadedLevel==3)
		{
			
			levelUP();
			isTarget=true;
			
		}
		
		
		
		if(Application.loadedLevel>0){
			
			// Health and kills live only in these GUI texts; non-numeric text makes Parse throw.
			currHealth=float.Parse(GameObject.Find("Health").guiText.text);
			kills=int.Parse(GameObject.Find("target").guiText.text);



			
			if(kills-killsAtLastBonus==powerAfterEnemiesKilled&&!setPower)
			{
				
				
				
				if(Application.loadedLevel==1){
				  
				  // 90 plus 15 writes "105.000"; the cap below sets it to 100 in this same frame.
				  GameObject.Find("Health").guiText.text=(currHealth+15).ToString("00.000");
				}
				else if(Application.loadedLevel==2){
					
				 GameObject.Find("Health").guiText.text=(currHealth+10).ToString("00.000");
					
				}
				else if(Application.loadedLevel==3){
					
				 GameObject.Find("Health").guiText.text=(currHealth+30).ToString("00.000");
					
				}
				Debug.Log(currHealth);
				setPower=true;
				killsAtLastBonus+=powerAfterEnemiesKilled;
				// Re-read so the cap and death checks see the bonus.
				currHealth=float.Parse(GameObject.Find("Health").guiText.text);
				
			}
			else
			{
				setPower=false;
			}
			
			
			
			
			if(currHealth>=100){
				currHealth=100;
				GameObject.Find("Health").guiText.text=currHealth.ToString("00.000");
			}
			
			if(currHealth<=0&&!isDeadAll){
				
				
				
				if(isDeadAll){return;}
				
				isDeadAll=true;
				currHealth=0;
				Debug.Log("dead");
				GameObject.Find("Health").guiText.text=currHealth.ToString("00.000");
				
				// After half a second menu 2 is shown.
				StartCoroutine(failed());
				
				GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
				
			}
			
			
			
		}
		
	}
	
	IEnumerator failed()
	{
		
		if(!GameObject.Find("PauseMenu")||!GameObject.Find("RetryMenu")){
			yield return new WaitForSeconds(.5f);
	        LoadMenu(2);
		}
        		
	}
	
	/// <summary>
	/// power is added as given, so a negative value lowers health; the cap and death check run when
	/// Update re-reads the text.
	/// </summary>
	void playerHealth(float power){
		if(Application.loadedLevel>0&&!isTarget){
		if(GameObject.Find("PauseMenu")||GameObject.Find("RetryMenu")){return;}	
		currHealth+=power;
		GameObject.Find("Health").guiText.text=currHealth.ToString("00.000");
		
		// Hits during the 2 second effect still change health but don't restart it.
		if(!isHitted)
		{
			StartCoroutine(effected());
			
			isHitted=true;
		}
		
		}
	}
	
	IEnumerator effected()
	 {
		effect.SetActive(true);
		
		if(PlayerPrefs.GetInt("sound")==0){
				  
		audio.PlayOneShot(hitsounds[Random.Range(0,hitsounds.Length)]);
							  
		}
		
		yield return new WaitForSeconds(2);
		
		effect.SetActive(false);
		isHitted=false;
	}
	
	void LoadMenu(int index)
	{
		// index must lie within menues.
		menues[index].SetActiveRecursively(true);
	}
	
	void UnLoadMenu(int index)
	{
		menues[index].SetActiveRecursively(false);
	}
	
	
}
