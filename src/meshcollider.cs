/*
 * Each frame, bakes the animated pose into one reused mesh and gives it to the collider.
 */
using UnityEngine;

public class meshcollider : MonoBehaviour {

	private Mesh bakedMesh;

	void Start () {
		bakedMesh= new Mesh ();
	}
	
	void Update () {
		
		
		
		MeshCollider mc=GetComponent<MeshCollider>();
		SkinnedMeshRenderer smr=GetComponent<SkinnedMeshRenderer>();

		smr.BakeMesh(bakedMesh);
		
		// Nulling first makes the collider take the same mesh object anew.
		mc.sharedMesh=null;
		mc.sharedMesh=bakedMesh;

		
	}
	
	void OnCollisionEnter (Collision  bullet)
	{
	    Debug.Log("bullet Detected!"); 
	}
}
