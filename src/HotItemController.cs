/*
 * Fills one hot-games entry from the General.listApp app at a given index: title, description, an
 * icon loaded asynchronously, a logged impression, and a click that opens the store page. The
 * entry removes itself if its install_id is a PlayerPrefs key, or if the app is found installed on
 * click.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJSON;

public class HotItemController : MonoBehaviour
{
    public Image icon;
    public Text title;
    public Text des;
    AppData appData;

    /// <summary>
    /// i must be a valid index into General.listApp when called. The AppData is kept by reference,
    /// so replacing the list afterwards does not change this entry.
    /// </summary>
    public void SetInfo(int i)
    {
        appData = General.listApp[i];
        if (PlayerPrefs.HasKey(appData.install_id))
        {
            Destroy(gameObject);
            return;
        }
        title.text = appData.appTitle;
        des.text = appData.appDescription;

        GameObject.FindObjectOfType<AECanvas>().AnalyticsImpressionsEvent(appData.install_id, "B");

        WWW www = new WWW(appData.appIcon);
        gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickHotItem();
        });
        StartCoroutine(WaitForGetImage(www));      
    }

    void OnClickHotItem()
    {
        if (StaticInterop.CheckInstalled(appData.install_id))
        {
            Destroy(gameObject);
        }
        else
        {
            Application.OpenURL(appData.store_url);
            GameObject.FindObjectOfType<AECanvas>().AnalyticsClicksEvent(appData.install_id, "B");
        }
    }

    IEnumerator WaitForGetImage(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            try
            {
                // Each read of www.texture makes a new texture, so it is read once.
                Texture2D texture = www.texture;
                icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            catch (Exception) { }
        }
        // Reached on both success and failure, after the texture has been read.
        www.Dispose();
    }
}
