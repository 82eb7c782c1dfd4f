/*
 * Applies the sorting layer and order set in the inspector to this object's MeshRenderer at Awake,
 * so the mesh draws in the chosen layer.
 */
using UnityEngine;

public class SortingLayerMeshRender : MonoBehaviour
{
	public int SortingOrder;
	public string SortingLayerName = "Default";

	private void Awake()
	{
		gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
		gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
	}
}
