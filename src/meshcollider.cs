using UnityEngine;

public class meshcollider : MonoBehaviour {

	private Mesh M;

	void Start () {
		M= new Mesh ();
	}
	
	void Update () {
		
		
		// Bakes the current animated pose every frame so the collider follows the body.
		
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
