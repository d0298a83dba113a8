/*
 * Drives one enemy: it chases the object named Player with a NavMeshAgent and drains player health
 * through stats while within stopping distance. Damage plays a hurt sound, spawns a death effect,
 * adds one to the kill count kept in the target text and calls reposition. Reposition moves the
 * enemy to a random spawner with its agent stopped until RunAgain resumes the chase.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour {

	NavMeshAgent agent;
	Animator anim;
	
	public GameObject[] deadBody;
	public AudioClip[] dmgSounds;
	Animator deadAnim;
	public GameObject[] spawner;
	
	Transform myTransform;
	
	string[] dmg = {"Dmg1","Dmg2"};
	
	int counter;
	
	float distance;

	bool isAttack;
	
	int kills;int killsAtLastHeal;
	
	bool isHP;
	void Start()
	{	
		myTransform = transform;
		agent = GetComponent("NavMeshAgent") as NavMeshAgent;
		agent.SetDestination(GameObject.Find("Player").transform.position);
		anim = GetComponent("Animator") as Animator;	
		deadAnim = deadBody[0].GetComponent("Animator") as Animator;
		
	}

	void hitted()
	{
		// A sound preference of 0 means sound is on; GetInt also returns 0 when the key was never
		// set.
		if(PlayerPrefs.GetInt("sound") == 0)
		audio.PlayOneShot(dmgSounds[Random.Range(0, dmgSounds.Length)]);
	}
	
	void Update () {
		distance = Vector3.Distance(gameObject.transform.position, GameObject.Find("Player").transform.position);
		
		if (distance <= agent.stoppingDistance)
		{
			anim.SetBool("Run",false);
			anim.SetBool("Attack",true);
			agent.enabled = false;
			// This is sent every frame the enemy is in range, so the drain depends on frame rate:
			// at 60 frames per second it costs 3 health per second.
			GameObject.Find("stats").SendMessage("playerHealth", -0.05f);
		}
		else
		{
			anim.SetBool("Run",true);
			anim.SetBool("Attack",false);
		}
	}
	
	void health()
	{
		kills = int.Parse(GameObject.Find("target").guiText.text);

		// With killsAtLastHeal at 0, a count of 10 heals 10 and moves killsAtLastHeal to 10, so the
		// next heal comes at 20.
		if(kills-killsAtLastHeal == 10 && isHP == false)	
		{
			GameObject.Find("stats").SendMessage("playerHealth", 10.0f);
			killsAtLastHeal += 10;
			isHP = true;
			Debug.Log(isHP);
		}
		else
		{
			isHP = false;
		}
	}
	
	

	void Damage()
	{			
		hitted();
			
		counter++;
		if(counter >= 1)
		{
			Instantiate(Resources.Load("UndeadAxemasterDeath"), gameObject.transform.position, gameObject.transform.rotation);                        
					
			counter = 0;
			gameObject.collider.enabled = false;
			anim.SetBool("Run",false);
			anim.SetBool("Attack",false);
			// The kill count exists only as text in the target GUIText, so it is parsed,
			// incremented and written back; health reads the same text.
			GameObject.Find("target").guiText.text = (int.Parse(GameObject.Find("target").guiText.text) + 1).ToString();
	
			
			reposition();
		}
		else
		{
			if(anim.GetBool("Run") == false)
			{
				anim.SetBool("Attack",true);
				anim.SetTrigger(dmg[Random.Range(0, dmg.Length)]);
			}
			else
				anim.SetTrigger(dmg[Random.Range(0, dmg.Length)]);
		}
	}

	void reposition()
	{
		int ObjChoice = UnityEngine.Random.Range(0,spawner.Length);		

		myTransform.position = spawner[ObjChoice].transform.position;
		
		gameObject.collider.enabled = true;
		agent.enabled = false;
		anim.SetBool("Attack",false);
		agent.speed = 0;

		StartCoroutine(RunAgain());		
	}
	
	/// <summary>
	/// This runs as a coroutine, and its one-second wait uses scaled time, so it does not elapse
	/// while the pause menu holds timeScale at 0.
	/// </summary>
	IEnumerator RunAgain()
	{
		//Wating time when spawner creat an enemy
		yield return new WaitForSeconds(1);
		
		agent.enabled = true;
		agent.SetDestination(GameObject.Find("Player").transform.position);
		
        if(Application.loadedLevel <= 2)
		agent.speed = 4;
        else if(Application.loadedLevel > 2)
        {
            agent.speed = 7;
            agent.acceleration = 7;
        }
	}
}
