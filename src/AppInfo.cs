/*
 * Holds one promoted app read from a SimpleJSON node, as built by AdsButtonController from the
 * server config or the cached copy.
 */
using SimpleJSON;

public class AppInfo
{
	    public string Name;
	    public string StoreUrl;
	    public int Percent;
	    public string IconUrl;
	    public string UrlScheme;

	    public AppInfo(JSONNode data)
	    {
	        Name = data["Name"];
	        StoreUrl = data["StoreUrl"];
	        // A missing or non-numeric Percent gives weight 0, so the app is never picked.
	        Percent = data["Percent"].AsInt;
	        IconUrl = data["IconUrl"];
	        UrlScheme = data["UrlScheme"];
	    }

	    public string toString()
	    {
	        return string.Empty;
	    }
}
