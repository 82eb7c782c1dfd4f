/*
 * Closing the guide shows a native ad through UnitySytalinAd, then hides the panel.
 */
using UnityEngine;

public class GuideConfirmButtonController : MonoBehaviour {
	
	public GameObject GuidePanel;

	public void OnMouseUpAsButton ()
	{
		FindObjectOfType<UnitySytalinAd> ().ShowNativeAd ();
		GuidePanel.SetActive (false);
	}
	
}
