/*
 * Starts the game through the scene's MenuController when this object is clicked.
 */
using UnityEngine;

public class StartButtonController : MonoBehaviour
{
	public void OnMouseUpAsButton()
	{
		FindObjectOfType<MenuController>().StartGame();
	}
}
