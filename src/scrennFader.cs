using UnityEngine;

public class scrennFader : MonoBehaviour {

	public float fadeSpeed=1.5f;
	
	private bool sceneStarting=true;


	void Awake ()
	{
	}
	
	
	void Update ()
	{
		{
	     	if(sceneStarting)
			{
			    StartScene();
			}
			else if(guiTexture.enabled)
			{
			  EndScene();	
			}
		}
		
		
     }
	
	
	void FadeToClear()
	{
	    guiTexture.color =Color.Lerp(guiTexture.color,Color.clear,fadeSpeed*Time.deltaTime);
	}
	
	void FadeToBlack()
	{
	    guiTexture.color =Color.Lerp(guiTexture.color,Color.black,fadeSpeed*Time.deltaTime);

	}
	
	void StartScene()
	{
	    FadeToClear();
		
		// Lerp only approaches clear, so below 5% alpha snap to clear and stop fading in.
		if(guiTexture.color.a<=0.05f)
		{
		  guiTexture.color =Color.clear;
		  guiTexture.enabled =false;
		  sceneStarting=false;
		}
		
	}
	
	public void EndScene(){
		guiTexture.enabled =true;
		FadeToBlack();
		 
		// Once nearly black, the flag flips so the next frame fades back in; after that the fader
		// rests until EndScene is called again.
		if(guiTexture.color.a>=.95f){
			sceneStarting=true;
			
		}
	}
	
}
