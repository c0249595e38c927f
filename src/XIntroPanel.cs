/*
 * Runs a scripted tutorial over the game board, with m_step, shared by OnClick,
 * OnFinishMoveAnimation and CrontabStop, marking the current entry of m_tapIndexes. BuildBoard
 * moves an animated highlight box and a hand pointer onto the step's target. OnClick consumes the
 * step, blocks raycasts and sends the matching intro event. The FinishMoveAnimation event then
 * reopens raycasts and shows the next step, or, once every step is consumed, records the intro as
 * over, shows a welcome panel for a second and pops the view. Awake must fill the step list before
 * OnEnter reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class XIntroPanel : XView
{
    public GameObject m_introHandler;
    public GameObject m_introBox;
    public GameObject m_imageObj;
    public GameObject m_gameObject1;
    public GameObject m_gameObject2;
    public GameObject m_gameObject3;
    public GameObject m_gameObject4;
    public GameObject m_welcomePanel;

    IList<XUIPiece> m_pieces;
    IList<Image> m_images;

    /// <summary>
    /// m_tapIndexes drives the tutorial: a value of 0 or more is a piece index, -1 to -3 highlight
    /// m_gameObject2 to m_gameObject4, and -4 runs a timed pause.
    /// </summary>
    IList<int> m_tapIndexes;
    IList<int> m_board;
    /// <summary>
    /// Index into m_tapIndexes of the step being shown; OnClick advances it when a step is
    /// consumed, and CrontabStop advances it past a -4 pause.
    /// </summary>
    int m_step;

    XGameModel m_model;

    private XGameModel Model { get { if (m_model == null) { m_model = XGameFacade.Instance.GetModel<XGameModel>(); } return m_model; } }

    public XIntroPanel()
    {
    }

    private void Awake()
    {
        // Fourteen steps. Entry 12 (value 9) is handled as a piece tap: at m_step 12 BuildBoard
        // highlights the piece rather than its image, and OnClick sends IntroClickPiece for it.
        m_tapIndexes = new List<int>();
        m_tapIndexes.Add(6);
        m_tapIndexes.Add(9);
        m_tapIndexes.Add(3);
        m_tapIndexes.Add(2);
        m_tapIndexes.Add(6);
        m_tapIndexes.Add(-1);
        m_tapIndexes.Add(0);
        m_tapIndexes.Add(-3);
        m_tapIndexes.Add(-4);
        m_tapIndexes.Add(5);
        m_tapIndexes.Add(9);
        m_tapIndexes.Add(-2);
        m_tapIndexes.Add(9);
        m_tapIndexes.Add(5);
    }

    private void Start()
    {
        XGame.Controller.RegisterEvent("FinishMoveAnimation", OnFinishMoveAnimation);
    }

    private void OnDestroy()
    {
        // The controller outlives the scene, so a destroyed component takes its handlers back.
        XGame.Controller.RemoveEvent("FinishMoveAnimation", OnFinishMoveAnimation);
    }

    public override void OnEnter(XContext context)
    {
        base.OnEnter(context);

        // GetComponentsInChildren includes an Image on m_imageObj itself and skips inactive
        // children, so BuildBoard's index into this list depends on that hierarchy.
        m_images = m_imageObj.GetComponentsInChildren<Image>();

        // Only direct children of the active GameCenter object that carry an XUIPiece are
        // collected, in hierarchy order, which is the order step values index into; each piece's
        // current position is saved as its origin.
        GameObject border = GameObject.Find("GameCenter");
        m_pieces = new List<XUIPiece>();

        foreach (Transform frame in border.transform)
        {
            XUIPiece piece = frame.GetComponent<XUIPiece>();
            if (piece != null)
            {
                piece.m_originLocation = piece.transform.position;
                m_pieces.Add(piece);
            }
        }

        m_step = 0;
        BuildBoard(m_tapIndexes[m_step]);
    }

    private void BuildBoard(int index)
    {
        if (index >= 0)
        {
            RectTransform baseRect;
            // Positive targets highlight the matching image, except at m_step 12; index 0 and step
            // 12 use the piece's own rect.
            if (index > 0 && m_step != 12)
            {
                Image img = m_images[index];
                baseRect = img.GetComponent<RectTransform>();
            }
            else
            {
                XUIPiece piece = m_pieces[index];
                baseRect = piece.GetComponent<RectTransform>();
            }
            RectTransform rect = m_introBox.GetComponent<RectTransform>();
            m_introBox.SetActive(true);
            rect.sizeDelta = baseRect.sizeDelta;
            rect.position = baseRect.position;

            Animation animation = m_introBox.GetComponent<Animation>();
            animation.Play();

            XUIPiece item = m_pieces[index];
            RectTransform handlerRect = item.GetComponent<RectTransform>();
            // The hand sits a quarter width right of the piece and half its height plus 30 below
            // it, e.g. a 120 by 120 piece gives an offset of (30, -90).
            Vector3 vec = new Vector3(handlerRect.sizeDelta.x / 4.0f, -(handlerRect.sizeDelta.y / 2.0f + 30.0f), 0.0f);
            m_introHandler.transform.localEulerAngles = Vector3.zero;
            m_introHandler.SetActive(true);
            m_introHandler.transform.localPosition = item.transform.localPosition + vec;
        }
        else
        {
            // Button and pause steps turn the hand 120 degrees about z. Buttons place it half the
            // width plus 20 right and half the height plus 50 up, e.g. (120, 90) for a 200 by 80
            // button. Values below -4 only change the rotation.
            m_introHandler.transform.localEulerAngles = new Vector3(0, 0, 120);
            if (index == -1)
            {
                RectTransform rect = m_gameObject2.GetComponent<RectTransform>();
                RectTransform newRect = m_introBox.GetComponent<RectTransform>();
                m_introBox.SetActive(true);
                newRect.sizeDelta = rect.sizeDelta;
                newRect.position = rect.position;

                Animation animation = m_introBox.GetComponent<Animation>();
                animation.Play();

                RectTransform handRect = m_gameObject2.GetComponent<RectTransform>();
                Vector3 vec = new Vector3(handRect.sizeDelta.x / 2.0f + 20.0f, handRect.sizeDelta.y / 2.0f + 50.0f, 0.0f);
                m_introHandler.SetActive(true);
                m_introHandler.transform.localPosition = m_gameObject2.transform.localPosition + vec;
            }
            else if (index == -2)
            {
                RectTransform rect = m_gameObject3.GetComponent<RectTransform>();
                RectTransform newRect = m_introBox.GetComponent<RectTransform>();
                m_introBox.SetActive(true);
                newRect.sizeDelta = rect.sizeDelta;
                newRect.position = rect.position;

                Animation animation = m_introBox.GetComponent<Animation>();
                animation.Play();

                RectTransform handRect = m_gameObject3.GetComponent<RectTransform>();
                Vector3 vec = new Vector3(handRect.sizeDelta.x / 2.0f + 20.0f, handRect.sizeDelta.y / 2.0f + 50.0f, 0.0f);
                m_introHandler.SetActive(true);
                m_introHandler.transform.localPosition = m_gameObject3.transform.localPosition + vec;
            }
            else if (index == -3)
            {
                RectTransform rect = m_gameObject4.GetComponent<RectTransform>();
                RectTransform newRect = m_introBox.GetComponent<RectTransform>();
                m_introBox.SetActive(true);
                newRect.sizeDelta = rect.sizeDelta;
                newRect.position = rect.position;

                Animation animation = m_introBox.GetComponent<Animation>();
                animation.Play();

                RectTransform handRect = m_gameObject4.GetComponent<RectTransform>();
                Vector3 vec = new Vector3(handRect.sizeDelta.x / 2.0f + 20.0f, handRect.sizeDelta.y / 2.0f + 50.0f, 0.0f);
                m_introHandler.SetActive(true);
                m_introHandler.transform.localPosition = m_gameObject4.transform.localPosition + vec;
            }
            else if (index == -4)
            {
                // The pause advances itself through CrontabStop instead of waiting for a tap.
                StartCoroutine(CrontabStop());
            }
        }
    }

    public void OnClick()
    {
        if (m_step >= m_tapIndexes.Count)
        {
            return;
        }

        // Post-increment: index is the step just consumed and m_step now names the next one, so
        // m_step == Count - 1 below means entry 12 was consumed.
        int index = m_tapIndexes[m_step++];

        var manager = XGameFacade.Instance.GetManager<XUIManager>();
        // Input stays blocked until OnFinishMoveAnimation or a coroutine reopens raycasts.
        manager.CloseRaycast();

        // Positive values other than entry 12 send IntroClick, negative values send
        // IntroButtonClick, and 0 or entry 12 send IntroClickPiece; each event carries the step
        // value.
        if (index > 0 && m_step != m_tapIndexes.Count - 1)
        {
            XGame.Controller.SendEvent("IntroClick", index);
        }
        else if (index < 0)
        {
            XGame.Controller.SendEvent("IntroButtonClick", index);
        }
        else if (index == 0)
        {
            XGame.Controller.SendEvent("IntroClickPiece", index);
        }
        else if (m_step == (m_tapIndexes.Count - 1))
        {
            XGame.Controller.SendEvent("IntroClickPiece", index);
        }
        m_introBox.SetActive(false);
        Animation animation = m_introBox.GetComponent<Animation>();
        animation.Stop();
        m_introHandler.SetActive(false);
    }

    private void OnFinishMoveAnimation(XEventParams args)
    {
        XUIManager manager = XGameFacade.Instance.GetManager<XUIManager>();
        manager.OpenRaycast();

        // After the final tap m_step equals Count (14), which ends the tutorial.
        if (m_step == m_tapIndexes.Count)
        {
            Model.UpdateIntroOver(true);
            Model.IsPushIntroPanel = false;
            Model.UpdateSevenMultiple(Model.MaxPoint);

            XGame.Facade.Controller.GetModel<XDataModel>().Snapshot();

            XGame.PluginsSDK.LogEvent("IntroClose", new Dictionary<string, object>() { });
            StartCoroutine(CrontabWelcome());
        }
        else if (m_step > m_tapIndexes.Count)
        {
            return;
        }
        else
        {
            // A null first argument shows the next step at once; any other value delays it by
            // CrontabWait's 0.1 seconds.
            if (args.GetArgv(0) == null)
            {
                int index = m_tapIndexes[m_step];
                BuildBoard(index);
            }
            else
            {
                StartCoroutine(CrontabWait(m_tapIndexes[m_step]));
            }
        }
    }

    IEnumerator CrontabWelcome()
    {
        m_welcomePanel.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        m_welcomePanel.SetActive(false);

        XUIManager uiMgr = XGameFacade.Instance.GetManager<XUIManager>();
        // Pops the top view once the welcome panel has shown for one second.
        uiMgr.Pop();
    }

    IEnumerator CrontabWait(int index)
    {
        var manager = XGameFacade.Instance.GetManager<XUIManager>();
        // Input is blocked for the 0.1 second gap, so no tap lands before the next target appears.
        manager.CloseRaycast();

        yield return new WaitForSeconds(0.1f);
        manager.OpenRaycast();

        BuildBoard(index);
    }

    IEnumerator CrontabStop()
    {
        var manager = XGameFacade.Instance.GetManager<XUIManager>();
        // Input stays blocked for the whole pause: 1.5 seconds idle, then m_gameObject1
        // highlighted for 1 second.
        manager.CloseRaycast();

        yield return new WaitForSeconds(1.5f);
        RectTransform rect1 = m_gameObject1.GetComponent<RectTransform>();

        RectTransform rect = m_introBox.GetComponent<RectTransform>();
        m_introBox.SetActive(true);
        rect.sizeDelta = rect1.sizeDelta;
        rect.position = rect1.position;

        Animation animation = m_introBox.GetComponent<Animation>();
        animation.Play();

        yield return new WaitForSeconds(1.0f);

        animation.Stop();
        m_introBox.SetActive(false);
        // The pre-increment steps past the -4 entry itself, e.g. from m_step 8 (the pause) to 9,
        // whose value 5 is shown next.
        BuildBoard(m_tapIndexes[++m_step]);

        manager.OpenRaycast();
    }
}
