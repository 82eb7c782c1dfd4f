using UnityEngine;

/// <summary>
/// Asks the Android activity to sign in to Facebook. The activity answers by sending
/// ReturnUserInfoFromNative, with the user's JSON or an empty string, to this object.
/// </summary>
public class LoginFacebook : MonoBehaviour
{
	public void Login()
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				activity.Call("loginFacebook", gameObject.name);
			}
		}
	}
}
