/*
 * Fades a UI graphic's alpha back and forth forever from a coroutine started in Start, ramping
 * linearly over m_timeDelth seconds and then reversing.
 */
using UnityEngine;
using System.Collections;
using XFramework;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// X 透明度渲染动画。
/// </summary>
public class XTweenAlpha : MonoBehaviour
{
    /// <summary>
    /// 受控的 UI 对象。
    /// </summary>
    public MaskableGraphic m_eventObject = null;

    /// <summary>
    /// 在此时间内完成一次 “ 实体 -> 透明 ” 或 “ 透明 -> 实体 ” 渲染,之后切换方向
    /// </summary>
    public float m_timeDelth = 1f;

    /// <summary>
    /// 初始从实体织透明化的方向(true)
    /// </summary>
    public bool m_initDirection = true;

    void Start()
    {
        StartCoroutine(CrontabTween());
    }

    IEnumerator CrontabTween()
    {
        float alpha = m_eventObject.color.a;
        bool direction = m_initDirection;
        float time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            if( direction )
            {
                // With m_timeDelth 1, after 0.25 s the fade-out sets alpha to 0.75 and the fade-in
                // sets it to 0.25; the clamp keeps it within 0 to 1 on a long frame.
                alpha = Mathf.Max(0, 1 - time / m_timeDelth);
            }
            else
            {
                alpha = Mathf.Min(1, time / m_timeDelth);
            }
            Color color = m_eventObject.color;
            color.a = alpha;
            m_eventObject.color = color;
            if ( time >= m_timeDelth )
            {
                direction = !direction;
                // Overshoot is dropped when time resets, so each half lasts at least m_timeDelth.
                time = 0f;
            }
            yield return null;
        }
    }
}
