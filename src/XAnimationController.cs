/*
 * Plays effects requested through game events: a particle placed where a camera ray through a
 * piece meets a collider, and a transform in which two pieces take on the frames of two others and
 * tween back to their stored origins. Handlers are registered with the shared controller in Start
 * and removed in OnDestroy, and the end of the transform is announced as TransformAnimationFinish.
 */
using UnityEngine;
using XFramework;

public class XAnimationController : MonoBehaviour
{
    public XAnimationController()
    {
    }

    private void Start()
    {
        var controller = XGameFacade.Instance.Controller;
        controller.RegisterEvent(XDefine.Event.ParticleAnimation, ParticlePlay);
        controller.RegisterEvent(XDefine.Event.TransformAnimation, TransformPiece);
    }

    private void OnDestroy()
    {
        // The controller outlives the scene, so a destroyed component takes its handlers back.
        var controller = XGameFacade.Instance.Controller;
        controller.RemoveEvent(XDefine.Event.ParticleAnimation, ParticlePlay);
        controller.RemoveEvent(XDefine.Event.TransformAnimation, TransformPiece);
    }

    private void ParticlePlay(XEventParams param)
    {
        XUIPiece piece = param.GetArgv<XUIPiece>(0);
        var particle = param.GetArgv<ParticleSystem>(1);

        // The piece is projected to the screen and cast back out as a camera ray, so the effect
        // lands on the first collider behind it within 100 units; without a hit the particle
        // neither moves nor plays.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(piece.transform.position);
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100f))
        {
            particle.transform.position = hit.point;
            if (!particle.isPlaying) { particle.Play(); }
        }
    }

    private void TransformPiece(XEventParams param)
    {
        XUIPiece piece1 = param.GetArgv<XUIPiece>(0);
        XUIPiece piece2 = param.GetArgv<XUIPiece>(1);
        XUIPiece piece3 = param.GetArgv<XUIPiece>(2);
        XUIPiece piece4 = param.GetArgv<XUIPiece>(3);

        // The ratios are taken before SetFrameTo, which copies the second piece's size onto the
        // first and would change the rect they are read from.
        Vector3 scale1 = ScaleVector(piece1.gameObject, piece2.gameObject);
        Vector3 scale2 = ScaleVector(piece3.gameObject, piece4.gameObject);
        piece1.SetActive(true);
        piece3.SetActive(true);
        SetFrameTo(piece1.gameObject, piece2.gameObject);
        SetFrameTo(piece3.gameObject, piece4.gameObject);

        iTween.MoveTo(piece1.gameObject, piece1.m_originLocation, 0.3f);
        iTween.MoveTo(piece3.gameObject, piece3.m_originLocation, 0.3f);
        iTween.ScaleTo(piece1.gameObject, iTween.Hash("scale", scale1, "time", 0.3f));
        // Only this tween reports back, by calling TransformComplete on this GameObject; both
        // pairs last 0.3 seconds, so the one callback stands for both.
        iTween.ScaleTo(piece3.gameObject, iTween.Hash("scale", scale2, "time", 0.3f, "oncomplete", "TransformComplete"
            , "oncompletetarget", this.gameObject));
    }

    private void SetFrameTo(GameObject obj1, GameObject obj2)
    {
        RectTransform rect1 = obj1.GetComponent<RectTransform>();
        RectTransform rect2 = obj2.GetComponent<RectTransform>();
        rect1.sizeDelta = rect2.sizeDelta;
        rect1.position = rect2.position;
    }

    private Vector3 ScaleVector(GameObject obj1, GameObject obj2)
    {
        RectTransform rect1 = obj1.GetComponent<RectTransform>();
        RectTransform rect2 = obj2.GetComponent<RectTransform>();
        Vector3 to = new Vector3();
        // Divides rect x and y, each rect's lower-left corner relative to its pivot, so with equal
        // pivots this is a size ratio: centred widths 100 and 200 give -50 / -100 = 0.5. A zero
        // divisor gives infinity or NaN.
        to.x = rect1.rect.x / rect2.rect.x;
        to.y = rect1.rect.y / rect2.rect.y;
        to.z = 1.0f;
        return to;
    }

    private void TransformComplete()
    {
        var controller = XGameFacade.Instance.Controller;
        controller.SendEvent(XDefine.Event.TransformAnimationFinish);
    }
}
