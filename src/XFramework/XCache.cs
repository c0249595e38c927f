/*
 * Pools Unity components so objects are reused instead of cloned again, recycling them purely by
 * age rather than by an explicit return. XCache<T>.GetItem hands out a pooled item or clones a new
 * one, and stamps every handed-out item into an active queue. OnUpdate later moves items whose
 * stamp is older than the cache's time window into the inactive queue for reuse. XCacheManager
 * creates each cache, keeps it in a list and calls OnUpdate on all of them once per frame from its
 * Update. After OnDestroy a cache's queues are null, so it must not be used again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XFramework;

namespace XFramework
{
    /// <summary>
    /// 缓存类需要时间戳来判断是否失效
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class XCacheData<T> where T : Component
    {
        public T Data { get; set; }
        public float TimeStamp { get; set; }
    }

    /// <summary>
    /// X 缓存池
    /// </summary>
    public class XCache<T> : ICache where T : Component
    {
        /// <summary>
        /// Factory used only when no pooled item is free; the GameObject it returns is expected to
        /// carry a T, and the GetComponent result is what gets handed out.
        /// </summary>
        public delegate GameObject CloneDelegate();

        private CloneDelegate m_clone;
        /// <summary>
        /// Handed-out items in the order they were stamped; since the stamp only grows, the head is
        /// always the oldest.
        /// </summary>
        private Queue<XCacheData<T>> m_activeQueue;
        private Queue<T> m_inactiveQueue;

        /// <summary>
        /// Seconds an item stays active before OnUpdate makes it reusable.
        /// </summary>
        private float m_timeDelta;

        /// <summary>
        /// 禁止在外部创建缓存池,否则将在 XCacheManager 内无法进行时间戳判断
        /// </summary>
        /// <param name="clone"></param>
        protected internal XCache( CloneDelegate clone, float timeDelta )
        {
            m_clone = clone;
            m_timeDelta = timeDelta;
            m_activeQueue = new Queue<XCacheData<T>>();
            m_inactiveQueue = new Queue<T>();
        }

        public void OnDestroy()
        {
            m_clone = null;
            m_activeQueue = null;
            m_inactiveQueue = null;
        }

        /// <summary>
        /// 获取一个缓存 Item
        /// </summary>
        /// <returns></returns>
        public T GetItem()
        {
            // 情况1: 无可缓存 Item,克隆一个新的 Item 返回
            if ( m_inactiveQueue.Count == 0 )
            {
                GameObject go = m_clone();
                T item = go.GetComponent<T>();
                AddActiveItem(item);
                return item;
            }

            // 情况2: 存在缓存 Item, 取出 Item 返回
            T goLast = m_inactiveQueue.Dequeue();
            AddActiveItem(goLast);
            return goLast;
        }

        /// <summary>
        /// 将对象加入活跃队列
        /// </summary>
        /// <param name="args"></param>
        private void AddActiveItem( T args )
        {
            XCacheData<T> data = new XCacheData<T>();
            data.Data = args;
            // realtimeSinceStartup ignores Time.timeScale, so items still expire while the game is
            // paused.
            data.TimeStamp = Time.realtimeSinceStartup;
            m_activeQueue.Enqueue(data);
        }

        /// <summary>
        /// 缓存池是否失效的判断,应该放在帧中监听
        /// </summary>
        public void OnUpdate()
        {
            // 由于活跃队列都是按照缓存先后排序好的,因此只需要比较队列头即可判断时间是否失效
            while( m_activeQueue.Count > 0 )
            {
                // 获取队列头的时间实际戳
                XCacheData<T> data = m_activeQueue.Peek();
                // The comparison is strictly greater: with a window of 2 and a stamp of 10, the
                // item stays active at 12.0 and is recycled once the clock passes 12.
                if( Time.realtimeSinceStartup - data.TimeStamp > m_timeDelta )
                {
                    m_inactiveQueue.Enqueue(m_activeQueue.Dequeue().Data);
                }
                else
                {
                    //  时间不满足失效,直接跳过操作
                    break;
                }
            }
        }
    }

    /// <summary>
    /// X 缓存管理器
    /// </summary>
    public class XCacheManager : XManager
    {
        private IList<ICache> m_caches;

        public override void Init()
        {
            base.Init();
            m_caches = new List<ICache>();
        }

        /// <summary>
        /// 创建缓存池
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="clone"></param>
        /// <param name="timeDelta"></param>
        /// <returns></returns>
        public XCache<T> CreateCache<T>( XCache<T>.CloneDelegate clone, float timeDelta ) where T : Component 
        {
            // Creating the cache here puts it in m_caches, which is what lets Update expire its
            // items.
            XCache<T> output = new XCache<T>(clone, timeDelta);
            m_caches.Add(output);
            return output;
        }

        /// <summary>
        /// 销毁所有缓存池
        /// </summary>
        public void OnDestroy()
        {
            for (int i = 0; i < m_caches.Count; i++)
            {
                m_caches[i].OnDestroy();
            }
            m_caches.Clear();
        }

        /// <summary>
        /// 销毁一个缓存池
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cache"></param>
        public void DestroyCache<T>(XCache<T> cache) where T : Component
        {
            // The cache is torn down before the lookup, so even a cache this manager never created
            // is emptied before the error is logged.
            cache.OnDestroy();
            if( m_caches.Contains(cache) )
            {
                m_caches.Remove(cache);
            }
            else
            {
                XLog.Error("DestoryCache Error. cache not found!");
            }
        }

        // 缓存管理器主动管理自己管理自己的缓存
        void Update()
        {
            // Update is the Unity per-frame message; it relies on Init having created m_caches.
            for (int i = 0; i < m_caches.Count; i++)
            {
                m_caches[i].OnUpdate();
            }
        }
    }
}
