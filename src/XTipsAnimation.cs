/*
 * Keeps two tiles, m_tip1 and m_tip2, showing the model's points at index 0 and 1, and animates
 * them through three sequences started by controller events. On OnStartMoveAnimaition, copies of
 * the tiles fly to a given piece and into tip1's slot while the model generates new points. On
 * ReplaceAnimation, two bottom images spin into the tip slots and then hand over their values. On
 * TransformBegin the tiles are passed on in a TransformAnimation event, and
 * TransformAnimationFinish writes their scores back to the model. Steps are linked by iTween
 * oncomplete callbacks on this object.
 */
using UnityEngine;
using XFramework;
using System.Collections;

public class XTipsAnimation : MonoBehaviour
{
    //小块背景动画
    public XUIPiece m_tip1;
    public XUIPiece m_tip2;
    public XUIPiece m_tip1Animation;
    public XUIPiece m_tip2Animation;
    public XUIPiece m_tip2Scale;

    public XUIPiece m_bottomImage1;
    public XUIPiece m_bottomImage2;

    // 数据模型
    private XGameModel m_model;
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

    private void Awake()
    {
        // Registered in Awake, unlike the other handlers, so it is already in place when any Start
        // method of the same scene load runs.
        XGame.Controller.RegisterEvent("ResetPrepPoints", ResetPrepPoints);
    }

    // Use this for initialization
    void Start()
    {
        XGame.Controller.RegisterEvent("TransformBegin", TransformBegin);
        XGame.Controller.RegisterEvent("OnStartMoveAnimaition", OnStartMoveAnimation);
        XGame.Controller.RegisterEvent(XDefine.Event.ReplaceAnimation, ReplaceAnimation);
        XGame.Controller.RegisterEvent(XDefine.Event.TransformAnimationFinish, TransformFinish);

        //初始化两个提示区的值
        m_tip1.Score = Model.GetPrepPoint(0);
        m_tip2.Score = Model.GetPrepPoint(1);
    }

    void OnDestroy()
    {
        // The controller outlives the scene, so a destroyed component takes its handlers back.
        XGame.Controller.RemoveEvent("ResetPrepPoints", ResetPrepPoints);
        XGame.Controller.RemoveEvent("TransformBegin", TransformBegin);
        XGame.Controller.RemoveEvent("OnStartMoveAnimaition", OnStartMoveAnimation);
        XGame.Controller.RemoveEvent(XDefine.Event.ReplaceAnimation, ReplaceAnimation);
        XGame.Controller.RemoveEvent(XDefine.Event.TransformAnimationFinish, TransformFinish);
    }

    void ResetPrepPoints(XEventParams args)
    {
        m_tip1.Score = Model.GetPrepPoint(0);
        m_tip2.Score = Model.GetPrepPoint(1);

        // The animation copies are updated too, so a later animation starts from the current
        // values.
        m_tip1Animation.Score = Model.GetPrepPoint(0);
        m_tip2Animation.Score = Model.GetPrepPoint(1);
        m_tip2Scale.Score = Model.GetPrepPoint(1);
    }

    //碎片动画开始
    void OnStartMoveAnimation(XEventParams args)
    {
        m_tip1.gameObject.SetActive(false);
        m_tip2.gameObject.SetActive(false);
        // The copies take the outgoing values before GeneratePrepPoint below changes the model.
        m_tip1Animation.Score = Model.GetPrepPoint(0);
        m_tip1Animation.gameObject.SetActive(true);
        m_tip2Animation.Score = Model.GetPrepPoint(1);
        m_tip2Animation.gameObject.SetActive(true);

        //获取要移动的碎片
        XUIPiece piece = args.GetArgv<XUIPiece>(0);

        //移动靠近的碎片
        iTween.MoveTo(m_tip1Animation.gameObject, piece.transform.position, 0.3f);
        Vector3 scaleVect1 = ScaleFactor(piece.gameObject, m_tip1Animation.gameObject);
        Hashtable hash1 = new Hashtable();
        hash1.Add("time", 0.3f);
        hash1.Add("scale", scaleVect1);
        hash1.Add("oncomplete", "AnimationMoveEnd1");
        hash1.Add("oncompletetarget", this.gameObject);
        iTween.ScaleTo(m_tip1Animation.gameObject, hash1);

        //移动另外一个碎片
        Vector3 scaleVect2 = ScaleFactor(m_tip1.gameObject, m_tip2.gameObject);
        Hashtable hash2 = new Hashtable();
        hash2.Add("time", 0.3f);
        // Tip2's copy moves into tip1's slot over the same 0.3 s, so both moves finish together.
        hash2.Add("position", m_tip1.transform.position);
        iTween.MoveTo(m_tip2Animation.gameObject, hash2);
        Hashtable hash3 = new Hashtable();
        hash3.Add("time", 0.3f);
        hash3.Add("scale", scaleVect2);
        hash3.Add("oncomplete", "AnimationMoveEnd2");
        hash3.Add("oncompletetarget", this.gameObject);
        iTween.ScaleTo(m_tip2Animation.gameObject, hash3);

        // Called after the copies took their values, so they keep the old ones while m_tip2Scale
        // and AnimationMoveEnd2 read the new ones.
        Model.GeneratePrepPoint();

        m_tip2Scale.SetActive(true);
        m_tip2Scale.Score = Model.GetPrepPoint(1);
        m_tip2Scale.PlayAnimation();
    }

    //碎片相似大小缩放比
    Vector3 ScaleFactor(GameObject obj1, GameObject obj2)
    {
        // Divides the first rect's x and y by the second's; for example, -50 over -100 gives 0.5.
        // A zero in the second rect gives an infinite or NaN scale.
        RectTransform rct1 = obj1.GetComponent<RectTransform>();
        RectTransform rct2 = obj2.GetComponent<RectTransform>();
        Vector3 scaleVect = new Vector3(rct1.rect.x / rct2.rect.x, rct1.rect.y / rct2.rect.y, 1);
        return scaleVect;
    }

    //碎片移动动画1完成
    void AnimationMoveEnd1()
    {
        // Clears the copy that landed on the piece and sends TipPieceMoveEnd to other listeners.
        m_tip1Animation.UpdatePieceBy(0, false);
        XGame.Controller.SendEvent("TipPieceMoveEnd");
    }
    //碎片移动动画2完成
    void AnimationMoveEnd2()
    {
        m_tip2Animation.SetActive(false);
        // Puts the copy back on tip2 at scale 1 for the next move, then shows the real tips with
        // the new points.
        m_tip2Animation.transform.position = m_tip2.transform.position;
        m_tip2Animation.transform.localScale = Vector3.one;

        m_tip2Scale.SetActive(false);
        m_tip2Scale.transform.localScale = Vector3.one;

        m_tip1.SetActive(true);
        m_tip2.SetActive(true);

        m_tip1.Score = Model.GetPrepPoint(0);
        m_tip2.Score = Model.GetPrepPoint(1);
    }

    //form localPosition twobottom to localPosition two
    void ReplaceAnimation(XEventParams args)
    {
        // The real tips stay hidden until ReplaceAnimationFinish.
        m_tip1.SetActive(false);
        m_tip2.SetActive(false);

        // The bottom images show the points that the replace click already reset before this
        // event.
        m_bottomImage1.UpdatePieceBy(Model.GetPrepPoint(0), true);
        m_bottomImage2.UpdatePieceBy(Model.GetPrepPoint(1), true);

        StartCoroutine(CrontabTween());
    }

    //碎片优先移动
    IEnumerator CrontabTween()
    {
        // The ratios are taken before the delay, from the tips' current rects.
        Vector3 scaleVect1 = ScaleFactor(m_tip1.gameObject, m_bottomImage1.gameObject);
        Vector3 scaleVect2 = ScaleFactor(m_tip2.gameObject, m_bottomImage2.gameObject);

        yield return new WaitForSeconds(0.1f);

        Hashtable hash = new Hashtable();
        hash.Add("time", 1f);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("position", m_tip1.transform.position);
        iTween.MoveTo(m_bottomImage1.gameObject, hash);
        iTween.ScaleTo(m_bottomImage1.gameObject, scaleVect1, 1f);

        // Rotating to z 1080 gives three full turns during the 1 s move.
        iTween.RotateTo(m_bottomImage1.gameObject, new Vector3(1, 1, 1080), 1f);

        yield return new WaitForSeconds(0.1f);

        // The second bottom image starts 0.1 s after the first.
        iTween.MoveTo(m_bottomImage2.gameObject, m_tip2.transform.position, 1f);
        iTween.ScaleTo(m_bottomImage2.gameObject, scaleVect2, 1f);

        // Only this rotation carries the callback, so ReplaceAnimationFinish runs once, when the
        // later image ends.
        iTween.RotateTo(m_bottomImage2.gameObject, iTween.Hash("z", 1080, "time", 1f, "oncomplete", "ReplaceAnimationFinish", "oncompletetarget", this.gameObject));
    }

    void ReplaceAnimationFinish()
    {
        m_bottomImage1.SetActive(false);
        m_bottomImage2.SetActive(false);

        m_bottomImage1.UpdatePieceBy(0, false);
        m_bottomImage2.UpdatePieceBy(0, false);

        //位置变身碎片
        m_tip1.UpdatePieceBy(Model.GetPrepPoint(0), true);
        m_tip2.UpdatePieceBy(Model.GetPrepPoint(1), true);
    }

    // 开始碎片变身动画
    void TransformBegin(XEventParams args)
    {
        m_tip1.SetActive(false);
        m_tip2.SetActive(false);
        // 变身动画
        XUIPiece animationPiece = args.GetArgv<XUIPiece>(1);

        // Copy 1 takes that piece's score and copy 2 takes the current point 0; TransformFinish
        // writes these two into the model in that order.
        m_tip1Animation.Score = animationPiece.Score;
        m_tip2Animation.Score = Model.GetPrepPoint(0);

        XGame.Controller.SendEvent(XDefine.Event.TransformAnimation, m_tip1Animation, animationPiece, m_tip2Animation, m_tip1);
    }

    void TransformFinish(XEventParams param)
    {
        //变身
        Model.UpdatePrepBlockPoints(m_tip1Animation.Score, m_tip2Animation.Score);

        // The tips read the model after the update above. The copies are then cleared and moved
        // onto the tips' rects for the next run.
        m_tip1.UpdatePieceBy(Model.GetPrepPoint(0), true);
        m_tip2.UpdatePieceBy(Model.GetPrepPoint(1), true);

        m_tip1Animation.UpdatePieceBy(0, false);
        m_tip2Animation.UpdatePieceBy(0, false);

        SetFrameTo(m_tip1Animation.gameObject, m_tip1.gameObject);
        SetFrameTo(m_tip2Animation.gameObject, m_tip2.gameObject);

        XUIManager uiManager = XGame.Facade.GetManager<XUIManager>();
        // Reopens raycasts once the transform has finished.
        uiManager.OpenRaycast();
    }

    /// <summary>
    /// Copies only sizeDelta and world position; scale and rotation stay as they were.
    /// </summary>
    void SetFrameTo(GameObject obj1, GameObject obj2)
    {
        RectTransform rct1 = obj1.GetComponent<RectTransform>();
        RectTransform rct2 = obj2.GetComponent<RectTransform>();
        rct1.sizeDelta = rct2.sizeDelta;
        rct1.position = rct2.position;
    }
}
