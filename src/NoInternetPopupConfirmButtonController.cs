/*
 * Hides the no-internet panel and loads the Menu scene unless it is already loaded.
 */
using UnityEngine;

public class NoInternetPopupConfirmButtonController : MonoBehaviour
{
    public GameObject noInternetPanel;

    public void ClosePopup()
    {
        noInternetPanel.SetActive(false);
        if (Application.loadedLevelName != "Menu")
        {
            Application.LoadLevel("Menu");
        }
    }
}
