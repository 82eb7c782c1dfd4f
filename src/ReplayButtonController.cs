/*
 * On click, starts a new game, reports it to AECanvas analytics, destroys this UI's root object,
 * and clears PlaySceneController.IsShowLayer.
 */
using UnityEngine;

public class ReplayButtonController : ButtonController
{
    protected override bool OnButtonClicked()
    {
        FindObjectOfType<PlaySceneController>().NewGame();
        FindObjectOfType<AECanvas>().AnalyticsStartNewGame();

        Destroy(transform.root.gameObject);

        PlaySceneController.IsShowLayer = false;

        return true;
    }
}
