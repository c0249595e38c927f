/*
 * Routes game calls to plugin objects: one ads plugin, one game-center plugin and one store, where
 * a later Add replaces the earlier one, plus lists of analytics and crash-report plugins that each
 * call fans out to. Each Add overload except the store's calls the plugin's Init before keeping
 * it. Ads and game-center calls are guarded by an IsNull check on the stored plugin. The lists are
 * created in Init, which XManager runs from Awake, so analytics and crash plugins can only be
 * added after that.
 */
using UnityEngine;
using System.Collections;
using XFramework;
using System.Collections.Generic;

namespace XFramework
{
    public class XPluginSDK : XManager
    {
        private IAds m_ads;
        private IList<IAnalytics> m_analyticsList;
        private IList<ICrash> m_crashList;
        private IStore m_store;
        private IGameCenter m_gameCenter;
        
        public override void Init()
        {
            m_analyticsList = new List<IAnalytics>();
            m_crashList = new List<ICrash>();
        }

        /// <summary>
        /// 添加广告插件
        /// </summary>
        public void Add( IAds ads )
        {
            // Init runs before the plugin is stored, so an Init that throws leaves the previous
            // ads plugin in place.
            ads.Init();
            m_ads = ads;
        }

        /// <summary>
        /// 加载广告
        /// </summary>
        /// <param name="adsType"></param>
        /// <param name="adsPos"></param>
        public void Load( EAdsType adsType, EAdsPos adsPos )
        {
            if (!m_ads.IsNull())
            {
                m_ads.Load(adsType, adsPos);
            }
        }

        /// <summary>
        /// 显示广告
        /// </summary>
        /// <param name="adsType"></param>
        /// <param name="adsPos"></param>
        public void ShowAds( EAdsType adsType, EAdsPos adsPos )
        {
            // The debug line is written before the check, so it appears even when the call is then
            // skipped.
            XLog.Debug("Show Ads : {0}", adsType);
            if (!m_ads.IsNull())
            {
                m_ads.Show(adsType, adsPos);
            }
        }

        /// <summary>
        /// 隐藏横幅广告
        /// </summary>
        public void HideAds( EAdsType adsType )
        {
            if (!m_ads.IsNull())
            {
                m_ads.Hide(adsType);
            }
        }

        /// <summary>
        /// 添加统计插件
        /// </summary>
        public void Add(IAnalytics analytics)
        {
            analytics.Init();
            m_analyticsList.Add(analytics);
        }

        public void StartSession()
        {
            // Plugins are called in the order they were added; a plugin that throws stops the ones
            // after it.
            for (int i = 0; i < m_analyticsList.Count; i++)
            {
                m_analyticsList[i].StartSession();
            }
        }

        public void StopSession()
        {
            for (int i = 0; i < m_analyticsList.Count; i++)
            {
                m_analyticsList[i].StopSession();
            }
        }

        public void LogEvent( string eventId, Dictionary<string, object> param )
        {
            for (int i = 0; i < m_analyticsList.Count; i++)
            {
                // The same parameter dictionary instance is passed to every plugin.
                m_analyticsList[i].LogEvent(eventId, param);
            }
        }

        public void Add( ICrash crash )
        {
            crash.Init();
            m_crashList.Add(crash);
        }

        /// <summary>
        /// 错误异常统计
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public void ReportException( string message, string exception )
        {
            for (int i = 0; i < m_crashList.Count; i++)
            {
                m_crashList[i].Report(message, exception);
            }
        }

        /// <summary>
        /// Game Center
        /// </summary>
        public void Add( IGameCenter gameCenter )
        {
            gameCenter.Init();
            m_gameCenter = gameCenter;
        }

        /// <summary>
        /// 打开游戏中心
        /// </summary>
        public void OpenGameCenter()
        {
            if( !m_gameCenter.IsNull())
            {
                m_gameCenter.Open();
            }
        }

        /// <summary>
        /// 增加游戏中心分数
        /// </summary>
        public void AddGameCenterScore( string id, int value )
        {
            if( !m_gameCenter.IsNull())
            {
                m_gameCenter.AddScore(id, value);
            }
        }

        public void AddGameCenterAchievement( string id, double percentage )
        {
            if (!m_gameCenter.IsNull())
            {
                m_gameCenter.AddAchievement(id, percentage);
            }
        }

        /// <summary>
        /// 添加商店管理器
        /// </summary>
        public void Add( IStore store )
        {
            // Unlike the other Add overloads, the store is kept without calling an Init on it.
            m_store = store;
        }
    }
}
