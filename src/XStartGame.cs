/*
 * Handles the start screen buttons. Start replaces this panel with the play panel, and the menu
 * button pushes the language panel on top. The ranking button plays a click when sound is on and
 * opens the game center through the plugin SDK.
 */
using UnityEngine;
using XFramework;
using UnityEngine.UI;

public class XStartGame : XView
{
    public override void OnEnter(XContext context)
    {
		base.OnEnter(context);
    }

	public void OnStartGame()
	{
		XUIManager manager = XGameFacade.Instance.GetManager<XUIManager>();
		manager.PopAndPush("PlayGamePanel");
	}

    public void OnAchievementButtonClick()
    {
		XLog.Debug ("On Achievement Button Click");
    }

    public void OnRankingButtonClick()
    {
		if (XGame.Controller.GetModel<XGameModel> ().IsSoundCanPlay) {
			XGame.Controller.SendEvent ("PlayMusic", "buttonClick");
		}
		XGameFacade.Instance.GetManager<XPluginSDK>().OpenGameCenter ();
	}

	public void OnMenuButtonClick()
	{
		XGameFacade.Instance.GetManager<XUIManager>().Push("LanguagePanel");
	}
}
