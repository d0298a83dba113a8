using UnityEngine;

public class meshcollider : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		
		
		// Bakes the current animated pose every frame so the collider follows the body.
		Mesh  M= new Mesh ();
		
		MeshCollider mc=GetComponent<MeshCollider>();
		SkinnedMeshRenderer smr=GetComponent<SkinnedMeshRenderer>();

		smr.BakeMesh(M);
		
		mc.sharedMesh=null;
		mc.sharedMesh=M;

		
	}
	
	void OnCollisionEnter (Collision  bullet)
	{
	    Debug.Log("bullet Detected!"); 
	}
}
