/*
 * Fetches remote configuration at startup and publishes it through AEGlobals. Start posts appid,
 * device id and os to the config service; WaitForGetWebSetting shows the reward button when the
 * enable flag is "1", decrypts two URLs into AE_URL and AE_INFO, caches their encrypted forms in
 * PlayerPrefs and sets test mode. On a network error the cached values are decrypted instead.
 * Encrypt and Decrypt use AES-256 in CBC mode with a PBKDF2 key derived from fixed strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class WebSettingLoader : MonoBehaviour
{
    private int urlIndex;
    private string AE_info;
    public GameObject AE_button;

    private float Timer = 0;

    private string[] urls = new string[3];

    /// <summary>
    /// Encrypt and Decrypt must use identical password, salt and IV values, or decryption yields
    /// unreadable bytes.
    /// </summary>
    private static readonly string PasswordHash = "YOUR_PASSWORD_HASH";
    private static readonly string SaltKey = "YOUR_SALT_KEY";
    private static readonly string VIKey = "YOUR_16_BYTE_IV_";

    void Start()
    {
        JsonString();

		GetWebSetting();
        Timer += 1800;
    }

	void GetWebSettingUrls(){

        urls[0] = PlayerPrefs.GetString("websettingurl1", General.BaseURL + General.getServiceConfig());
        urls[1] = PlayerPrefs.GetString("websettingurl2", "http://ads.example:8888/adsservice_v1/getads/config");
        urls[2] = PlayerPrefs.GetString("websettingurl3", "http://ads.example:8888/adsservice_v1/getads/config");
    }

	void GetWebSetting()
    {
        // Only the first config address is used; the PlayerPrefs overrides read by
        // GetWebSettingUrls are not consulted here.
        WWW request = BuildRequest(General.BaseURL + General.getServiceConfig(), JsonString());
        StartCoroutine(WaitForGetWebSetting(request));
    }

    WWW BuildRequest(string url, string jsonsString)
    {
        UTF8Encoding encoding = new UTF8Encoding();

        Dictionary<string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add("Content-Type", "application/json");

        return new WWW(url, encoding.GetBytes(jsonsString), postHeader);
    }

    string JsonString()
    {
        JSONClass json;

        // Produces {"appid":...,"did":...,"os":"android"} for the config request.
        json = new JSONClass()
			{
				{ "appid", AEGlobals.appID },
				{ "did", SystemInfo.deviceUniqueIdentifier }
			};
        json["os"] = "android";

        return json.ToString();
    }

    private System.Collections.IEnumerator WaitForGetWebSetting(WWW request)
    {
        yield return request;
        if (request.error == null)
        {
            var jsons = JSON.Parse(request.text);

            // A missing key reads as empty here, so an absent flag counts as off.
            string ae_enable = jsons["config"]["android_wp_enable"];
            // Only an exact "1" enables; any other value leaves the button and flag as they were.
            if (!string.IsNullOrEmpty(ae_enable) && ae_enable == "1")
            {

                AE_button.SetActive(true);
                AEGlobals.AE_ENABLE = true;
            }

            if (!string.IsNullOrEmpty(jsons["config"]["wps1"]))
            {
                AEGlobals.AE_URL = Decrypt(jsons["config"]["wps1"]);
                // The encrypted form is cached so a later failed request can fall back to it.
                PlayerPrefs.SetString("wps1", jsons["config"]["wps1"]);
            }

			if (!string.IsNullOrEmpty(jsons["config"]["wps2"]))
			{
				AEGlobals.AE_INFO = Decrypt(jsons["config"]["wps2"]);
				PlayerPrefs.SetString("wps2", jsons["config"]["wps2"]);
			}

			// The test flag is reset on every successful reply, unlike the enable flag.
			if (!string.IsNullOrEmpty(jsons["config"]["Test"]) && ((string)jsons["config"]["Test"]) == "1")
			{
				AEGlobals.AE_TEST = true;
			}
			else
			{
				AEGlobals.AE_TEST = false;
			}
        }
        else
        {
            // On a failed request, the encrypted values cached by an earlier success are reused;
            // AE_TEST is left unchanged.
            AEGlobals.AE_URL = Decrypt(PlayerPrefs.GetString("wps1", string.Empty));
            AEGlobals.AE_INFO = Decrypt(PlayerPrefs.GetString("wps2", string.Empty));
        }
        request.Dispose();
    }

    string GetFBID()
    {
        return PlayerPrefs.GetString("FBID", string.Empty);
    }

    public string Encrypt(string plainText)
    {
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        // 256 / 8 = 32 bytes gives a 256-bit key; the IV is the ASCII bytes of VIKey and must be
        // 16 bytes for the 128-bit block.
        var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        // Zero padding fills the last block with 0 bytes, e.g. 20 bytes become 32; Decrypt uses no
        // padding and trims trailing NULs instead, so plaintext ending in NUL characters loses
        // them.
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };
        var encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));

        byte[] cipherTextBytes;

        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainBytes, 0, plainBytes.Length);
                cryptoStream.FlushFinalBlock();
                // Read after FlushFinalBlock so the final padded block is included.
                cipherTextBytes = memoryStream.ToArray();
                cryptoStream.Close();
            }
            memoryStream.Close();
        }
        return Convert.ToBase64String(cipherTextBytes);
    }

    public string Decrypt(string encryptedText)
    {
        var cipherTextBytes = Convert.FromBase64String(encryptedText);
        var keyBytes = new Rfc2898DeriveBytes(PasswordHash, Encoding.ASCII.GetBytes(SaltKey)).GetBytes(256 / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC, Padding = PaddingMode.None };

        var decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(VIKey));
        var memoryStream = new MemoryStream(cipherTextBytes);
        var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        // Sized to the ciphertext, which with zero padding is at least as long as the plaintext.
        byte[] plainTextBytes = new byte[cipherTextBytes.Length];

        var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
        memoryStream.Close();
        cryptoStream.Close();
        // The returned count bounds the bytes decoded, and trailing 0 bytes from Encrypt's padding
        // are trimmed.
        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
    }
}
