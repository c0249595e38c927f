/*
 * Runs the game's components in a headless loop: each test builds objects, advances time with
 * EngineLoop.Frame using fixed steps, and checks the state or console output left behind. Tests
 * that use the console capture it through TestData.Console. Tests that touch the game's event
 * controller start it first, with Game.Play or Game.Host.Run. Each test destroys what it created
 * so later tests start from a clean scene.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using XFramework;
using Xunit;

namespace Tests
{
    public class ComponentTests
    {
        [Fact]
        public void TweenAlphaFadesOutThenBackIn()
        {
            GameObject faded = new GameObject("Faded");
            Image image = faded.AddComponent<Image>();
            XTweenAlpha tween = faded.AddComponent<XTweenAlpha>();
            tween.m_eventObject = image;

            // Thirteen 0.1 second frames span 1.3 s. The asserts require alpha 0.5 at 0.5 s, 0 at
            // 1.0 s and 0.3 at 1.3 s, that is, a linear fade out over one second followed by a
            // fade back in at the same rate.
            float[] alphas = new float[13];
            for (int i = 0; i < alphas.Length; i++)
            {
                EngineLoop.Frame(0.1f);
                alphas[i] = image.color.a;
            }
            Object.Destroy(faded);

            Assert.Equal(0.5f, alphas[4], 2);
            Assert.Equal(0f, alphas[9], 2);
            Assert.Equal(0.3f, alphas[12], 2);
        }

        [Fact]
        public void AStaticObjectKeepsItsPlaceWhenItsParentMoves()
        {
            GameObject parent = new GameObject("MovingParent");
            GameObject still = new GameObject("Still");
            still.transform.SetParent(parent.transform, false);
            still.transform.position = new Vector3(10, 20, 0);
            still.AddComponent<XObjectStatic>();
            // This frame runs before the parent moves, so the component first sees the object at
            // its starting place.
            EngineLoop.Frame(0.1f);

            parent.transform.position = new Vector3(5, 5, 0);
            EngineLoop.Frame(0.1f);

            // With the parent at (5, 5), the local position must become (5, 15) for the world
            // position to stay at (10, 20).
            Assert.Equal(new Vector3(10, 20, 0), still.transform.position);
            Assert.Equal(new Vector3(5, 15, 0), still.transform.localPosition);
            Object.Destroy(parent);
        }

        [Fact]
        public void ATitleImageTakesTheColourOfItsScore()
        {
            Game.Host.Run(0f);
            GameObject title = new GameObject("Title");
            Image image = title.AddComponent<Image>();
            XTitleImage titleImage = title.AddComponent<XTitleImage>();
            titleImage.text = title.AddComponent<Text>();

            titleImage.Score = 13;
            // Expected colours are written as byte values over 255. Struct equality compares the
            // floats exactly, so the test must divide in the same way to match. Score 13 maps to a
            // blue and score 0 to a light grey.
            Assert.Equal(new Color(112f / 255f, 163f / 255f, 220f / 255f), image.color);
            Assert.Equal("13", titleImage.text.text);
            titleImage.Score = 0;
            Assert.Equal(new Color(242f / 255f, 242f / 255f, 242f / 255f), image.color);
            Object.Destroy(title);
        }

        [Fact]
        public void TheFPSLabelShowsTheFramesASecond()
        {
            GameObject counter = new GameObject("FPSTest");
            counter.AddComponent<XShowFPS>();
            // Forty frames of 0.05 s cover two seconds at 20 frames a second, so every label drawn
            // in the last frame must read 20.00.
            for (int i = 0; i < 40; i++)
            {
                EngineLoop.Frame(0.05f);
            }
            Object.Destroy(counter);

            Assert.NotEmpty(EngineLoop.LastFrameLabels);
            Assert.All(EngineLoop.LastFrameLabels, label => Assert.Equal("FPS : 20.00", label));
        }

        [Fact]
        public void StringsSplitIntoNonEmptyLinesAndIntsReadAsCurrency()
        {
            // Blank lines are dropped and a CRLF ending splits like a bare LF.
            Assert.Equal(new string[] { "a", "b", "c" }, "a\n\nb\r\nc\n".SplitLines());
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The invariant culture makes the group separator a comma. The finally block restores
            // the previous culture so other tests keep theirs.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("1,234,567", 1234567.ToCurrency());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void VectorsConvertRotateAndHoldRanges()
        {
            // Going to Vector2 and back drops z, so 3 becomes 0.
            Assert.Equal(new Vector3(1, 2, 0), new Vector3(1, 2, 3).ToVector2().ToVector3());
            Vector2 turned = new Vector2(1, 0).RotateWithDegree(90);
            Assert.Equal(0f, turned.x, 4);
            Assert.Equal(1f, turned.y, 4);
            // Rotating (1, 0) by (0, 3) gives (0, -1). This is a clockwise quarter turn, unlike
            // RotateWithDegree(90) above, which turns counterclockwise, and the length of the
            // second vector does not scale the result.
            Vector2 clockwise = new Vector2(1, 0).Rotate(new Vector2(0, 3));
            Assert.Equal(0f, clockwise.x, 4);
            Assert.Equal(-1f, clockwise.y, 4);
            // 3 counts as inside (1, 3), so the upper end is included. The reversed pair (3, 1)
            // does not contain 2.
            Assert.True(new Vector2(1, 3).ContainsPoint(3));
            Assert.False(new Vector2(3, 1).ContainsPoint(2));
        }

        [Fact]
        public void DestroyedComponentsStopListening()
        {
            Game.Play();
            GameObject holder = new GameObject("Listeners");
            Text label = new GameObject("ProbeLabel").AddComponent<Text>();
            label.transform.SetParent(holder.transform, false);
            label.gameObject.AddComponent<XI18NLabel>().m_key = "Welcome";
            XUIPiece tip = new GameObject("ProbeTip").AddComponent<XUIPiece>();
            tip.transform.SetParent(holder.transform, false);
            tip.m_textScore = tip.gameObject.AddComponent<Text>();
            AudioSource source = new GameObject("ProbeSound").AddComponent<AudioSource>();
            source.transform.SetParent(holder.transform, false);
            source.clip = new AudioClip { name = "probe" };
            holder.AddComponent<XSoundController>();
            XTipsAnimation tips = holder.AddComponent<XTipsAnimation>();
            tips.m_tip1 = tips.m_tip2 = tips.m_tip1Animation = tips.m_tip2Animation = tips.m_tip2Scale = tip;
            holder.AddComponent<XIntroPanel>();
            EngineLoop.Frame(0.1f);
            Object.Destroy(holder);
            // These values are set after the holder is destroyed. If any listener were still
            // subscribed, the events below would overwrite them or print the sound line.
            label.text = "kept";
            tip.m_textScore.text = "kept";

            string output = TestData.Console(() =>
            {
                XGame.Controller.SendEvent(XDefine.Event.LanguageChange);
                XGame.Controller.SendEvent("PlayMusic", "probe");
                XGame.Controller.SendEvent("ResetPrepPoints");
                XGame.Controller.SendEvent("FinishMoveAnimation");
            });

            Assert.Equal("kept", label.text);
            Assert.Equal("kept", tip.m_textScore.text);
            Assert.DoesNotContain("[sound] probe", output);
        }

        [Fact]
        public void ABannerShownAgainReplacesTheOldOne()
        {
            XAdMob ads = new XAdMob();
            ads.SetAndroidBannerAdId("probe-banner");
            string output = TestData.Console(() =>
            {
                ads.Show(EAdsType.Banner, EAdsPos.Top);
                ads.Show(EAdsType.Banner, EAdsPos.Bottom);
            });
            // Showing a second banner must destroy the first one, which was shown at the top.
            Assert.Contains("[ads] banner probe-banner at Top: destroyed", output);
        }
    }
}
