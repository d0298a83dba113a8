/*
 * Starts one of two random death animations on wake, then destroys the object after myTime
 * seconds.
 */
using UnityEngine;

public class waitForDestroyed : MonoBehaviour {
	

	
	public float myTime;
	private Animator myAnim;
	
	
	string[]dead={"isDead1","isDead2"};

	
	void Awake()
	{
	    myAnim=GetComponent("Animator")as Animator;
	    myAnim.SetBool(dead[Random.Range(0,dead.Length)],true);
	}
	
	
	void Start(){
		
		
		
		Destroy(gameObject,myTime);
		
	}
}
