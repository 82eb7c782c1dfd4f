/*
 * Loads scenes asynchronously behind a fade. The load starts with activation held back, the Fading
 * object fades out, and then the new scene is allowed to activate. _loadingLevel blocks further
 * loads until OnLevelWasLoaded clears it.
 */
using System.Collections;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	private AsyncOperation _asyncLoading;
	private bool _loadingLevel;

	public static bool CanTouch = true;

	private void Awake()
	{
		// Caps rendering at 40 frames per second.
		Application.targetFrameRate = 40;
	}

	public void LoadSceneWithName(string sceneName)
	{
		StartCoroutine(GotoSceneRoutine(sceneName));
	}

	/// <summary>
	/// StartLoadScene and EndLoadScene split GotoSceneRoutine into two calls, letting loading begin
	/// before the fade is requested.
	/// </summary>
	public void StartLoadScene(string sceneName)
	{
		if (!_loadingLevel)
		{
			_loadingLevel = true;
			_asyncLoading = Application.LoadLevelAsync(sceneName);
			// With activation off, the load stops short of switching scenes until
			// allowSceneActivation is set.
			_asyncLoading.allowSceneActivation = false;
		}
	}

	public void EndLoadScene()
	{
		// Does nothing unless a load was started first.
		if (_loadingLevel)
		{
			StartCoroutine(EndLoadSceneRoutine());
		}
	}

	private IEnumerator EndLoadSceneRoutine()
	{
		var fadeTime = FindObjectOfType<Fading>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		_asyncLoading.allowSceneActivation = true;
	}


	private IEnumerator GotoSceneRoutine(string sceneName)
	{
		// A request made during a load is dropped after one frame.
		if (_loadingLevel)
		{
			yield return null;
			yield break;
		}
		_loadingLevel = true;
		_asyncLoading = Application.LoadLevelAsync(sceneName);
		_asyncLoading.allowSceneActivation = false;
		var fadeTime = FindObjectOfType<Fading>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		_asyncLoading.allowSceneActivation = true;
	}

	private void OnLevelWasLoaded()
	{
		_loadingLevel = false;
	}

	public void ShowPopupAd()
	{
		StartCoroutine(ShowPopupAdsRoutine(0f));
	}

	private IEnumerator ShowPopupAdsRoutine(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
	}

	public void DisableTouch()
	{
		CanTouch = false;
	}

	public void EnableTouch()
	{
		CanTouch = true;
	}
}
