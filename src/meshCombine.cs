/*
 * On start, merges all child meshes into one mesh on this object, using their world matrices.
 * GetComponentsInChildren also returns this object's own filter, so this object gets deactivated
 * with the sources and is then reactivated at the end.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class meshCombine : MonoBehaviour {
	
	void Start () {
		MeshFilter[] meshes = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combines = new CombineInstance[meshes.Length];
		
		for (int i = 0; i < meshes.Length; i++ )
		{
			combines[i].mesh = meshes[i].sharedMesh;
			combines[i].transform = meshes[i].transform.localToWorldMatrix;
			meshes[i].gameObject.active = false;
		}
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combines);
		transform.gameObject.active = true;
		
	}

}
