/*
 * Shows one board cell, whose ID is the model's cell index. UpdatePiece redraws from XGameModel
 * and UpdatePieceBy from a given value, and both return the piece to the position recorded in
 * Awake. Showing a cell value of 0 hides the piece. A click raises ClickPiece with the ID and
 * brings the piece to the front.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class XUIPiece : MonoBehaviour
{
    public int ID;
    public Text m_textScore;
    public Image m_imageBackgroud;
    public Vector3 m_originLocation;
    /// <summary>
    /// Shared by all pieces and raised on each click, so the most recently clicked piece gets the
    /// highest sibling index, starting at 10.
    /// </summary>
    static int Index = 10;
    public Vector3 OriginLocation { get { return m_originLocation; } set { m_originLocation = value; } }
    public int Score
    {
        get { return int.Parse(m_textScore.text); }
        set
        {
            if (value == 0)
            {
                m_textScore.text = string.Empty;
                gameObject.SetActive(false);
            }
            else
            {
                m_textScore.text = value.ToString();
                gameObject.SetActive(true);
            }
        }
    }

    public Color BackgroundColor { set { m_imageBackgroud.color = value; } }

    public void UpdatePiece()
    {
        XGameModel model = XGameFacade.Instance.GetModel<XGameModel>();
        int point = model.GetPoint(ID);
        if (point == 0)
        {
            gameObject.SetActive(false);
            m_textScore.text = string.Empty;
        }
        else
        {
            gameObject.SetActive(true);
            m_textScore.text = point.ToString();
        }
        transform.position = m_originLocation;
    }

	public void UpdatePieceBy(int score, bool status)
	{
		// Visibility comes from status, not from score, so a piece with score 0 can stay visible
		// with blank text.
		gameObject.SetActive (status);
        if (score == 0)
        {
			m_textScore.text = string.Empty;
		} else {
			m_textScore.text = score.ToString ();
		}
        this.gameObject.transform.position = m_originLocation;
        // Scale is reset here too, unlike in UpdatePiece.
        this.gameObject.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// 棋子点击事件
    /// </summary>
    public void OnClick()
    {
        XController controller = XGameFacade.Instance.Controller;
        controller.SendEvent(XDefine.Event.ClickPiece, ID);
        transform.SetSiblingIndex(Index++);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void PlayAnimation()
    {
        Animation ani = gameObject.GetComponent<Animation>();
        // A running animation is left to finish rather than restarted.
        if (!ani.isPlaying)
        {
            ani.Play();
        }
    }

    private void Awake()
    {
        m_originLocation = transform.position;
    }
}
