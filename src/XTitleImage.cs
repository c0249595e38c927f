/*
 * Colours a title image by its score: setting Score stores it, gets the colour from
 * XGameModel.GetColorByPoint, applies it to this object's Image and writes the number into the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class XTitleImage : MonoBehaviour
{
    public Text text;

    Color bkColor;

    // Model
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

    private int m_score;
    public int Score
    {
        // Returns the last value set; until a value is set it returns 0, and the colour and text
        // stay as they were.
        get
        {
            return m_score;
        }
        set
        {
            m_score = value;

            bkColor = Model.GetColorByPoint(m_score);

            Image bk = this.gameObject.GetComponent<Image>();
            bk.color = bkColor;

            text.text = m_score.ToString();
        }
    }
}
