/*
 * Sends Firebase Analytics events from a single GameObject that survives scene loads. Start begins
 * an asynchronous Firebase dependency check, and a successful check runs InitializeFirebase, which
 * configures session rules and sets firebaseInitialized. Every public Analytics method checks that
 * flag and silently drops its event while it is false. The custom and impression events first wait
 * in a coroutine, so the flag is read only after the delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;
using Firebase.Unity.Editor;

public class AECanvas : MonoBehaviour
{
    private static AECanvas instance;
    protected bool firebaseInitialized = false;
    /// <summary>
    /// Holds the result of the dependency check; it stays UnavailableOther until the check
    /// completes.
    /// </summary>
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    // Use this for initialization
    void Start()
    {
        // The callback runs only after the check completes, so the scene-persistence block below
        // executes before Firebase is ready.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                InitializeFirebase();
            }
            else {
                Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });

        // ---- To keep this game object across scenes ------
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second copy loaded by a later scene removes itself, so only the first instance
            // stays alive across scenes.
            Destroy(gameObject);
        }
        // ---- End of To keep this game object across scenes ------
    }

    void InitializeFirebase() {

        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        // Sessions shorter than 10 seconds are not counted, and a session ends after 30 minutes of
        // inactivity.
        FirebaseAnalytics.SetMinimumSessionDuration(new TimeSpan(0, 0, 10));
        FirebaseAnalytics.SetSessionTimeoutDuration(new TimeSpan(0, 30, 0));
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);

        FirebaseApp app = FirebaseApp.DefaultInstance;

        // NOTE: You'll need to replace this url with your Firebase App's database
        // path in order for the database connection to work correctly in editor.
        FirebaseEditorExtensions.SetEditorDatabaseUrl(app, "https://your-project-id.firebaseio.example/");
        // A database URL from the app's options replaces the placeholder set just above.
        if (app.Options.DatabaseUrl != null)
            FirebaseEditorExtensions.SetEditorDatabaseUrl(app, app.Options.DatabaseUrl);
        firebaseInitialized = true;
    }

    public void AnalyticsLeaderboard()
    {
        if (firebaseInitialized)
        {
            FirebaseAnalytics.LogEvent("SCENE_LEADERBOARD");
        }
    }

    public void AnalyticsPlay()
    {
        if (firebaseInitialized)
        {
            FirebaseAnalytics.LogEvent("SCENE_PLAY");
        }
    }

    public void AnalyticsStartNewGame()
    {
        if (firebaseInitialized)
        {
            FirebaseAnalytics.LogEvent("START_NEW_GAME");
        }
    }

    public void AnalyticsLoginFB()
    {
        if (firebaseInitialized)
        {
            FirebaseAnalytics.LogEvent("LOGIN_FACEBOOK");
        }
    }

    public void AnalyticsCustomEvent()
    {
        StartCoroutine(CustomEventRoutine());
    }

    IEnumerator CustomEventRoutine()
    {
        // Waits two seconds before reading the flag, so an event requested while the check is
        // still running can still be logged.
        yield return new WaitForSeconds(2);
        if(firebaseInitialized)
        {
            FirebaseAnalytics.LogEvent("fbe", General.fbe_key, General.fbe_value);
        }
    }

    public void AnalyticsImpressionsEvent(string app, string pos)
    {
        // For example, app "x" and pos "top" log "IMPS_x_top" after two seconds.
        StartCoroutine(ImpressionsEventRoutine("IMPS_" + app + "_" + pos, 2));
    }

    IEnumerator ImpressionsEventRoutine(string eventName, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (firebaseInitialized)
        {
            FirebaseAnalytics.LogEvent(eventName);
        }
    }

    public void AnalyticsClicksEvent(string app, string pos)
    {
        if (firebaseInitialized)
        {
            // Unlike impressions, clicks are not delayed and are lost if Firebase is not ready
            // yet.
            FirebaseAnalytics.LogEvent("CLICKS_" + app + "_" + pos);
        }
    }

}
