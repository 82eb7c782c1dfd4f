/*
 * Static wrappers that reach Android Java code through the Unity player's current activity or a
 * plugin class. They only work on Android.
 */
using UnityEngine;

public class StaticInterop
{
    /// <summary>
    /// Calls a method with no arguments, by name, on the current activity; QuitGame uses it with
    /// "quitGame".
    /// </summary>
    public static void CallAndroidMethod(string methodName)
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call(methodName);
            }
        }
    }

    public static bool IsAppInstalled(string store_id)
    {
        
        // The using declarations release the Java references when the method returns.
        using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        try
        {
            // getLaunchIntentForPackage returns null when the package is not installed or cannot
            // be launched. An exception is logged and also counts as not installed.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", store_id);

        }
        catch (System.Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }
  
        if (launchIntent == null)
            return false;
        // Only the existence of the intent matters, so its reference is released right away.
        launchIntent.Dispose();
        return true;
    }

    public static string GetTime()
    {
        using (AndroidJavaClass EcoPlugin = new AndroidJavaClass("com.archer.ecoplugin.Eco_Plugin"))
        {
            // Calls the static getTime method of the plugin class and returns its string.
            return EcoPlugin.CallStatic<string>("getTime");
        }
    }

	public static bool CheckInstalled(string url)
	{
		// The argument is used as a package name; AdsButtonController passes UrlScheme here.
		return IsAppInstalled(url);
	}

	public static string GetVersion()
	{
		return string.Empty;
	}

	public static void QuitGame(){
		CallAndroidMethod ("quitGame");
    }
}
