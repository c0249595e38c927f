/*
 * Runs the in-game skill buttons (shatter, transform, replace and back) and the animation that
 * shows newly unlocked skills. Button states come from the counts in XGameModel and XDataModel
 * each time the CheckSkillButtons event fires. Click handlers send controller events that other
 * components act on. Unless the intro panel is pushed, they then have the data model take a
 * snapshot. Shatter and transform toggle: the first press lifts the button and locks the others,
 * and the second lowers it. The unlock animation runs from AnimationMove to CrontabCheckButtons as
 * a chain of coroutines and iTween oncomplete callbacks, which share m_list and m_originImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

// 游戏里用到的技能按钮
public class XPlaySkillButtons : MonoBehaviour
{
    //碎片破碎
    public Button m_shatterButton;
    // 块块变身
    public Button m_transformButton;
    // 起始方块顺移
    public Button m_replaceButton;
    // 返回按钮
    public Button m_backButton;

    //mask
    public GameObject m_maskImage;
    //open image
    public GameObject m_openImage;
    //屏蔽按钮
    public GameObject m_shatterImage;

    public GameObject m_transformImage;

    public GameObject m_replaceImage;

    /// <summary>
    /// A flag is true while its own click handler has raised its button; ResetSkillButtons lowers
    /// any raised button and clears the flag.
    /// </summary>
    private bool m_isShatterClick = false;
    private bool m_isTransformClick = false;
    private bool m_isReplaceClick = false;

    /// <summary>
    /// Local position of the light-ball image, saved when the unlock animation starts and restored
    /// in ButtonAnimationEnd.
    /// </summary>
    private Vector3 m_originImage;

    //particle
    public ParticleSystem m_particle1;
    public ParticleSystem m_particle2;

    //光球动画本体
    public GameObject m_image;

    /// <summary>
    /// Skill ids from the last AnimationMove event, where 1 is shatter, 2 transform and 3 replace;
    /// later animation steps read it again.
    /// </summary>
    private List<int> m_list;

    // Model
    private XGameModel m_model;
    /// <summary>
    /// Fetched on first use and then cached.
    /// </summary>
    private XGameModel Model
    {
        get
        {
            if (m_model == null)
            {
                m_model = XGameFacade.Instance.GetModel<XGameModel>();
            }
            return m_model;
        }
    }

    private void Start()
    {
        // 初始化控制器
        XController controller = XGameFacade.Instance.Controller;

        //注册事件
        controller.RegisterEvent(XDefine.Event.CheckSkillButtons, CheckSkillButtons);
        controller.RegisterEvent(XDefine.Event.ResetSkillButtons, ResetSkillButtons);

        controller.RegisterEvent("AnimationMove", AnimationMove);
        controller.RegisterEvent("IntroButtonClick", OnIntroButtonClick);

        // Sets the buttons from the current counts at once rather than waiting for the first
        // event.
        CheckSkillButtons(null);

        m_isShatterClick = false;
        m_isTransformClick = false;
        m_isReplaceClick = false;
    }

    private void OnDestroy()
    {
        // The controller outlives the scene, so a destroyed component takes its handlers back.
        XController controller = XGameFacade.Instance.Controller;
        controller.RemoveEvent(XDefine.Event.CheckSkillButtons, CheckSkillButtons);
        controller.RemoveEvent(XDefine.Event.ResetSkillButtons, ResetSkillButtons);
        controller.RemoveEvent("AnimationMove", AnimationMove);
        controller.RemoveEvent("IntroButtonClick", OnIntroButtonClick);
    }

    // 技能按钮按下
    public void OnShaterredButtonClick()
    {
        // Each press flips the state, so presses alternate between starting and stopping shatter
        // mode.
        m_isShatterClick = !m_isShatterClick;

        if (m_isShatterClick)
        {
            if (Model.IsSoundCanPlay)
            {
                XGame.Controller.SendEvent("PlayMusic", "buttonClick");
            }
            // 广播碎片破碎事件
            XController controller = XGameFacade.Instance.Controller;
            // The 1 tells listeners which skill the shake is for; transform sends 2.
            controller.SendEvent(XDefine.Event.ShakePieces, 1);
            iTween.MoveAdd(m_shatterButton.gameObject, iTween.Hash("y", 2f));

            // While shatter is active the other two skills are locked; the back button keeps its
            // state.
            m_replaceButton.interactable = false;
            m_transformButton.interactable = false;
        }
        else
        {
            XController controller = XGameFacade.Instance.Controller;
            controller.SendEvent(XDefine.Event.StopShakePieces);

            iTween.MoveAdd(m_shatterButton.gameObject, iTween.Hash("y", -2f));

            // Re-enables the other buttons, but only those whose counts allow it.
            XGame.Controller.SendEvent(XDefine.Event.CheckSkillButtons);
        }

        // Outside the intro panel the data model takes a snapshot; while the intro panel is
        // pushed, FinishMoveAnimation with 0 is sent instead.
        if (!Model.IsPushIntroPanel)
        {
            XDataModel dataModel = XGameFacade.Instance.Controller.GetModel<XDataModel>();
            dataModel.Snapshot();
        }
        else
        {
            XGame.Controller.SendEvent("FinishMoveAnimation", 0);
        }
    }

    // 技能按钮按下
    public void OnTransformButtonClick()
    {
        // Same toggle as shatter, but it uses shake type 2 and locks the shatter and replace
        // buttons while active.
        m_isTransformClick = !m_isTransformClick;

        if (m_isTransformClick)
        {
            if (Model.IsSoundCanPlay)
            {
                XGame.Controller.SendEvent("PlayMusic", "buttonClick");
            }

            // 广播变身事件
            XController controller = XGameFacade.Instance.Controller;
            controller.SendEvent(XDefine.Event.ShakePieces, 2);
            iTween.MoveAdd(m_transformButton.gameObject, iTween.Hash("y", 2f));

            m_replaceButton.interactable = false;
            m_shatterButton.interactable = false;
        }
        else
        {
            XController controller = XGameFacade.Instance.Controller;
            controller.SendEvent(XDefine.Event.StopShakePieces);

            iTween.MoveAdd(m_transformButton.gameObject, iTween.Hash("y", -2f));

            XGame.Controller.SendEvent(XDefine.Event.CheckSkillButtons);
        }

        if (!Model.IsPushIntroPanel)
        {
            XDataModel dataModel = XGameFacade.Instance.Controller.GetModel<XDataModel>();
            dataModel.Snapshot();
        }
        else
        {
            XGame.Controller.SendEvent("FinishMoveAnimation", 0);
        }
    }

    // 技能按钮按下
    public void OnReplaceButtonClick()
    {
        if (Model.IsSoundCanPlay)
        {
            XGame.Controller.SendEvent("PlayMusic", "buttonClick");
        }

        // Not a toggle. The model is changed before the events, so the ReplaceAnimation handler in
        // XTipsAnimation reads the reset points, and CheckSkillButtons sees the reduced count.
        Model.ReduceReplaceCount();
        Model.ResetPrepBlockPoints();

        // 广播起始方块顺移事件
        XController controller = XGameFacade.Instance.Controller;
        controller.SendEvent(XDefine.Event.ReplaceAnimation);
        controller.SendEvent(XDefine.Event.CheckSkillButtons);

        if (!Model.IsPushIntroPanel)
        {
            XDataModel dataModel = XGameFacade.Instance.Controller.GetModel<XDataModel>();
            dataModel.Snapshot();
        }
        else
        {
            XGame.Controller.SendEvent("FinishMoveAnimation", 0);
        }
    }

    // 返回钮
    public void OnBackButtonClick()
    {
        XDataModel dataModel = XGameFacade.Instance.Controller.GetModel<XDataModel>();
        // Does nothing when CanReturn is false; the click sound plays only after a return.
        if (dataModel.CanReturn)
        {
            XController controller = XGameFacade.Instance.Controller;
            controller.SendEvent(XDefine.Event.OnReturnGameStatus);
            controller.SendEvent(XDefine.Event.CheckSkillButtons);

            if (Model.IsSoundCanPlay)
            {
                XGame.Controller.SendEvent("PlayMusic", "buttonClick");
            }
        }
    }


    //光球动画移动
    [ContextMenu("PlayAnimation")]
    void AnimationMove(XEventParams args)
    {
        //存储动画图片位置
        m_originImage = m_image.transform.localPosition;

        //获取弹出的权限按钮列表
        m_list = args.GetArgv<List<int>>(0);

        //粒子生成在屏幕中心
        Vector3 screenPos = Camera.main.WorldToScreenPoint(m_image.transform.position);
        // The image's own screen position is cast back as a ray, so particle 1 appears where that
        // ray first hits a collider within 100 units; with no hit it does not play.
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 100f))
        {
            m_particle1.transform.position = hitInfo.point;
            m_particle1.Play();
        }

        //播放光球小动画
        Animation anim = m_image.GetComponent<Animation>();
        // The animation starts here; CrontabStarMove waits 1 s for it before moving the image.
        anim.Play();
        //显示光球背景
        m_openImage.SetActive(true);

        //开始移动
        StartCoroutine(CrontabStarMove());
    }

    /// <summary>
    /// After 1 s, swaps the open image for the mask. It then tweens the image to the screen centre
    /// over 2 s while scaling it to 8. The scale tween's completion calls AnimationEnd on this
    /// object.
    /// </summary>
    IEnumerator CrontabStarMove()
    {
        //小动画等待时间
        yield return new WaitForSeconds(1f);
            
        //光球背景
        m_maskImage.SetActive(true);

        m_openImage.SetActive(false);

        //获取屏幕坐标
        Hashtable hash1 = new Hashtable();
        // Screen centre, for example (540, 960) on a 1080x1920 screen; the image's world z is
        // passed as the camera distance that ScreenToWorldPoint uses.
        Vector3 vect = new Vector3(Screen.width / 2f, Screen.height / 2f, m_image.transform.position.z);
        hash1.Add("time", 2f);
        hash1.Add("position", Camera.main.ScreenToWorldPoint(vect));
        //开始移动
        iTween.MoveTo(m_image, hash1);

        Hashtable hash2 = new Hashtable();
        hash2.Add("time", 2f);
        // iTween finds the oncomplete method by name on oncompletetarget, so a renamed
        // AnimationEnd would no longer be called.
        hash2.Add("oncomplete", "AnimationEnd");
        hash2.Add("oncompletetarget", this.gameObject);
        hash2.Add("scale", new Vector3(8.0f, 8.0f, 8.0f));
        iTween.ScaleTo(m_image, hash2);
    }

    //光球动画结束
    void AnimationEnd()
    {
        // Particle 2 is placed by a ray from the screen centre and plays only if that ray hits a
        // collider within 100 units.
        Vector3 vect = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Ray ray2 = Camera.main.ScreenPointToRay(vect);
        RaycastHit hitInfo2;
        if (Physics.Raycast(ray2, out hitInfo2, 100f))
        {
            m_particle2.transform.position = hitInfo2.point;
            m_particle2.Play();
        }

        // Stays hidden until ButtonAnimationEnd shows it again at its saved position.
        m_image.SetActive(false);

        //按钮动画移动
        StartCoroutine(CrontabButtonMove());
    }

    //每个技能按钮在中心汇聚
    IEnumerator CrontabButtonMove()
    {
        yield return new WaitForSeconds(0.1f);

        if (Model.IsSoundCanPlay)
        {
            XGame.Controller.SendEvent("PlayMusic", "cheer2");
        }

        // Shows the image for each unlocked skill id; ids other than 1, 2 and 3 are ignored.
        foreach (int i in m_list)
        {
            //显示屏蔽按钮图片
            if (i == 1)
            {
                m_shatterImage.SetActive(true);
            }
            if (i == 2)
            {
                m_transformImage.SetActive(true);
            }
            if (i == 3)
            {
                m_replaceImage.SetActive(true);
            }
        }
        yield return new WaitForSeconds(0.5f);

        // With more than one skill unlocked, the images move but only the last one, replace or else
        // transform, carries the completion callback, so ButtonAnimationEnd runs once; a hidden
        // image's tween never runs. With one skill, that skill's own image carries the callback.
        if (m_list.Count > 1)
        {
            bool withReplace = m_list.Contains(3);
            //移动动画
            iTween.MoveTo(m_shatterImage.gameObject, m_shatterButton.transform.position, 1f);
            if (withReplace)
            {
                iTween.MoveTo(m_transformImage.gameObject, m_transformButton.transform.position, 1f);
            }
            Hashtable hash3 = new Hashtable();
            // Example: the list {1, 2} has no 3, so the transform image goes to the transform
            // button with the callback; {1, 2, 3} gives it to the replace image.
            hash3.Add("position", (withReplace ? m_replaceButton : m_transformButton).transform.position);
            hash3.Add("oncomplete", "ButtonAnimationEnd");
            hash3.Add("oncompletetarget", this.gameObject);
            hash3.Add("time", 1f);
            iTween.MoveTo(withReplace ? m_replaceImage : m_transformImage, hash3);
        }
        else
        {
            // With one id, its image moves linearly to its button in 1 s and carries the callback.
            // With an empty list no tween starts, so ButtonAnimationEnd and the button shake never
            // run.
            foreach (int i in m_list)
            {
                //移动动画
                if (i == 1)
                {
                    Hashtable hash = new Hashtable();
                    hash.Add("time", 1f);
                    hash.Add("oncompletetarget", this.gameObject);
                    hash.Add("oncomplete", "ButtonAnimationEnd");
                    hash.Add("easeType", iTween.EaseType.linear);
                    hash.Add("position", m_shatterButton.transform.position);
                    iTween.MoveTo(m_shatterImage, hash);
                } if (i == 2)
                {
                    Hashtable hash = new Hashtable();
                    hash.Add("time", 1f);
                    hash.Add("oncompletetarget", this.gameObject);
                    hash.Add("oncomplete", "ButtonAnimationEnd");
                    hash.Add("easeType", iTween.EaseType.linear);
                    hash.Add("position", m_transformButton.transform.position);
                    iTween.MoveTo(m_transformImage, hash);
                }
                if (i == 3)
                {
                    Hashtable hash = new Hashtable();
                    hash.Add("time", 1f);
                    hash.Add("oncompletetarget", this.gameObject);
                    hash.Add("oncomplete", "ButtonAnimationEnd");
                    hash.Add("easeType", iTween.EaseType.linear);
                    hash.Add("position", m_replaceButton.transform.position);
                    iTween.MoveTo(m_replaceImage, hash);
                }
            }
        }
    }

    //按钮动画结束
    void ButtonAnimationEnd()
    {
        // Resets the light ball for the next run: it returns to its saved position and grows from
        // 0.1 to full size over 1 s.
        m_image.transform.localPosition = m_originImage;
        m_image.transform.localScale = Vector3.one;

        m_image.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        iTween.ScaleTo(m_image.gameObject, Vector3.one, 1f);

        m_image.SetActive(true);
        //取消光球mask
        m_maskImage.SetActive(false);
        // Tells other listeners the unlock animation has finished.
        XGame.Controller.SendEvent("OnSevenAnimationFinish");

        //隐藏屏蔽按钮图片
        m_shatterImage.SetActive(false);
        m_transformImage.SetActive(false);
        m_replaceImage.SetActive(false);

        // Moves the skill images off their buttons by a shared offset. Example: a transform button
        // at local x -150 and this object at local y -400 give (150, 400, 0), so a shatter button
        // at (-300, 0) puts its image at (-150, 400).
        Vector3 offset = new Vector3(Mathf.Abs(m_transformButton.transform.localPosition.x), Mathf.Abs(this.transform.localPosition.y), 0);

        Vector3 v3 = m_shatterButton.transform.localPosition;
        v3 += offset;
        m_shatterImage.transform.localPosition = v3;

        v3 = m_transformButton.transform.localPosition + offset;
        m_transformImage.transform.localPosition = v3;

        v3 = m_replaceButton.transform.localPosition + offset;
        m_replaceImage.transform.localPosition = v3;

        StartCoroutine(CrontabCheckButtons());
    }

    //按钮振动效果后DoSomething
    IEnumerator CrontabCheckButtons()
    {
        // Refreshes the buttons first, so the unlocked ones are already enabled when they shake.
        CheckSkillButtons(null);

        yield return new WaitForSeconds(0.1f);

        // Each unlocked button moves up 1 unit over 0.1 s and then down by the same amount, ending
        // where it started.
        if (m_list.Contains(1))
        {
            iTween.MoveAdd(m_shatterButton.gameObject, new Vector3(0, 1f, 0), 0.1f);
        }
        if (m_list.Contains(2))
        {
            iTween.MoveAdd(m_transformButton.gameObject, new Vector3(0, 1f, 0), 0.1f);
        }
        if (m_list.Contains(3))
        {
            iTween.MoveAdd(m_replaceButton.gameObject, new Vector3(0, 1f, 0), 0.1f);
        }

        yield return new WaitForSeconds(0.1f);

        if (m_list.Contains(1))
        {
            iTween.MoveAdd(m_shatterButton.gameObject, new Vector3(0, -1f, 0), 0.1f);
        }
        if (m_list.Contains(2))
        {
            iTween.MoveAdd(m_transformButton.gameObject, new Vector3(0, -1f, 0), 0.1f);
        }
        if (m_list.Contains(3))
        {
            iTween.MoveAdd(m_replaceButton.gameObject, new Vector3(0, -1f, 0), 0.1f);
        }
    }

    /// <summary>
    /// Each button is enabled only when its count is above 0. Its child Text shows "X" plus the
    /// count only above 1, so 3 shows "X3" while 1 or 0 shows nothing. The back button uses
    /// XDataModel.ReturnCount the same way.
    /// </summary>
    void CheckSkillButtons(XEventParams param)
    {
        // 碎片破碎
        if (Model.ShatteredCount > 0)
        {
            m_shatterButton.interactable = true;
        }
        else
        {
            m_shatterButton.interactable = false;
        }
        // 碎片破碎
        Text text = m_shatterButton.GetComponentInChildren<Text>();
        if (Model.ShatteredCount > 1)
        {
            text.text = string.Format("{0}{1}", "X", Model.ShatteredCount);
        }
        else
        {
            text.text = string.Empty;
        }

        // 块块变身
        if (Model.TransformCount > 0)
        {
            m_transformButton.interactable = true;
        }
        else
        {
            m_transformButton.interactable = false;
        }

        // 块块变身
        text = m_transformButton.GetComponentInChildren<Text>();
        if (Model.TransformCount > 1)
        {
            text.text = string.Format("{0}{1}", "X", Model.TransformCount);
        }
        else
        {
            text.text = string.Empty;
        }

        // 起始方块顺移
        if (Model.ReplaceCount > 0)
        {
            m_replaceButton.interactable = true;
        }
        else
        {
            m_replaceButton.interactable = false;
        }

        // 起始方块顺移
        text = m_replaceButton.GetComponentInChildren<Text>();
        if (Model.ReplaceCount > 1)
        {
            text.text = string.Format("{0}{1}", "X", Model.ReplaceCount);
        }
        else
        {
            text.text = string.Empty;
        }

        // 返回上一步
        XDataModel dataModel = XGameFacade.Instance.GetModel<XDataModel>();
        if (dataModel.ReturnCount > 0)
        {
            m_backButton.interactable = true;
        }
        else
        {
            m_backButton.interactable = false;
        }

        // 返回上一步
        text = m_backButton.GetComponentInChildren<Text>();
        if (dataModel.ReturnCount > 1)
        {
            text.text = string.Format("{0}{1}", "X", dataModel.ReturnCount);
        }
        else
        {
            text.text = string.Empty;
        }
    }

    /// <summary>
    /// Lowers each raised button by the 2 units its click added and clears its flag, so a later
    /// click starts from the lowered state.
    /// </summary>
    void ResetSkillButtons(XEventParams param)
    {
        if (m_isReplaceClick)
        {
            m_isReplaceClick = false;

            iTween.MoveAdd(m_replaceButton.gameObject, iTween.Hash("y", -2f));
        }
        if (m_isTransformClick)
        {
            m_isTransformClick = false;

            iTween.MoveAdd(m_transformButton.gameObject, iTween.Hash("y", -2f));
        }
        if (m_isShatterClick)
        {
            m_isShatterClick = false;
            iTween.MoveAdd(m_shatterButton.gameObject, iTween.Hash("y", -2f));
        }

        XController controller = XGameFacade.Instance.Controller;
        // Sent through the controller, so every CheckSkillButtons listener refreshes, not only
        // this one.
        controller.SendEvent(XDefine.Event.CheckSkillButtons);
    }

    //打开开始界面
    public void OnOpenStartView()
    {
        if (Model.IsSoundCanPlay)
        {
            XGame.Controller.SendEvent("PlayMusic", "buttonClick");
        }

        XUIManager uiManager = XGameFacade.Instance.GetManager<XUIManager>();
        // Pushes onto the same UI manager that XOverLanguage pops from.
        uiManager.Push("GameMenuPanel");
    }

    void OnIntroButtonClick(XEventParams args)
    {
        // Lets intro content press a skill by event: -1 is shatter, -2 transform and -3 replace;
        // any other value is ignored.
        int type = args.GetArgv<int>(0);
        if (type == -1)
        {
            OnShaterredButtonClick();
        }
        else if (type == -2)
        {
            OnTransformButtonClick();
        }
        else if (type == -3)
        {
            OnReplaceButtonClick();
        }
    }
}
