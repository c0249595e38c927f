/*
 * Shows frames per second in a red 40-point label, recalculated every m_updateInterval seconds of
 * real time.
 */
using UnityEngine;

public class XShowFPS : MonoBehaviour {

	public float m_updateInterval = 0.5f;

	private float m_lastInterval;
	private int m_frames;
	private string m_frameFps = string.Empty;

	// Use this for initialization
	void Start () {
		this.m_lastInterval = Time.realtimeSinceStartup;
		this.m_frames = 0;
	}

	void OnGUI(){
		GUIStyle style = new GUIStyle();

		style.normal.background = null;
		style.normal.textColor = new Color(1.0f, 0.0f, 0.0f);
		style.fontSize = 40;

		GUILayout.Label ("FPS : " + m_frameFps, style);
	}

	// Update is called once per frame
	void Update () {
		m_frames++;

		if (Time.realtimeSinceStartup > m_lastInterval + m_updateInterval) {
			// Frames over elapsed real seconds: 31 frames in 0.52 seconds shows "59.62". Real time
			// ignores Time.timeScale, so a paused game still measures true rendering speed.
			m_frameFps = (m_frames / (Time.realtimeSinceStartup - m_lastInterval)).ToString ("f2");
			m_frames = 0;
			m_lastInterval = Time.realtimeSinceStartup;
		}
	}

}
