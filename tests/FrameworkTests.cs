/*
 * Tests the framework pieces through their public calls: the controller's events, commands and
 * models, the UI view stack, timed caches, the update manager, language tables, bundles and
 * messages, singletons, the log filter and the plugin SDK. The nested classes are small fakes that
 * record what the framework does to them. RecordingView and Plugin write into the shared s_calls
 * list, which a test clears and then compares with the expected order. TestData.Console captures
 * what a call writes to the console, so failure messages can be checked as text. Game.Host.Run
 * advances the host by the given seconds, which drives exit delays and cache timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// XFramework as its callers use it.
    /// </summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Shared call log for RecordingView and Plugin. It is static and outlives a single test,
        /// so each test that reads it clears it just before the calls it checks.
        /// </summary>
        private static readonly List<string> s_calls = new List<string>();

        /// <summary>
        /// Has only a private constructor, so the controller must build each command instance
        /// itself rather than through a public constructor.
        /// </summary>
        private class CountingCommand : XCommand
        {
            /// <summary>
            /// Static because every send makes a new instance, and this list is the only way the
            /// test can reach those instances.
            /// </summary>
            public static readonly List<CountingCommand> s_executed = new List<CountingCommand>();
            /// <summary>
            /// Holds the message the command was run with, so the test can read its body.
            /// </summary>
            public IMessage m_message;

            private CountingCommand()
            {
            }

            public override void OnExecute(IMessage message)
            {
                m_message = message;
                s_executed.Add(this);
            }
        }

        private class OtherCommand : XCommand
        {
        }

        /// <summary>
        /// Counts Init calls, so a second registration can be shown not to initialise the model
        /// again.
        /// </summary>
        private class CountingModel : XModel
        {
            public int m_inits;

            public override void Init()
            {
                m_inits++;
            }
        }

        /// <summary>
        /// Keeps the base behaviour on enter and exit, which the test checks through activeSelf,
        /// and logs every transition under the view's GameObject name.
        /// </summary>
        private class RecordingView : XView
        {
            public override void OnEnter(XContext context)
            {
                base.OnEnter(context);
                s_calls.Add(name + ".OnEnter");
            }

            public override void OnPause(XContext context)
            {
                s_calls.Add(name + ".OnPause");
            }

            public override void OnResume(XContext context)
            {
                s_calls.Add(name + ".OnResume");
            }

            public override void OnExit(XContext context)
            {
                base.OnExit(context);
                s_calls.Add(name + ".OnExit");
            }
        }

        /// <summary>
        /// Counts OnUpdate calls, so the test can show that a doubly added updater still runs once
        /// a frame.
        /// </summary>
        private class Counter : IUpdate
        {
            public int m_updates;

            public void OnUpdate()
            {
                m_updates++;
            }
        }

        /// <summary>
        /// Has a private constructor and no members, so XSingleton must create it without a public
        /// constructor.
        /// </summary>
        private class Lonely
        {
            private Lonely()
            {
            }
        }

        /// <summary>
        /// One object implements all four plugin roles, so the same instance can be added under
        /// each role separately. Each call is logged as name, method and arguments.
        /// </summary>
        private class Plugin : IAds, IAnalytics, ICrash, IGameCenter
        {
            private readonly string m_name;

            public Plugin(string name)
            {
                m_name = name;
            }

            private void Call(string what)
            {
                s_calls.Add(m_name + "." + what);
            }

            public void Init() { Call("Init"); }
            public void Load(EAdsType adsType, EAdsPos adsPos) { Call("Load " + adsType + " " + adsPos); }
            public void Show(EAdsType adsType, EAdsPos adsPos) { Call("Show " + adsType + " " + adsPos); }
            public void Hide(EAdsType adsType) { Call("Hide " + adsType); }
            public void StartSession() { Call("StartSession"); }
            public void StopSession() { Call("StopSession"); }
            /// <summary>
            /// Reads the key "n", so any event sent through this fake must carry that key.
            /// </summary>
            public void LogEvent(string eventId, Dictionary<string, object> param) { Call("LogEvent " + eventId + " " + param["n"]); }
            public void Report(string message, string exception) { Call("Report " + message + " " + exception); }
            public void Open() { Call("Open"); }
            public void AddScore(string id, int value) { Call("AddScore " + id + " " + value); }
            public void AddAchievement(string id, double percentage) { Call("AddAchievement " + id + " " + percentage); }
        }

        /// <summary>
        /// Init runs before the controller is returned, so every test gets a controller that is
        /// ready to use.
        /// </summary>
        private static XController NewController()
        {
            XController controller = new XController();
            controller.Init();
            return controller;
        }

        [Fact]
        public void EventsGoToASnapshotOfTheHandlersEachHandlerOnce()
        {
            // Shows that a send works on a copy of the handler list taken when it starts, and that
            // registering the same handler twice keeps one entry.
            XController controller = NewController();
            List<string> calls = new List<string>();
            XEventHandler late = p => calls.Add("late");
            XEventHandler second = p => calls.Add("second");
            // Registers late and removes second while the first send is running. Neither change
            // affects that send, and both apply to the next one.
            XEventHandler first = p =>
            {
                calls.Add("first " + p.GetArgv<int>(0));
                controller.RegisterEvent("e", late);
                controller.RemoveEvent("e", second);
            };
            controller.RegisterEvent("e", first);
            controller.RegisterEvent("e", first);
            controller.RegisterEvent("e", second);

            // The 7 reaches handlers as argument 0, read through GetArgv<int>(0). Second still
            // runs here although first removed it during this send.
            controller.SendEvent("e", 7);
            Assert.Equal(new string[] { "first 7", "second" }, calls);
            calls.Clear();
            controller.SendEvent("e", 8);
            // On the second send, second is gone and late has joined; first still runs once
            // although it was registered twice.
            Assert.Equal(new string[] { "first 8", "late" }, calls);

            // Sending a name with no handlers writes a failure message instead of throwing.
            Assert.Contains("Send event fail, because the unknown name not find.", TestData.Console(() => controller.SendEvent("unknown")));
        }

        [Fact]
        public void EachCommandSendRunsAFreshInstanceOfTheFirstRegisteredType()
        {
            XController controller = NewController();
            controller.RegisterCommand<CountingCommand>("count");
            // A second type under the same name does not replace the first, so OtherCommand is
            // never run.
            controller.RegisterCommand<OtherCommand>("count");
            // Cleared after registration because the list is static and still holds instances from
            // earlier runs.
            CountingCommand.s_executed.Clear();

            // Loose arguments arrive as an object array in the message body, here { 1 }, while a
            // ready message keeps its own body, here "body".
            controller.SendCommand("count", 1);
            controller.SendCommand(new XMessage("count", "body"));

            Assert.Equal(2, CountingCommand.s_executed.Count);
            Assert.NotSame(CountingCommand.s_executed[0], CountingCommand.s_executed[1]);
            Assert.Equal(new object[] { 1 }, ((XMessage)CountingCommand.s_executed[0].m_message).Body);
            Assert.Equal("body", ((XMessage)CountingCommand.s_executed[1].m_message).Body);

            controller.RemoveCommand("count");
            // Once removed, the name fails like one that was never registered, and the failure is
            // reported on the console.
            Assert.Contains("Send command fail. because the count not find.", TestData.Console(() => controller.SendCommand("count")));
        }

        [Fact]
        public void AModelIsCreatedAndInitialisedOnceByItsTypeName()
        {
            XController controller = NewController();
            controller.RegisterModel<CountingModel>();
            CountingModel model = controller.GetModel<CountingModel>();

            // Registering the same model type again only logs a failure, so the first instance and
            // its single Init are kept.
            string output = TestData.Console(() => controller.RegisterModel<CountingModel>());

            Assert.Same(model, controller.GetModel<CountingModel>());
            Assert.Equal(1, model.m_inits);
            Assert.Contains("Register Model Fail", output);
            // Asking for a model type that was never registered throws instead of returning null.
            Assert.Throws<KeyNotFoundException>(() => controller.GetModel<XDataModel>());
        }

        [Fact]
        public void TheUIStackPausesResumesAndExitsViewsInOrder()
        {
            // Runs the host before any view or manager exists, so they are created inside a
            // running host.
            Game.Host.Run(0f);
            GameObject root = new GameObject("UITestRoot");
            List<GameObject> views = new List<GameObject>();
            // Each view starts inactive under a common root and is registered by its GameObject
            // name, which Push and IsOpen then use.
            foreach (string name in new string[] { "TestViewA", "TestViewB" })
            {
                GameObject view = new GameObject(name);
                view.transform.SetParent(root.transform, false);
                view.SetActive(false);
                view.AddComponent<RecordingView>();
                XUIInfo.RegisterInfo(view);
                views.Add(view);
            }
            XUIManager manager = new GameObject("UITestManager").AddComponent<XUIManager>();
            // Cleared after setup, so only the transitions caused by the stack calls below are
            // compared.
            s_calls.Clear();

            // Push A gives A.OnEnter. Push B pauses A, enters B and moves B to the last child so
            // it draws on top. Pop exits B and resumes A.
            manager.Push("TestViewA");
            manager.Push("TestViewB");
            Assert.Same(views[1].transform, root.transform.GetChild(1));
            manager.Pop();
            // Advances 0.1 seconds, which is long enough for the popped view's default exit delay
            // to pass so that it is deactivated.
            Game.Host.Run(0.1f);
            Assert.False(views[1].activeSelf);
            // PopAndPush exits A and enters B, and A gets no OnPause first, which matches the last
            // two entries of the expected list.
            manager.PopAndPush("TestViewB");

            Assert.Equal(new string[] { "TestViewA.OnEnter", "TestViewA.OnPause", "TestViewB.OnEnter", "TestViewB.OnExit", "TestViewA.OnResume", "TestViewA.OnExit", "TestViewB.OnEnter" }, s_calls);
            Assert.True(manager.IsOpen("TestViewB"));
            Assert.False(manager.IsOpen("TestViewA"));
            // A name that was never registered returns null and logs a failure.
            Assert.Contains("Get View Failed", TestData.Console(() => Assert.Null(manager.GetView("NoSuchView"))));

            // Entered again before its exit delay has passed, a view stays shown.
            views[1].GetComponent<RecordingView>().m_exitDelta = 1f;
            // With a one second exit delay, Pop and then Push B again before that second passes.
            // Two seconds later the view is still active, so the pending hide did not apply.
            manager.Pop();
            manager.Push("TestViewB");
            Game.Host.Run(2f);
            Assert.True(views[1].activeSelf);

            // The same view of a scene loaded again takes the place of the destroyed one.
            UnityEngine.Object.Destroy(root);
            root = new GameObject("UITestRoot");
            GameObject reloaded = new GameObject("TestViewB");
            reloaded.transform.SetParent(root.transform, false);
            reloaded.SetActive(false);
            reloaded.AddComponent<RecordingView>();
            // Registering a new object under a name whose old object was destroyed replaces the
            // entry without logging "has exist", and Push then shows the new object.
            Assert.DoesNotContain("has exist", TestData.Console(() => XUIInfo.RegisterInfo(reloaded)));
            manager.Push("TestViewB");
            Assert.True(reloaded.activeSelf);
            UnityEngine.Object.Destroy(root);
        }

        [Fact]
        public void CachedItemsComeBackAfterTheirTime()
        {
            Game.Host.Run(0f);
            XCacheManager caches = new GameObject("CacheTest").AddComponent<XCacheManager>();
            int clones = 0;
            XCache<Image>.CloneDelegate clone = () =>
            {
                clones++;
                GameObject item = new GameObject("Cached");
                item.AddComponent<Image>();
                return item;
            };
            // Items live 2 seconds, and the clone delegate counts every new item the cache has to
            // make.
            XCache<Image> cache = caches.CreateCache<Image>(clone, 2f);

            Image first = cache.GetItem();
            Image second = cache.GetItem();
            // After 1 second the first two items are still out, so a third GetItem must clone
            // again and the count becomes 3.
            Game.Host.Run(1f);
            cache.GetItem();
            Assert.Equal(3, clones);
            // Total time is now 2.5 seconds for the first two items, which is past their 2, and
            // 1.5 seconds for the third, which is not. So the first two come back in the order
            // they were taken, and no clone is made.
            Game.Host.Run(1.5f);

            Assert.Same(first, cache.GetItem());
            Assert.Same(second, cache.GetItem());
            Assert.Equal(3, clones);

            XCacheManager other = new GameObject("OtherCaches").AddComponent<XCacheManager>();
            XCache<Image> stranger = other.CreateCache<Image>(clone, 1f);
            // A manager only destroys caches it created. A cache from another manager is refused
            // with a logged error.
            Assert.Contains("DestoryCache Error", TestData.Console(() => caches.DestroyCache(stranger)));
            caches.DestroyCache(cache);
            // After DestroyCache the cache can no longer hand out items, and GetItem throws.
            Assert.Throws<NullReferenceException>(() => cache.GetItem());
            UnityEngine.Object.Destroy(other.gameObject);
            UnityEngine.Object.Destroy(caches.gameObject);
        }

        [Fact]
        public void TheUpdateManagerCallsEachRegisteredUpdateOnceAFrame()
        {
            XUpdateManager updates = new GameObject("UpdateTest").AddComponent<XUpdateManager>();
            Counter counter = new Counter();
            // Added twice on purpose. Three frames giving 3 updates shows that the duplicate was
            // ignored.
            updates.AddUpdate(counter);
            updates.AddUpdate(counter);

            for (int i = 0; i < 3; i++)
            {
                EngineLoop.Frame(Example.Host.FrameLength);
            }
            updates.RemoveUpdate(counter);
            // This frame runs after removal, and the final count is still 3, so removal stopped
            // the updates.
            EngineLoop.Frame(Example.Host.FrameLength);

            Assert.Equal(3, counter.m_updates);
        }

        [Fact]
        public void LanguageTablesFallBackToTheDefaultLanguageAndMissingTextsReadError()
        {
            XIl8NManager il8n = new GameObject("Il8NTest").AddComponent<XIl8NManager>();
            // Before any language is supported, even a valid name falls back to the default, which
            // is English at first.
            Assert.Equal(SystemLanguage.English, il8n.LanguageByString("ChineseSimplified"));
            il8n.AddSupport(SystemLanguage.English);
            il8n.AddSupport(SystemLanguage.ChineseSimplified);
            il8n.AddSupport(SystemLanguage.French);

            Assert.Equal(SystemLanguage.ChineseSimplified, il8n.LanguageByString("ChineseSimplified"));
            // Japanese is a valid language name but not supported, and Klingon is not a language
            // name at all; both resolve to the default.
            Assert.Equal(SystemLanguage.English, il8n.LanguageByString("Japanese"));
            Assert.Equal(SystemLanguage.English, il8n.LanguageByString("Klingon"));
            il8n.DefaultLanguage = SystemLanguage.ChineseSimplified;
            // Changing the default changes which language an unsupported name falls back to.
            Assert.Equal(SystemLanguage.ChineseSimplified, il8n.LanguageByString("Japanese"));

            il8n.Language = SystemLanguage.ChineseSimplified;
            Assert.Equal("声音：开", il8n.ValueByKey("VolumeOpen"));
            // A missing key reads "<Error>" rather than throwing.
            Assert.Equal("<Error>", il8n.GetValueByKey("NoSuchKey"));
            il8n.Language = SystemLanguage.French;
            // French is supported but has no text for this key, so it reads "<Error>" and does not
            // fall back to English.
            Assert.Equal("<Error>", il8n.ValueByKey("VolumeOpen"));
            il8n.Language = SystemLanguage.English;
            Assert.Equal("Sound: on", il8n.ValueByKey("VolumeOpen"));
        }

        [Fact]
        public void BundlesContextsAndMessagesCarryTheirValues()
        {
            XBundle bundle = XBundle.Create();
            XBundle inner = XBundle.Create();
            bundle.SetInt("n", 3);
            // The inner bundle is stored before its flag is set, yet the flag is seen later, so a
            // bundle holds the same instance and not a copy.
            bundle.SetBundle("inner", inner);
            inner.SetBool("flag", true);
            Assert.Equal(3, bundle.GetInt("n"));
            Assert.True(bundle.GetBundle("inner").GetBool("flag"));
            // A missing int key reads 0.
            Assert.Equal(0, bundle.GetInt("missing"));
            bundle.SetString("n", "text");
            Assert.Equal("text", bundle.GetString("n"));
            // All value types share one key space: the string replaces the int under "n", and
            // reading it as an int then throws.
            Assert.Throws<InvalidCastException>(() => bundle.GetInt("n"));

            XContext context = XContext.Create("HelpPanel", bundle);
            Assert.Same(bundle, context.Bundle);
            // A context created without a bundle has a null Bundle.
            Assert.Null(XContext.Create("HelpPanel").Bundle);
            Assert.Equal("Context HelpPanel", context.ToString());

            // A missing body or type prints as null, and the three parts are joined with "\n".
            Assert.Equal("Notification Name: Start\nBody:null\nType:null", new XMessage("Start").ToString());
            Assert.Equal("Notification Name: Move\nBody:5\nType:fast", new XMessage("Move", 5, "fast").ToString());
        }

        [Fact]
        public void ASingletonIsMadeOnceUntilReplacedOrDestroyed()
        {
            Lonely first = XSingleton<Lonely>.Instance;
            // Instance creates the object on first use and then returns that same object.
            Assert.Same(first, XSingleton<Lonely>.Instance);
            // Create replaces the held instance, and Instance returns the replacement from then
            // on.
            Lonely second = XSingleton<Lonely>.Create();
            Assert.NotSame(first, second);
            Assert.Same(second, XSingleton<Lonely>.Instance);
            XSingleton<Lonely>.Destroy();
            // After Destroy, the next Instance call builds a new object.
            Assert.NotSame(second, XSingleton<Lonely>.Instance);
        }

        [Fact]
        public void TheLogFilterHidesClosedLevels()
        {
            // XLog state is static, so the finally block reopens Warn even when an assertion
            // fails, keeping other tests unaffected.
            XLog.CloseLog(XLog.LogType.Warn);
            try
            {
                Assert.False(XLog.IsLog(XLog.LogType.Warn));
                // A combined mask counts as logged when at least one of its levels is open; Error
                // is still open here.
                Assert.True(XLog.IsLog(XLog.LogType.Warn | XLog.LogType.Error));
                string output = TestData.Console(() =>
                {
                    XLog.Warn("hidden {0}", 1);
                    XLog.Error("shown {0}", 2);
                });
                Assert.DoesNotContain("hidden", output);
                // An error line carries the "[error] <ERROR>-(" prefix and ends with the message
                // after formatting, so {0} became 2.
                Assert.Contains("[error] <ERROR>-(", output);
                Assert.EndsWith(":shown 2" + Environment.NewLine, output);
                // A message with no arguments is written as is, so braces in it are not treated as
                // format items.
                Assert.EndsWith(":{\"score\":1" + Environment.NewLine, TestData.Console(() => XLog.Error("{\"score\":1")));
            }
            finally
            {
                XLog.OpenLog(XLog.LogType.Warn);
            }
            Assert.True(XLog.IsLog(XLog.LogType.Warn));
        }

        [Fact]
        public void ThePluginSDKRoutesEachCallToItsPlugins()
        {
            XPluginSDK sdk = new GameObject("SdkTest").AddComponent<XPluginSDK>();
            // Calls made before any plugin is added must not throw; the log is cleared after them,
            // so they add nothing to the expected list.
            sdk.ShowAds(EAdsType.Banner, EAdsPos.Top);
            sdk.OpenGameCenter();
            Plugin a = new Plugin("a");
            Plugin b = new Plugin("b");
            s_calls.Clear();

            // Adding a plugin under a role calls its Init at once, so Init shows up once for each
            // Add.
            sdk.Add((IAds)a);
            sdk.Add((IAds)b);
            // Ad calls reach only b, the ads plugin added last, while analytics calls below reach
            // every added plugin in the order they were added.
            sdk.Load(EAdsType.FullScreen, EAdsPos.Center);
            sdk.ShowAds(EAdsType.Banner, EAdsPos.Bottom);
            sdk.HideAds(EAdsType.Banner);
            sdk.Add((IAnalytics)a);
            sdk.Add((IAnalytics)b);
            sdk.StartSession();
            sdk.LogEvent("e", new Dictionary<string, object> { { "n", 1 } });
            sdk.StopSession();
            sdk.Add((ICrash)a);
            sdk.ReportException("m", "x");
            // Crash reports go to a and game center calls go to b, each being the only plugin
            // added for that role.
            sdk.Add((IGameCenter)b);
            sdk.OpenGameCenter();
            sdk.AddGameCenterScore("Score", 5);
            sdk.AddGameCenterAchievement("First", 1);

            Assert.Equal(new string[]
            {
                "a.Init", "b.Init", "b.Load FullScreen Center", "b.Show Banner Bottom", "b.Hide Banner",
                "a.Init", "b.Init", "a.StartSession", "b.StartSession", "a.LogEvent e 1", "b.LogEvent e 1", "a.StopSession", "b.StopSession",
                "a.Init", "a.Report m x", "b.Init", "b.Open", "b.AddScore Score 5", "b.AddAchievement First 1"
            }, s_calls);
        }
    }
}
