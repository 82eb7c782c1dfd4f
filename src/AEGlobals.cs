/*
 * Process-wide static settings shared by the web-view reward code. WebSettingLoader fills the URLs
 * and the enable and test flags from server config, while AEManager reads them and writes
 * SCREEN_RATE.
 */
using UnityEngine;

public class AEGlobals {
	public static string AE_URL = string.Empty;
	public static string AE_INFO = string.Empty;

	public static float MONEY_RATE = 1f;

	public static string appID = "altp";

	public static float SCREEN_RATE = 1f;

	public static float REF_RES_X = 800f;
	public static float REF_RES_Y = 800f;

	public static int MARGIN_LEFT = 5;
	public static int MARGIN_TOP = 1;

	public static bool AE_TEST = false;

	public static string TEXT_HELP = "Hướng dẫn";
	public static string TEXT_AE = string.Empty;

    public static int HELP_INDEX = 0;

    public static bool AE_ENABLE = false;
}
