/*
 * Shows AdMob banner and interstitial ads through the IAds interface, using ad unit ids stored by
 * the Android setters. For a banner or full-screen type, Show destroys the ad held in the matching
 * field, builds a new one and requests an ad for it. A banner is placed at the requested position,
 * while an interstitial shows itself from its loaded handler. Hide acts only on the banner, and
 * Load only logs a warning. Init only checks that both ids are set, so the setters are expected to
 * run before Init and Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using XFramework;

/// <summary>
/// Google AdMob<BR/>
/// https://www.assetstore.unity3d.com/en/#!/content/81951
/// </summary>
public class XAdMob : IAds
{
    #region Fields
    /// <summary>
    /// Holds the banner from the latest Show; each Show call destroys it and replaces it with a
    /// newly created banner.
    /// </summary>
    private BannerView m_bannerView;
    /// <summary>
    /// Holds the interstitial from the latest Show; each Show call destroys it and replaces it.
    /// </summary>
    private InterstitialAd m_interstitial;
    #endregion Fields

    #region Properties
    /// <summary>
    /// Banner广告Id
    /// </summary>
    public string BannerAdId{ get; private set; }

    /// <summary>
    /// 插屏广告Id
    /// </summary>
    public string InterstitialAdId{ get; private set; }
    #endregion Propreties

    #region Public Methods
    /// <summary>
    /// 设置iOS平台的Banner广告Id
    /// </summary>
    public void SetIOSBannerAdId(string adId)
    {
    }

    /// <summary>
    /// 设置Android平台的Banner广告Id
    /// </summary>
    public void SetAndroidBannerAdId(string adId)
    {
        BannerAdId = adId;
    }

    /// <summary>
    /// 设置iOS平台的插屏广告Id
    /// </summary>
    public void SetIOSInterstitialAdId(string adId)
    {
    }

    /// <summary>
    /// 设置Andriod平台的插屏广告Id
    /// </summary>
    public void SetAndroidInterstitialAdId(string adId)
    {
        InterstitialAdId = adId;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // An empty or null id only logs an error without throwing, so Show still runs afterward
        // with whatever ids are set.
        if (string.IsNullOrEmpty(BannerAdId) || string.IsNullOrEmpty(InterstitialAdId))
        {
            XLog.Error("<Ad>AdMob Id not config.");
        }
    }

    /// <summary>
    /// 预加载广告
    /// </summary>
    /// <param name="adsType">Ads类型</param>
    public void Load(EAdsType adsType, EAdsPos adsPos)
    {
        // Nothing is preloaded here, because Show issues a fresh request on every call.
        XLog.Warn("<Ad>Load {0} not support", adsType);
    }
    
    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="adsType">Ads类型</param>
    public void Show(EAdsType adsType, EAdsPos adsPos)
    {
        // Banner and FullScreen each request a new ad; any other type only logs a warning.
        switch(adsType)
        {
            case EAdsType.Banner:
                RequestBanner(adsPos);
                break;
            case EAdsType.FullScreen:
                RequestInterstitial();
                break;
            default:
                XLog.Warn("<Ad>Show {0} not support!", adsType);
                break;
        }
    }

    /// <summary>
    /// 隐藏广告
    /// </summary>
    /// <param name="adsType">Ads类型</param>
    public void Hide(EAdsType adsType)
    {
        switch(adsType)
        {
            case EAdsType.Banner:
                // The field stays null until the first banner Show, so an earlier Hide does
                // nothing; the banner is hidden, not destroyed, and the next Show replaces it.
                if (m_bannerView != null)
                {
                    m_bannerView.Hide();
                }
                break;
            default:
                XLog.Warn("<Ad>Hide {0} not support!", adsType);
                break;
        }
    }
    #endregion Public Methods

    #region Private Methods
    private void RequestBanner(EAdsPos adsPos)
    {
        // The previous banner is destroyed before a new one is built, since the field tracks only
        // one banner.
        if (m_bannerView != null)
        {
            m_bannerView.Destroy();
        }
        // The size is always AdSize.Banner, and ConvertPosition picks the position; for example,
        // EAdsPos.Bottom gives AdPosition.Bottom.
        var bannerView = new BannerView(BannerAdId, AdSize.Banner, ConvertPosition(adsPos));            
        var adRequest = new AdRequest.Builder().Build();
        bannerView.LoadAd(adRequest);
        // Storing the new banner lets Hide and the next Show act on it.
        m_bannerView = bannerView;
    }

    private void RequestInterstitial()
    {
        if (m_interstitial != null)
        {
            // Unsubscribing before Destroy keeps the old interstitial's loaded event from calling
            // the handler, which shows whatever m_interstitial holds at that moment.
            m_interstitial.OnAdLoaded -= OnHandleInterstitialAdLoaded;
            m_interstitial.Destroy();
        }
        var interstitial = new InterstitialAd(InterstitialAdId);
        // The handler is attached before LoadAd, so it can show the ad as soon as loading
        // finishes.
        interstitial.OnAdLoaded += OnHandleInterstitialAdLoaded;
        var adRequest = new AdRequest.Builder().Build();
        interstitial.LoadAd(adRequest);
        m_interstitial = interstitial;
    }

    private void OnHandleBannerAdLoaded(object sender, EventArgs args)
    {
        if (m_bannerView != null)
        {
            m_bannerView.Show();
        }
    }

    /// <summary>
    /// The handler shows the ad in m_interstitial rather than the sender, so it acts on the
    /// interstitial stored by the latest request.
    /// </summary>
    private void OnHandleInterstitialAdLoaded(object sender, EventArgs args)
    {
        if (m_interstitial != null)
        {
            m_interstitial.Show();
        }
    }

    private AdPosition ConvertPosition(EAdsPos adsPos)
    {
        // Top is the fallback, so any EAdsPos other than Top, Bottom or Center maps to
        // AdPosition.Top.
        var adPosition = AdPosition.Top;
        switch(adsPos)
        {
            case EAdsPos.Top:
                adPosition = AdPosition.Top;
                break;
            case EAdsPos.Bottom:
                adPosition = AdPosition.Bottom;
                break;
            case EAdsPos.Center:
                adPosition = AdPosition.Center;
                break;
        }
        return adPosition;
    }
    #endregion Private Methods
}
