// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api). An ad service is not rebuilt:
// no ad is ever shown; each call writes one console line saying what it did, with which ad unit id
// and position. An interstitial reports itself loaded on the frame after LoadAd, as a real load
// finishes later.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        Center
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly string m_adUnitId;
        private readonly AdPosition m_position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_adUnitId = adUnitId;
            m_position = position;
            Console.WriteLine("[ads] banner {0} ({1}x{2}) placed at {3}", adUnitId, adSize.Width, adSize.Height, position);
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ads] banner {0} at {1}: ad requested (stand-in: no ad is shown)", m_adUnitId, m_position);
        }

        public void Show()
        {
            Console.WriteLine("[ads] banner {0} at {1}: show", m_adUnitId, m_position);
        }

        public void Hide()
        {
            Console.WriteLine("[ads] banner {0} at {1}: hide", m_adUnitId, m_position);
        }

        public void Destroy()
        {
            Console.WriteLine("[ads] banner {0} at {1}: destroyed", m_adUnitId, m_position);
        }
    }

    public class InterstitialAd
    {
        private readonly string m_adUnitId;
        private bool m_destroyed;

        public InterstitialAd(string adUnitId)
        {
            m_adUnitId = adUnitId;
            Console.WriteLine("[ads] interstitial {0} created", adUnitId);
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ads] interstitial {0}: ad requested", m_adUnitId);
            EngineLoop.NextFrame(() =>
            {
                if (m_destroyed)
                {
                    return;
                }
                Console.WriteLine("[ads] interstitial {0}: loaded", m_adUnitId);
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public void Show()
        {
            Console.WriteLine("[ads] interstitial {0}: show (stand-in: no ad is shown)", m_adUnitId);
        }

        /// <summary>
        /// A destroyed interstitial finishes no load.
        /// </summary>
        public void Destroy()
        {
            m_destroyed = true;
            Console.WriteLine("[ads] interstitial {0}: destroyed", m_adUnitId);
        }
    }
}
