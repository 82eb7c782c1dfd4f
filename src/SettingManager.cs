/*
 * Static settings store: the sound and confirm-answer flags live in a line-based text file, and
 * the Facebook ID lives in PlayerPrefs. The static constructor loads the file once, before the
 * class is first used. Each toggle flips a flag and rewrites the whole file at once.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SettingManager
{
    private const string FacebookIDKey = "FacebookID";
    private const string SettingsFilename = "Settings.txt";
    /// <summary>
    /// A line is found by Contains on these keywords, but only an exact match with the value 1
    /// counts as on.
    /// </summary>
    private const string SoundKeyword = "sound = ";
    private const string ConfirmKeyword = "confirmAnswer = ";
    public static bool IsSoundOn;
    public static bool EnableGameMusic;
    public static bool IsConfirmAnswer;

    static SettingManager()
    {
        EnableGameMusic = true;
        LoadSettings();
    }

    private static void LoadSettings()
    {
        var filePath = PathUtility.Combine(Application.persistentDataPath, SettingsFilename);
        if (File.Exists(filePath))
        {
            var settings = FileUtility.ReadAllLines(filePath);
            // Every line is checked against both keys, so if a key appears twice, the last line
            // wins.
            foreach (var setting in settings)
            {
                CheckSoundOn(setting);
                CheckConfirmAnswer(setting);
            }
        }
        else
        {
            // With no file, both flags default to on and the file is created.
            IsSoundOn = true;
            IsConfirmAnswer = true;
            SaveSettings();
        }
    }

    private static void CheckSoundOn(string setting)
    {
        if (setting.Contains(SoundKeyword))
        {
            // A line that contains the keyword but differs in any way, such as a trailing space,
            // turns sound off.
            if (setting == "sound = 1")
            {
                IsSoundOn = true;
            }
            else
            {
                IsSoundOn = false;
            }
        }
    }

    private static void CheckConfirmAnswer(string setting)
    {
        if (setting.Contains(ConfirmKeyword))
        {
            if (setting == "confirmAnswer = 1")
            {
                IsConfirmAnswer = true;
            }
            else
            {
                IsConfirmAnswer = false;
            }
        }
    }

    private static void SaveSettings()
    {
        var filePath = PathUtility.Combine(Application.persistentDataPath, SettingsFilename);
        var settingList = new List<string>();
        // With no file, both lines are written as 1 whatever the flags hold; LoadSettings calls
        // this only after setting both to true.
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
            var sound = IsSoundOn ? "sound = 1" : "sound = 0";
            var confirm = IsConfirmAnswer ? "confirmAnswer = 1" : "confirmAnswer = 0";
            settingList.Add(sound);
            settingList.Add(confirm);
        }
        else
        {
            var sound = "sound = 1";
            var confirm = "confirmAnswer = 1";
            settingList.Add(sound);
            settingList.Add(confirm);
        }
        FileUtility.WriteAllLines(filePath, settingList.ToArray());
    }

    public static void ToggleSoundSettings()
    {
        IsSoundOn = !IsSoundOn;
        SaveSettings();
    }

    public static void ToggleConfirmAnswerSetting()
    {
        IsConfirmAnswer = !IsConfirmAnswer;
        SaveSettings();
    }

    public static string GetFacebookID()
    {
        return PlayerPrefs.GetString(FacebookIDKey, string.Empty);
    }

    public static void SaveFacebookID(string facebookID)
    {
        PlayerPrefs.SetString(FacebookIDKey, facebookID);
        // Save writes PlayerPrefs to disk now rather than at quit.
        PlayerPrefs.Save();
    }
}
