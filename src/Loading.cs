/*
 * A LoadNextLevel message carrying a scene name starts loading that scene.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	void LoadNextLevel(string name)
	{
		Application.LoadLevel(name);
	}
}
