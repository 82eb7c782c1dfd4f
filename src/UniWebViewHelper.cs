using UnityEngine;

public class UniWebViewHelper 
{
    public UniWebViewHelper()
    {
        
    }

    public static int screenHeight {
        get {
            return UnityEngine.Screen.height;
        }
    }

    public static int screenWidth {
        get {
            return UnityEngine.Screen.width;
        }
    }

    public static int screenScale {
        get {
            // Fixed at 1, so screen pixels are used unscaled.
            return 1;
        }
    }

    public static string streamingAssetURLForPath(string path) {
        return "file:///android_asset/" + path;
    }
}
