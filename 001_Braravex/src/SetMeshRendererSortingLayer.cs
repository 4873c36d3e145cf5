/*
 * On Start, applies the serialized sorting layer name to every MeshRenderer on this object and its
 * children, inactive ones included. A null or empty name changes nothing.
 */
using UnityEngine;

public class SetMeshRendererSortingLayer : MonoBehaviour {

	[SerializeField] string sortingLayer;

	public void SetSortingLayer(string sortingLayer){
		if( string.IsNullOrEmpty(sortingLayer) )
			return;
		
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>(true);
		foreach(MeshRenderer renderer in meshRenderers){
			renderer.sortingLayerName = sortingLayer;
		}
	}

	void Start () {
		SetSortingLayer( sortingLayer );
	}

}
