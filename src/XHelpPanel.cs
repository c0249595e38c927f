/*
 * Help view whose OnExit pops the top view off the UI manager.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;

public class XHelpPanel : XView
{
    public XHelpPanel()
    {
    }

    public void OnExit()
    {
        var mgr = XGameFacade.Instance.GetManager<XUIManager>();
        mgr.Pop();
    }
}
