/*
 * Plays the game from end to end, one scenario per test, with everything wired as the running
 * program wires it. Some tests run the example app in a fresh folder with scripted clicks and read
 * the screens it prints. Others call Game.Play, then set the board and the preview values through
 * the model, send clicks with Game.Do, and read the board back as text. A board is 4 by 4, cells
 * are numbered 0 to 15 row by row, and an empty cell prints as a dot. Saved progress lives in the
 * folder, so a second run in the same folder sees what the first one stored.
 */
using UnityEngine;
using UnityEngine.UI;
using XFramework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a job, through the scripts as the program joins them.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The text of an empty 4 by 4 board, one indented line per row.
        /// </summary>
        private const string EmptyBoard = "    .  .  .  .\n    .  .  .  .\n    .  .  .  .\n    .  .  .  .\n";

        private static XGameModel Model
        {
            get { return Game.Model; }
        }

        [Fact]
        public void ANewPlayerGetsTheTutorialOverTheBoard()
        {
            // A new folder has no saved progress, so the first screen shows the tutorial panel
            // over the play panel.
            string output = TestData.RunExample(TestData.NewFolder());
            string screen = TestData.FirstScreen(output);

            Assert.Contains("panels: PlayGamePanel > IntroPanel\n", screen);
            Assert.Contains("[ads] banner YOUR_ANDROID_BANNER_AD_UNIT_ID at Top: ad requested", output);
            // Row by row, the tutorial board has a 1 in cell 0 and a 4 in cell 11.
            Assert.Contains("GameCenter:\n    1  .  .  .\n    .  .  .  .\n    .  .  .  4\n    .  .  .  .\n", screen);
            Assert.Contains("Tip1Text \"1\", Tip2Text \"1\"", screen);
        }

        [Fact]
        public void ThirteenTutorialClicksEndTheIntroWithOneUseOfEachSkill()
        {
            string[] clicks = new string[13];
            for (int i = 0; i < clicks.Length; i++)
            {
                clicks[i] = "next";
            }
            // Thirteen clicks are exactly enough to finish the tutorial, which then logs
            // IntroClose and leaves only the play panel.
            string output = TestData.RunExample(TestData.NewFolder(), clicks);
            string screen = TestData.LastScreen(output);

            Assert.Contains("[firebase] event IntroClose", output);
            Assert.Contains("panels: PlayGamePanel\n", screen);
            // The finished tutorial leaves a 7 in cell 5 with all three skill buttons enabled,
            // while their count labels show empty text.
            Assert.Contains("GameCenter:\n    .  .  .  .\n    .  7  .  .\n", screen);
            Assert.Contains("ShatterCount \"\", TransformCount \"\", ReplaceCount \"\"", screen);
            Assert.Contains("buttons: ShatterButton on, TransformButton on, ReplaceButton on, BackButton on", screen);
        }

        [Fact]
        public void ATapPlacesTheFirstPreviewOnAnEmptyCellOnly()
        {
            Game.Play();
            // Sets the two previews to 3 and then 5, so the next tile to be placed is a 3.
            Model.UpdatePrepBlockPoints(3, 5);

            // Cell 6 is row 1, column 2. The 3 lands there and the 5 moves up to become the first
            // preview.
            Game.Do("tap 6");
            Assert.Equal("    .  .  .  .\n    .  .  3  .\n    .  .  .  .\n    .  .  .  .\n", Game.Board());
            Assert.Equal(5, Model.GetPrepPoint(0));
            Assert.Equal("5", Game.Text("Tip1Text"));

            // A tap on a filled cell hits the tile itself, so nothing is placed and the previews
            // stay as they were.
            string output = Game.Do("tap 6");
            Assert.Contains("(the click lands on Piece6)", output);
            Assert.Equal(3, Model.GetPoint(6));
            Assert.Equal(5, Model.GetPrepPoint(0));
        }

        [Fact]
        public void EqualNeighboursMergeUpInAChainAndEachStepScoresMore()
        {
            Game.Play();
            // The board has 1 in cell 0, 2 in cell 1, 1 in cell 10 and 8 in cell 15.
            Game.SetBoard(1, 2, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 8);
            Model.UpdatePrepBlockPoints(1, 1);

            // Cells 0 and 10 touch cell 5 only at its corners, yet they merge, so diagonal
            // neighbours count as neighbours.
            string output = Game.Do("tap 5");

            // 1 + 1 + 1 make 2 (board sum 12, times 1.0), which takes the other 2 to make 3 (sum 11,
            // times 1.1).
            Assert.Equal("    .  .  .  .\n    .  3  .  .\n    .  .  .  .\n    .  .  .  8\n", Game.Board());
            // The first step gives 12 and the second gives 11 times 1.1, that is 12.1, counted as
            // 12, for 24 in all.
            Assert.Equal(24, Model.MaxScore);
            Assert.Equal("24", Game.Text("scoreText"));
            Assert.Contains("[sound] merge", output);
        }

        [Fact]
        public void ReachingSevenUnlocksTheThreeSkills()
        {
            Game.Play();
            // Two 6s sit in cells 0 and 1, and cell 4 touches both, so placing a 6 there merges
            // all three into a 7.
            Game.SetBoard(6, 6);
            Model.UpdatePrepBlockPoints(6, 1);
            Assert.False(Game.ButtonOn("ShatterButton"));

            Game.Do("tap 4");

            Assert.Equal(7, Model.GetPoint(4));
            Assert.Equal(new int[] { 1, 1, 1 }, new int[] { Model.ShatteredCount, Model.TransformCount, Model.ReplaceCount });
            Assert.True(Game.ButtonOn("ShatterButton"));
            Assert.True(Game.ButtonOn("TransformButton"));
            Assert.True(Game.ButtonOn("ReplaceButton"));
            // The unlock animation is over by the time the click returns, since its mask object is
            // gone.
            Assert.Null(GameObject.Find("OrbMask"));

            // With a replace use left, only shatter and transform are unlocked, and the animation
            // still ends.
            Game.Play();
            Game.SetBoard(6, 6);
            Model.UpdatePrepBlockPoints(6, 1);
            // With one replace use already held, the counts still end at 1 each, so the count is
            // not raised above 1.
            Model.UpdateReplaceCount(1);
            Game.Do("tap 4");
            Assert.Equal(new int[] { 1, 1, 1 }, new int[] { Model.ShatteredCount, Model.TransformCount, Model.ReplaceCount });
            Assert.Null(GameObject.Find("OrbMask"));
            Assert.NotNull(GameObject.Find("Orb"));
        }

        [Fact]
        public void ShatterClearsTheChosenTileAndSpendsAUse()
        {
            Game.Play();
            Game.SetBoard(0, 0, 0, 5);
            Model.UpdateShatteredCount(1);
            Model.UpdateTransformCount(1);
            // Sending this event updates the skill buttons after the counts were changed directly
            // in the model.
            XGame.Controller.SendEvent(XDefine.Event.CheckSkillButtons);

            // While choosing a tile to shatter, the other skill buttons are turned off.
            Game.Do("shatter");
            Assert.False(Game.ButtonOn("TransformButton"));
            // A tap on an empty cell neither places a tile nor ends the shatter choice; the next
            // click on a tile still shatters it.
            Game.Do("tap 0");
            Assert.Equal(0, Model.GetPoint(0));

            Game.Do("piece 3");
            Assert.Equal(EmptyBoard, Game.Board());
            Assert.Equal(0, Model.ShatteredCount);
            Assert.False(Game.ButtonOn("ShatterButton"));
            Assert.True(Game.ButtonOn("TransformButton"));
        }

        [Fact]
        public void TransformMakesTheChosenTileTheNextPreviewAndSpendsAUse()
        {
            Game.Play();
            Game.SetBoard(0, 0, 0, 0, 0, 0, 0, 0, 0, 5);
            Model.UpdatePrepBlockPoints(2, 3);
            Model.UpdateTransformCount(1);
            XGame.Controller.SendEvent(XDefine.Event.CheckSkillButtons);

            // The 5 from cell 9 goes to the front of the previews, the old first preview 2 moves
            // second, the 3 is dropped, and the tile itself stays on the board.
            Game.Do("transform", "piece 9");

            Assert.Equal(new int[] { 5, 2 }, new int[] { Model.GetPrepPoint(0), Model.GetPrepPoint(1) });
            Assert.Equal("5", Game.Text("Tip1Text"));
            Assert.Equal("2", Game.Text("Tip2Text"));
            Assert.Equal(5, Model.GetPoint(9));
            Assert.Equal(0, Model.TransformCount);
            Assert.False(Game.ButtonOn("TransformButton"));
        }

        [Fact]
        public void ReplaceDrawsNewPreviewsAndSpendsAUse()
        {
            Game.Play();
            Model.UpdatePrepBlockPoints(2, 3);
            Model.UpdateReplaceCount(1);
            XGame.Controller.SendEvent(XDefine.Event.CheckSkillButtons);

            Game.Do("replace");

            // A new board draws from 1 to 2, so the 3 is gone.
            Assert.InRange(Model.GetPrepPoint(0), 1, 2);
            Assert.InRange(Model.GetPrepPoint(1), 1, 2);
            Assert.Equal(Model.GetPrepPoint(0).ToString(), Game.Text("Tip1Text"));
            Assert.Equal(Model.GetPrepPoint(1).ToString(), Game.Text("Tip2Text"));
            // The preview image BottomImage1 no longer exists after the replace.
            Assert.Null(GameObject.Find("BottomImage1"));
            Assert.Equal(0, Model.ReplaceCount);
            Assert.False(Game.ButtonOn("ReplaceButton"));
        }

        [Fact]
        public void BackRestoresThePreviousBoardThreeTimesAGame()
        {
            Game.Play();
            Model.UpdatePrepBlockPoints(1, 2);
            // Places the 1 in cell 0 and then the 2 in cell 15.
            Game.Do("tap 0", "tap 15");

            // One back undoes the last placement and puts its value back in front of the previews.
            // The label then shows 2 of the 3 backs left.
            Game.Do("back");
            Assert.Equal("    1  .  .  .\n    .  .  .  .\n    .  .  .  .\n    .  .  .  .\n", Game.Board());
            Assert.Equal(2, Model.GetPrepPoint(0));
            Assert.Equal("X2", Game.Text("BackCount"));

            Game.Do("back", "back");
            Assert.False(Game.ButtonOn("BackButton"));
            // With no backs left the button is off, and a click on it is refused.
            Assert.Contains("click not taken: BackButton is off", Game.Do("back"));
        }

        private static string FillTheBoard()
        {
            Game.Play();
            // The first 15 cells are filled so that no two neighbours match, diagonals included.
            // The 9 then fills cell 15 without merging, which leaves the board full.
            Game.SetBoard(1, 2, 3, 4, 5, 6, 1, 2, 3, 4, 5, 6, 1, 2, 3);
            Model.MaxScore = 123;
            Model.UpdatePrepBlockPoints(9, 1);
            return Game.Do("tap 15");
        }

        [Fact]
        public void AFullBoardEndsTheGameWithItsBoardAndScores()
        {
            string output = FillTheBoard();

            Assert.Equal("FinishGamePanel", Game.TopPanel());
            // The finish panel shows the final board, including the 9 in the last cell.
            Assert.Equal("    1  2  3  4\n    5  6  1  2\n    3  4  5  6\n    1  2  3  9\n", Example.Host.Board(Game.Host.m_scene.m_finishBorder));
            Assert.Equal("123", Game.Text("ScoreText"));
            string best = Game.Text("BestText");
            // The best score is at least the 123 set on the model and is the value sent to the
            // game center.
            Assert.True(int.Parse(best) >= 123);
            Assert.Contains("event CompleteLevel {Score=123, MaxPoint=9", output);
            Assert.Contains("AddScore to GameCenter : Score, " + best, output);

            // Replay starts a new game on the play panel with an empty board and a score of 0.
            Game.Do("replay");
            Assert.Equal("PlayGamePanel", Game.TopPanel());
            Assert.Equal(EmptyBoard, Game.Board());
            Assert.Equal("0", Game.Text("scoreText"));

            // Fills the board again, so the home button is tested from the finish panel as well.
            FillTheBoard();
            Game.Do("home");
            Assert.Equal("StartGamePanel", Game.TopPanel());
        }

        [Fact]
        public void TheGameMenuSilencesRestartsHelpsAndLeaves()
        {
            Game.Play();
            Game.SetBoard(3);

            Game.Do("menu", "audio");
            Assert.Equal("Sound: off", Game.Text("AudioText"));
            Game.Do("exit");
            Assert.Equal("PlayGamePanel", Game.TopPanel());
            // With sound off, a tap makes no sound, while the click that turns it back on does
            // play one.
            Assert.DoesNotContain("[sound]", Game.Do("tap 5"));
            Assert.Contains("[sound] buttonClick", Game.Do("menu", "audio"));
            Assert.Equal("Sound: on", Game.Text("AudioText"));

            Game.Do("restart");
            Assert.Equal("PlayGamePanel", Game.TopPanel());
            Assert.Equal(EmptyBoard, Game.Board());

            Game.Do("menu", "help");
            Assert.Equal("HelpPanel", Game.TopPanel());
            Game.Do("close");
            Assert.Equal("PlayGamePanel", Game.TopPanel());

            Game.Do("menu", "main");
            Assert.Equal("StartGamePanel", Game.TopPanel());
        }

        [Fact]
        public void TheStartScreenOpensTheGameCenterAndStartsTheGame()
        {
            Game.Play();
            Game.Do("menu", "main");

            Assert.Contains("Open GameCenter", Game.Do("ranking"));
            Assert.Contains("On Achievement Button Click", Game.Do("achievement"));
            Game.Do("start");
            Assert.Equal("PlayGamePanel", Game.TopPanel());
        }

        [Fact]
        public void AChosenLanguageChangesTheLabelsAtOnceAndAnUnknownOneFallsBackToEnglish()
        {
            Game.Play();
            // Opens and closes help first, so the help text checked later comes from a panel that
            // existed before the language changed.
            Game.Do("menu", "help", "close");

            Game.Do("menu", "main", "languages");
            Assert.Equal("LanguagePanel", Game.TopPanel());
            Game.Do("lang ChineseSimplified");
            Assert.Equal("StartGamePanel", Game.TopPanel());
            Game.Do("start", "menu");
            Assert.Equal("声音：开", Game.Text("AudioText"));
            Game.Do("help");
            Assert.StartsWith("点击空格", Game.Text("HelpText"));

            Game.Do("close", "menu", "main", "languages");
            Button unknown = new GameObject("Klingon").AddComponent<Button>();
            // A button named after no known language is clicked directly, and after one second the
            // language falls back to English.
            GameObject.Find("LanguagePanel").GetComponent<XOverLanguage>().OnLanguageButtonClick(unknown);
            Object.Destroy(unknown.gameObject);
            Game.Host.Run(1f);
            Assert.Equal(SystemLanguage.English, XGame.Il8NManager.Language);
            Game.Do("start", "menu", "help");
            Assert.StartsWith("Tap an empty cell", Game.Text("HelpText"));
        }

        [Fact]
        public void APausedGameComesBackAndASavedFullBoardIsBankedInstead()
        {
            string folder = TestData.NewFolder();
            string[] commands = new string[15];
            // Thirteen clicks end the tutorial, then a tile is placed in cell 0 and the game is
            // paused, which saves it in the folder.
            for (int i = 0; i < 13; i++)
            {
                commands[i] = "next";
            }
            commands[13] = "tap 0";
            commands[14] = "pause";
            string played = TestData.LastScreen(TestData.RunExample(folder, commands));
            string resumed = TestData.FirstScreen(TestData.RunExample(folder));
            int start = played.IndexOf("GameCenter:");
            // Takes the board part of the last screen, from "GameCenter:" up to "slider:", to
            // compare with the resumed screen.
            string board = played.Substring(start, played.IndexOf("slider:") - start);
            Assert.Contains("panels: PlayGamePanel\n", resumed);
            Assert.Contains(board, resumed);
            Assert.DoesNotContain("GameCenter:\n    .  .  .  .\n    .  .  .  .\n    .  .  .  .\n", resumed);

            string full = TestData.NewFolder();
            // Saved prefs and files go to this folder. A stored full board with values 1 to 5 and
            // a score of 640 is written as mapData.
            TestData.InFolder(full, () =>
            {
                PlayerPrefs.SetInt("IntroOver", 1);
                XMapStorageData data = new XMapStorageData();
                data.Init();
                XMapItem item = new XMapItem();
                for (int i = 0; i < 16; i++)
                {
                    item.CheckBoard[i] = i % 5 + 1;
                }
                item.Score = 640;
                data.AddItem(item);
                new GameObject("FullBoardWriter").AddComponent<XStorageManager>().Write(data, "mapData", true);
            });
            string output = TestData.RunExample(full);
            string screen = TestData.FirstScreen(output);
            // A saved board that is already full is not resumed: the game starts empty and sends
            // its 640 to the game center as the best score.
            Assert.Contains("GameCenter:\n" + EmptyBoard, screen);
            Assert.Contains("highestText \"640\"", screen);
            Assert.Contains("AddScore to GameCenter : Score, 640", output);
        }
    }
}
