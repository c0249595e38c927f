/*
 * Runs the in-game menu overlay. On entry, its content scales up from zero while the backdrop
 * image fades in to 0.4 alpha. The exit button runs both in reverse, and ScaleEnd, which iTween
 * calls when the shrink finishes, pops the panel. The buttons toggle the sound setting, restart
 * the game, or switch to the start or help panel, and they play a click only when sound is on.
 */
using System.Collections;
using UnityEngine;
using XFramework;
using UnityEngine.UI;

public class XOverMainMenu : XView
{
	public GameObject m_image;
	public GameObject m_context;
	public Text m_audioText;

	private XGameModel m_model;
	private XGameModel Model
	{
		get
		{
			if (m_model == null) {
				m_model = XGameFacade.Instance.GetModel<XGameModel> ();
			}
			return m_model;
		}
	}

	public override void OnEnter(XContext context)
	{
		base.OnEnter(context);
		ShowText();
		m_context.transform.localScale = Vector3.zero;
		iTween.ScaleTo(m_context, iTween.Hash("scale", Vector3.one, "time", 0.5f));
		StartCoroutine(CrontabColor(0.5f, true));
	}

	public void OnAudioClick()
	{
		// The click plays only when switching sound on; switching it off saves 0 silently.
		if (!Model.IsSoundCanPlay) {
			XGame.Controller.SendEvent ("PlayMusic", "buttonClick");
			PlayerPrefs.SetInt ("key_sound", 1);
		} else {
			PlayerPrefs.SetInt ("key_sound", 0);
		}
		ShowText ();
	}

	public void OnRestartClick()
	{
		XDataModel model = XGameFacade.Instance.Controller.GetModel<XDataModel>();
		// Clears the undo history and its stored copy before the board is reset and listeners are
		// told to replay.
		model.ResetMapData();
		Model.ResetBlockPoints ();
		if (Model.IsSoundCanPlay) {
			XGame.Controller.SendEvent ("PlayMusic", "buttonClick");
		}
		XController controller = XGameFacade.Instance.Controller;
		controller.SendEvent (XDefine.Event.RePlayGame);
		// Pops this menu directly, without the closing animation.
		XGameFacade.Instance.GetManager<XUIManager> ().Pop ();
	}

    public void OnMainPanelClick()
    {
		if (Model.IsSoundCanPlay) {
			XGame.Controller.SendEvent ("PlayMusic", "buttonClick");
		}
        XUIManager manager = XGameFacade.Instance.GetManager<XUIManager>();
        manager.PopAndPush("StartGamePanel");
    }

    public void OnHelpPanel()
    {
		if (Model.IsSoundCanPlay) {
			XGame.Controller.SendEvent ("PlayMusic", "buttonClick");
		}
        XUIManager manager = XGame.Facade.GetManager<XUIManager>();
        manager.PopAndPush("HelpPanel");
		iTween.ScaleTo (m_context, iTween.Hash ("scale", Vector3.zero, "time", 0.5f, "oncomplete", "ScaleEnd", "oncompletetarget", gameObject));
		StartCoroutine (CrontabColor (0.5f, false));
    }

	public void OnExitClick()
	{
		if (Model.IsSoundCanPlay) {
			XGame.Controller.SendEvent ("PlayMusic", "buttonClick");
		}
		iTween.ScaleTo(m_context, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "oncomplete", "ScaleEnd", "oncompletetarget", gameObject));
		StartCoroutine(CrontabColor(0.5f, false));
	}

	/// <summary>
	/// Alpha moves linearly between 0 and factor; with totalTime 0.5 and time 0.25, it is 0.2 in
	/// either direction. The loop stops as soon as time reaches totalTime, so the target alpha is
	/// set once more afterwards.
	/// </summary>
	IEnumerator CrontabColor(float totalTime, bool isOpen)
	{
		float time = 0f;
		Image image = m_image.GetComponent<Image>();
		float factor = 0.4f;

		Color color = image.color;

		while (time < totalTime) 
		{
			color = image.color;

			if (isOpen) {
				color.a = time * factor / totalTime;
			} else {
				color.a = (totalTime - time) * factor / totalTime;
			}

			image.color = color;
			time += Time.deltaTime;
			yield return null;
		}

		color = image.color;

		if (isOpen) { 
			color.a = factor;
		} else {
			color.a = 0f;
		}

		image.color = color;
	}

	void ScaleEnd()
	{
		XUIManager manager = XGameFacade.Instance.GetManager<XUIManager>();
		manager.Pop();
	}


	void ShowText()
	{
		// GetInt defaults to 0 here, so a missing key shows the closed label.
		int volume = PlayerPrefs.GetInt ("key_sound");
		XIl8NManager il8n = XGameFacade.Instance.GetManager<XIl8NManager>();
		if (volume == 1) {
			m_audioText.text = il8n.ValueByKey ("VolumeOpen");
		} else {
			m_audioText.text = il8n.ValueByKey ("VolumeClose");
		}
	}
}
