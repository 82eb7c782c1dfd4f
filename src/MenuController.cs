/*
 * Runs the menu scene. On start it loads the first batch of question IDs and shows or hides the
 * more-games and back buttons from General.show_popup. Escape opens a quit confirmation popup.
 * StartGame runs a coroutine that starts the Play scene load, plays the start sound, waits, then
 * ends the load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public AudioClip StartGameSound;

    public GameObject MoreGames;
    public GameObject BKBtn;

    private GameObject soundfx;

	// Use this for initialization
	void Start ()
    {
        QuestionPack.Init();
        ShowMore(General.show_popup);
	}

    public void ShowMore(bool active)
    {
        MoreGames.SetActive(active);
        BKBtn.SetActive(active);
    }
	
    void Update ()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            MNPopup popup = new MNPopup("Thông báo", "Bạn có chắc chắn muốn thoát trò chơi?");
            popup.AddAction("Ok", delegate () {
                Application.Quit();
            });
            popup.AddAction("Cancel", delegate () {
            });
            popup.AddDismissListener(delegate () {
                Debug.Log("dismiss listener");
            });
            popup.Show();
        }
	}

    public void StartGame()
    {
        StartCoroutine(GotoSceneRoutine("Play"));
    }


    IEnumerator GotoSceneRoutine(string sceneName)
    {
        FindObjectOfType<SceneManager>().StartLoadScene(sceneName);
        PlaySound(StartGameSound);
        // The wait lasts as long as the start clip only when sound is on; otherwise the load ends
        // on the next frame.
        if (SettingManager.IsSoundOn)
            yield return new WaitForSeconds(StartGameSound.length);
        else
            yield return new WaitForSeconds(0f);
        FindObjectOfType<SceneManager>().EndLoadScene();

    }

    private void PlaySound(AudioClip sound)
    {
        // Only the first call with sound on creates a player. Later calls find soundfx set and
        // play nothing.
        if (soundfx == null)
        {
            if (SettingManager.IsSoundOn)
            {
                soundfx = new GameObject("Sound Fx");
                soundfx.AddComponent<AudioSource>();
                soundfx.GetComponent<AudioSource>().clip = sound;
                soundfx.GetComponent<AudioSource>().Play();
            }
        }
    }

    


}
