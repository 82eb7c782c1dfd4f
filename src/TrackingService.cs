/*
 * Forwards game start and end events to methods on the current Android activity.
 */
using UnityEngine;

public class TrackingService
{
    public TrackingService()
    {
    }

    public static void EndGameTrackingAndroid(int level)
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Passes level as the argument of endGameTracking. StartGameTracking instead uses
                // the no-argument helper in StaticInterop.
                activity.Call("endGameTracking", level);
            }
        }
    }

    public static void StartGameTracking()
    {
        StaticInterop.CallAndroidMethod("startGameTracking");
    }

    public static void EndGameTracking(int level)
    {
        EndGameTrackingAndroid(level);
    }
}
