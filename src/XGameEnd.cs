/*
 * Game-over view that, on entry, fills each finished-board piece with its stored points, refreshes
 * the current and best scores, sometimes shows a full-screen ad and submits the best score. It
 * then clears block points and map data for the next game. Its two buttons replace the panel on
 * the UI stack and send RePlayGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class XGameEnd : XView
{
    public Text m_text;
    public Text m_scroe;
    public Text m_historyScore;

    IList<XUIPiece> m_pieces;
    XGameModel m_model;

    private XGameModel Model { get { if (m_model == null) { m_model = XGameFacade.Instance.GetModel<XGameModel>(); } return m_model; } }

    public XGameEnd()
    {
    }

    public override void OnEnter(XContext context)
    {
        base.OnEnter(context);

        // Runs before ResetBlockPoints below, because the rebuild reads each piece's points
        // through GetPoint.
        OnGameOverRebuild();

        // Random.Range with int bounds excludes 100, so only 51 to 99 pass: a 49 in 100 chance.
        if (Random.Range(0, 100) > 50)
        {
            var sdk = XGameFacade.Instance.GetManager<XPluginSDK>();
            sdk.ShowAds(EAdsType.FullScreen, EAdsPos.Top);
        }

        var mgr = XGameFacade.Instance.GetManager<XIl8NManager>();
        m_text.text = mgr.ValueByKey("OverSlogan");
        XGameFacade.Instance.GetManager<XPluginSDK>().AddGameCenterScore("Score", Model.MaxHistoryScore);

        Model.ResetBlockPoints();
        XGameFacade.Instance.Controller.GetModel<XDataModel>().ResetMapData();
    }

    private void OnGameOverRebuild()
    {
        m_scroe.text = Model.MaxScore.ToString();

        // GameObject.Find returns null unless an active object has this name, so the border must
        // be active when the view enters. Only its direct children carrying an XUIPiece are
        // filled.
        GameObject border = GameObject.Find("FinishGameBorder");
        foreach (Transform frame in border.transform)
        {
            XUIPiece piece = frame.GetComponent<XUIPiece>();
            if (piece != null)
            {
                int value = Model.GetPoint(piece.ID);
                if (value == 0)
                {
                    piece.Score = 0;
                }
                else
                {
                    piece.Score = value;
                }
            }
        }

        Model.UpdateHistoryScore();

        // Set again after UpdateHistoryScore, so both labels show the values it leaves.
        m_scroe.text = Model.MaxScore.ToString();
        m_historyScore.text = Model.MaxHistoryScore.ToString();
    }

    public void OnMainPageButtonClick()
    {
        if (Model.IsSoundCanPlay)
        {
            XGame.Controller.SendEvent("PlayMusic", "buttonClick");
        }

        var uiMgr = XGameFacade.Instance.GetManager<XUIManager>();
        uiMgr.PopAndPush("StartGamePanel");

        var controller = XGameFacade.Instance.Controller;
        controller.SendEvent(XDefine.Event.RePlayGame);
    }

    public void OnRePlayGameButtonClick()
    {
        if (Model.IsSoundCanPlay)
        {
            XGame.Controller.SendEvent("PlayMusic", "buttonClick");
        }

        var uiMgr = XGameFacade.Instance.GetManager<XUIManager>();
        uiMgr.PopAndPush("PlayGamePanel");

        var controller = XGameFacade.Instance.Controller;
        controller.SendEvent(XDefine.Event.RePlayGame);
    }
}
