using UnityEngine;

/// <summary>
/// Starts the game once the managers' Awake has run, and saves it when the app is paused.
/// </summary>
public class XGameMain : MonoBehaviour
{
    private void Start()
    {
        XGameFacade.Instance.StartUp();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            XGame.Controller.SendEvent("AppPause");
        }
    }
}
