/*
 * Sets the game language from a clicked button: the button's name is turned into a SystemLanguage,
 * the manager takes it, listeners get LanguageChange, and the top UI page is popped.
 */
using UnityEngine;
using UnityEngine.UI;

public class XOverLanguage : XFramework.XView
{
    //游戏结束窗体
    public GameObject mainMenu;

    //语言菜单
    public void OnLanguageButtonClick(Button button)
    {
        XFramework.XIl8NManager il8nManager = XGameFacade.Instance.GetManager<XFramework.XIl8NManager>();
        SystemLanguage language = il8nManager.LanguageByString(button.name);
        il8nManager.Language = language;

        XFramework.XController controller = XGameFacade.Instance.Controller;
        // Sent before the pop, so listeners update while this panel is still open.
        controller.SendEvent(XDefine.Event.LanguageChange);

        OnExitButtonClick();
    }

    //返回一页  
    public void OnExitButtonClick()
    {
        XFramework.XUIManager uiManager = XGameFacade.Instance.GetManager<XFramework.XUIManager>();
        uiManager.Pop();
    }

}
