/*
 * Boots the game through a lazily created singleton facade. StartUp initialises the managers,
 * registers the supported languages and installs the ad, analytics and game-center plugins. It
 * then shows a top banner, registers the two models and only then pushes the play panel, so the
 * models are registered before the first panel appears.
 */
using System.Timers;
using UnityEngine;
using XFramework;

public class XGameFacade : XFacade
{
	private static XGameFacade m_instance;

	public override void StartUp()
	{
		XGame.InitManager();
		XIl8NManager il8n = GetManager<XIl8NManager>();
		il8n.AddSupport(SystemLanguage.English);
		il8n.AddSupport(SystemLanguage.Chinese);
		il8n.AddSupport(SystemLanguage.ChineseSimplified);
		il8n.AddSupport(SystemLanguage.ChineseTraditional);
		InitPlugin();
		XPluginSDK xSDK = Instance.GetManager<XPluginSDK> ();
		xSDK.ShowAds(EAdsType.Banner, EAdsPos.Top);
		Controller.RegisterModel<XGameModel>();
		Controller.RegisterModel<XDataModel>();
		XUIManager manager = GetManager<XUIManager>();
		manager.Push("PlayGamePanel");
	}

	private void InitPlugin()
	{
		// Runs before StartUp's ShowAds call, so the banner request finds an ad plugin with its
		// IDs set.
		XPluginSDK xSDK = Instance.GetManager<XPluginSDK> ();
		XAdMob xad = new XAdMob ();
		xad.SetIOSBannerAdId ("YOUR_IOS_BANNER_AD_UNIT_ID");
		xad.SetAndroidBannerAdId ("YOUR_ANDROID_BANNER_AD_UNIT_ID");
		xad.SetIOSInterstitialAdId ("YOUR_IOS_INTERSTITIAL_AD_UNIT_ID");
		xad.SetAndroidInterstitialAdId ("YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID");
		xSDK.Add(xad);
		xSDK.Add(new XFirebaseAnalytics());
		xSDK.Add (new XTalkingDataAnalytics ("YOUR_TALKINGDATA_APP_ID", "GooglePlay"));
		xSDK.Add (new XEditorGameCenter ());
	}

    /// <summary>
    /// GameManager的实例
    /// </summary>
    public static XGameFacade Instance
    {
        get
        {
            // The first access creates the instance and runs InitFramework; later accesses return
            // the same object.
            if (m_instance == null) 
			{
                m_instance = new XGameFacade();
                m_instance.InitFramework();
			}
            return m_instance;
        }
    }
}
