using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class XI18NLabel : UnityEngine.MonoBehaviour {

    public string m_key;

    /// <summary>
    /// Fills the text at start and again whenever the language changes.
    /// </summary>
    private void Start()
    {
        // The argument is unused, so null is passed.
        OnChangeLanguage(null);
        XGame.Controller.RegisterEvent(XDefine.Event.LanguageChange, OnChangeLanguage);
    }

    private void OnDestroy()
    {
        // The controller outlives the scene, so a destroyed component takes its handlers back.
        XGame.Controller.RemoveEvent(XDefine.Event.LanguageChange, OnChangeLanguage);
    }

    private void OnChangeLanguage(XFramework.XEventParams args)
    {
        string text = XGameFacade.Instance.GetManager<XFramework.XIl8NManager>().GetValueByKey(m_key);
        this.GetComponent<Text>().text = text;
    }

}
