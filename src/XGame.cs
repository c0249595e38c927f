/*
 * Static entry point that forwards to the XGameFacade singleton. InitManager registers the UI,
 * language, plugin, storage and cache managers, and the typed properties fetch them back through
 * GetManager. The properties hold no state of their own and read the facade anew on every access,
 * so they are meant to be used after InitManager has run.
 */
using UnityEngine;
using XFramework;

/// <summary>
/// 框架入口
/// </summary>
public static class XGame
{
    public static XGameFacade Facade
    {
        get{
            // Read on every access rather than cached, so it follows whatever instance XGameFacade
            // currently exposes.
            return XGameFacade.Instance;
        }
    }

    public static XController Controller{
        get{
            return Facade.Controller;
        }
    }

    /// <summary>
    /// 初始化所有的框架模块
    /// </summary>
    public static void InitManager()
    {
        // 注册界面管理模块
        Facade.RegisterManager<XUIManager>();
        // 注册多语言模块
        Facade.RegisterManager<XIl8NManager>();
        // 注册支撑插件模块
        Facade.RegisterManager<XPluginSDK>();
        // 注册持久化模块
        Facade.RegisterManager<XStorageManager>();
        // 注册缓存池管理拟
        Facade.RegisterManager<XCacheManager>();
    }

    public static XUIManager UIManager{
        get{
            return Facade.GetManager<XUIManager>();
        }
    }

    /// <summary>
    /// 插件模块获取
    /// </summary>
    public static XPluginSDK PluginsSDK
    {
        get
        {
            return Facade.GetManager<XPluginSDK>();
        }
    }

    /// <summary>
    /// 持久化获取
    /// </summary>
    public static XStorageManager StorageManager
    {
        get
        {
            return Facade.GetManager<XStorageManager>();
        }
    }

    /// <summary>
    /// 多语言
    /// </summary>
    public static XIl8NManager Il8NManager
    {
        get
        {
            return Facade.GetManager<XIl8NManager>();
        }
    }

    /// <summary>
    /// 缓存池管理器
    /// </summary>
    public static XCacheManager CacheManager
    {
        get
        {
            return Facade.GetManager<XCacheManager>();
        }
    }

    /// <summary>
    /// 获取 Model 数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetModel<T>() where T : XModel
    {
        // Models are kept by the controller, not by a manager; this only forwards the lookup.
        return Controller.GetModel<T>();
    }
}
