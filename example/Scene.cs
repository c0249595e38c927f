/*
 * Builds the whole game scene in code: a camera, an EventSystem object that Host reads as the
 * input switch, sound sources, a canvas holding seven panels, and a game-main object, while
 * recording every clickable object under a text command. Every root starts inactive, so the
 * builders can add components and set their public fields without any Awake running, and the
 * constructor activates the roots last, in the order they were made. The Build methods run in a
 * fixed order because later ones reuse objects that earlier ones stored in fields. The panels'
 * order under the canvas is the order in which those methods create them. Make turns the world
 * coordinates it is given into local offsets after it sets the parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XFramework;

namespace Example
{
    /// <summary>
    /// Something the player can click: the object hit and the handler the scene wires to it.
    /// </summary>
    public class Click
    {
        /// <summary>
        /// Host checks this object for being shown, Button state and cover before it calls the
        /// handler.
        /// </summary>
        public GameObject m_target;
        /// <summary>
        /// A lambda or method group bound to one script instance when the scene is built.
        /// </summary>
        public Action m_handler;

        /// <summary>
        /// Drawn over the target: while it is shown, the click lands on it instead.
        /// </summary>
        public Click m_cover;
    }

    /// <summary>
    /// The game's scene, built in code the way Unity loads one: objects start inactive, components
    /// are added and their public fields set, then the roots are activated so each Awake sees its
    /// fields. The screen is 1080 x 1920 and world positions are screen pixels.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Keyed by the exact command text; AddClick overwrites, so a repeated command keeps only
        /// its last handler.
        /// </summary>
        public readonly Dictionary<string, Click> m_clicks = new Dictionary<string, Click>();
        /// <summary>
        /// Has no components; Host only reads whether it is active.
        /// </summary>
        public GameObject m_eventSystem;
        public GameObject m_canvas;
        public XPlayGame m_playGame;
        public XIntroPanel m_intro;
        public XPlaySkillButtons m_skills;
        /// <summary>
        /// Host prints both boards cell by cell and leaves their texts out of its text list.
        /// </summary>
        public GameObject m_gameCenter;
        public GameObject m_finishBorder;

        /// <summary>
        /// Activated in this order at the end of the constructor, so Awakes run for Main Camera,
        /// EventSystem, Sound, AnimationController, FPS, Canvas and GameMain in turn, each tree
        /// depth first.
        /// </summary>
        private readonly List<GameObject> m_roots = new List<GameObject>();
        /// <summary>
        /// Kept so that BuildIntro can hand the tips object to the intro panel.
        /// </summary>
        private GameObject m_tips;

        public Scene()
        {
            // Centred on the 1080 x 1920 screen, 10 units in front of it.
            Root("Main Camera").AddComponent<Camera>().transform.position = new Vector3(540, 960, -10);
            m_eventSystem = Root("EventSystem");
            BuildSound();
            Root("AnimationController").AddComponent<XAnimationController>();
            Root("FPS").AddComponent<XShowFPS>();
            m_canvas = Make("Canvas", null, 540, 960, 1080, 1920);
            // Make leaves a parentless object inactive but does not record it, so the canvas joins
            // the roots here.
            m_roots.Add(m_canvas);
            XUIRegister register = m_canvas.AddComponent<XUIRegister>();
            // Each builder creates its panel under the canvas, so this order is also the panels'
            // sibling order; BuildPlayGame must come before BuildIntro, which reads m_playGame,
            // m_tips and m_skills.
            register.m_views = new XView[]
            {
                BuildPlayGame(), BuildIntro(), BuildStartGame(), BuildMenu(), BuildHelp(), BuildLanguage(), BuildGameEnd()
            };
            // Made last, so its Awake runs after every behaviour under the canvas has woken and
            // the views array is set.
            Root("GameMain").AddComponent<XGameMain>();

            foreach (GameObject root in m_roots)
            {
                // Components added to an inactive object are only registered; this activation
                // calls each Awake, with every field set above already in place.
                root.SetActive(true);
            }
        }

        private GameObject Root(string name)
        {
            GameObject root = new GameObject(name);
            // Deactivated before the caller adds anything, so AddComponent registers behaviours
            // without waking them.
            root.SetActive(false);
            m_roots.Add(root);
            return root;
        }

        private void BuildSound()
        {
            GameObject sound = Root("Sound");
            sound.AddComponent<XSoundController>();
            foreach (string clip in new string[] { "buttonClick", "gameStart", "click", "merge", "cheer", "cheer2", "broken", "gameOver" })
            {
                // One child per clip name, each with an AudioSource whose clip carries the same
                // name.
                GameObject source = new GameObject(clip);
                source.transform.SetParent(sound.transform, false);
                source.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
            }
        }

        private XPlayGame BuildPlayGame()
        {
            GameObject panel = Panel("PlayGamePanel");
            XPlayGame playGame = panel.AddComponent<XPlayGame>();
            m_playGame = playGame;

            GameObject board = Make("Board", panel.transform, 540, 860, 800, 800);
            for (int i = 0; i < 16; i++)
            {
                GameObject cell = Make("Cell" + i, board.transform, CellX(i), CellY(i), 190, 190);
                cell.AddComponent<Image>();
                cell.AddComponent<Animation>();
                // A copy for each pass so every lambda keeps its own index; the loop's i is one
                // variable, which would leave every tap with 16.
                int id = i;
                AddClick("tap " + i, cell, () => playGame.OnImageClick(id));
            }
            // Same place and size as Board and made after it, so each piece sits over the cell
            // with the same index.
            m_gameCenter = Make("GameCenter", panel.transform, 540, 860, 800, 800);
            for (int i = 0; i < 16; i++)
            {
                XUIPiece piece = Piece("Piece" + i, m_gameCenter.transform, i, CellX(i), CellY(i), 180);
                AddClick("piece " + i, piece.gameObject, piece.OnClick);
                // Needs "tap i" from the first loop; while piece i is shown, Host passes a tap on
                // cell i to the piece.
                m_clicks["tap " + i].m_cover = m_clicks["piece " + i];
            }

            // The cell grid, which the intro panel also receives.
            playGame.m_imageGameObj = board;
            playGame.scoreText = Label("scoreText", panel.transform, 300, 1700, "0");
            playGame.highestText = Label("highestText", panel.transform, 780, 1700, "0");
            playGame.m_slider = Make("Slider", panel.transform, 540, 1350, 800, 40).AddComponent<Slider>();
            playGame.m_particle = Make("Particle", panel.transform, 540, 860, 10, 10).AddComponent<ParticleSystem>();
            playGame.m_gameOver = Label("GameOver", panel.transform, 540, 960, "GAME OVER").gameObject;
            // Created active under the still-inactive root and hidden here, so it starts hidden.
            playGame.m_gameOver.SetActive(false);

            GameObject tips = Make("Tips", panel.transform, 530, 1530, 400, 160);
            m_tips = tips;
            XTipsAnimation tipsAnimation = tips.AddComponent<XTipsAnimation>();
            // Every tip piece has ID 0; Tip1 and Tip2 start shown, the rest pass false and start
            // hidden.
            tipsAnimation.m_tip1 = Piece("Tip1", tips.transform, 0, 440, 1530, 150);
            tipsAnimation.m_tip2 = Piece("Tip2", tips.transform, 0, 620, 1530, 100);
            tipsAnimation.m_tip1Animation = Piece("Tip1Animation", tips.transform, 0, 440, 1530, 150, false);
            tipsAnimation.m_tip2Animation = Piece("Tip2Animation", tips.transform, 0, 620, 1530, 100, false);
            tipsAnimation.m_tip2Scale = Piece("Tip2Scale", tips.transform, 0, 620, 1530, 100, false);
            tipsAnimation.m_bottomImage1 = Piece("BottomImage1", tips.transform, 0, 440, 250, 100, false);
            tipsAnimation.m_bottomImage2 = Piece("BottomImage2", tips.transform, 0, 620, 250, 100, false);

            GameObject skillBar = Make("SkillButtons", panel.transform, 540, 350, 1000, 200);
            XPlaySkillButtons skills = skillBar.AddComponent<XPlaySkillButtons>();
            m_skills = skills;
            // Skill buttons sit 200 pixels apart from x 240 to 840, each with a count label 50
            // pixels below.
            skills.m_shatterButton = SkillButton("ShatterButton", skillBar.transform, 240, "shatter", skills.OnShaterredButtonClick);
            skills.m_transformButton = SkillButton("TransformButton", skillBar.transform, 440, "transform", skills.OnTransformButtonClick);
            skills.m_replaceButton = SkillButton("ReplaceButton", skillBar.transform, 640, "replace", skills.OnReplaceButtonClick);
            skills.m_backButton = SkillButton("BackButton", skillBar.transform, 840, "back", skills.OnBackButtonClick);
            // The mask covers the full screen and, like the images after it, starts hidden.
            skills.m_maskImage = Hidden(Make("OrbMask", skillBar.transform, 540, 960, 1080, 1920));
            skills.m_openImage = Hidden(Make("OrbGlow", skillBar.transform, 540, 1350, 200, 200));
            skills.m_shatterImage = Hidden(Make("ShatterImage", skillBar.transform, 540, 960, 150, 150));
            skills.m_transformImage = Hidden(Make("TransformImage", skillBar.transform, 540, 960, 150, 150));
            skills.m_replaceImage = Hidden(Make("ReplaceImage", skillBar.transform, 540, 960, 150, 150));
            skills.m_particle1 = Make("OrbParticle1", skillBar.transform, 540, 1350, 10, 10).AddComponent<ParticleSystem>();
            skills.m_particle2 = Make("OrbParticle2", skillBar.transform, 540, 960, 10, 10).AddComponent<ParticleSystem>();
            skills.m_image = Make("Orb", skillBar.transform, 940, 1350, 80, 80);
            skills.m_image.AddComponent<Image>();
            skills.m_image.AddComponent<Animation>();
            // Both scripts get the same Button objects, so a change to interactable made by either
            // one shows for both.
            playGame.m_replaceBtn = skills.m_replaceButton;
            playGame.backBtn = skills.m_backButton;
            // The command "menu" opens the start view through the skill bar's script.
            MakeButton("MenuButton", panel.transform, 980, 1820, "menu", skills.OnOpenStartView);
            return playGame;
        }

        private XIntroPanel BuildIntro()
        {
            GameObject panel = Panel("IntroPanel");
            XIntroPanel intro = panel.AddComponent<XIntroPanel>();
            m_intro = intro;
            GameObject click = Make("IntroClick", panel.transform, 540, 960, 1080, 1920);
            // A full-screen Image with no Button, so Refusal's interactable check never applies to
            // "next".
            click.AddComponent<Image>();
            AddClick("next", click, intro.OnClick);

            intro.m_introBox = Make("Box", panel.transform, 540, 960, 200, 200);
            intro.m_introBox.AddComponent<Image>();
            intro.m_introBox.AddComponent<Animation>();
            intro.m_introHandler = Make("Hand", panel.transform, 540, 960, 100, 100);
            intro.m_introHandler.AddComponent<Image>();
            // These are objects on PlayGamePanel; reading them here throws if BuildPlayGame has
            // not run first.
            intro.m_imageObj = m_playGame.m_imageGameObj;
            intro.m_gameObject1 = m_tips;
            intro.m_gameObject2 = m_skills.m_shatterButton.gameObject;
            intro.m_gameObject3 = m_skills.m_transformButton.gameObject;
            intro.m_gameObject4 = m_skills.m_replaceButton.gameObject;
            intro.m_welcomePanel = Hidden(Make("Welcome", panel.transform, 540, 960, 900, 400));
            // The label's text starts empty; only the key Welcome is set on its XI18NLabel.
            Label("WelcomeText", intro.m_welcomePanel.transform, 540, 960, string.Empty).gameObject.AddComponent<XI18NLabel>().m_key = "Welcome";
            return intro;
        }

        private XStartGame BuildStartGame()
        {
            GameObject panel = Panel("StartGamePanel");
            XStartGame startGame = panel.AddComponent<XStartGame>();
            // The buttons stack downward 200 pixels apart, starting at y 1100.
            MakeButton("StartButton", panel.transform, 540, 1100, "start", startGame.OnStartGame);
            MakeButton("RankingButton", panel.transform, 540, 900, "ranking", startGame.OnRankingButtonClick);
            MakeButton("AchievementButton", panel.transform, 540, 700, "achievement", startGame.OnAchievementButtonClick);
            MakeButton("LanguagesButton", panel.transform, 540, 500, "languages", startGame.OnMenuButtonClick);
            return startGame;
        }

        private XOverMainMenu BuildMenu()
        {
            GameObject panel = Panel("GameMenuPanel");
            XOverMainMenu menu = panel.AddComponent<XOverMainMenu>();
            menu.m_image = Make("Backdrop", panel.transform, 540, 960, 1080, 1920);
            // Full-screen with zero alpha, so it cannot be seen yet lies beneath the content.
            menu.m_image.AddComponent<Image>().color = new Color(0, 0, 0, 0);
            menu.m_context = Make("Content", panel.transform, 540, 960, 800, 1000);
            Transform content = menu.m_context.transform;
            Button audio = MakeButton("AudioButton", content, 540, 1300, "audio", menu.OnAudioClick);
            // A child of the audio button, placed at the button's own position.
            menu.m_audioText = Label("AudioText", audio.transform, 540, 1300, string.Empty);
            MakeButton("RestartButton", content, 540, 1100, "restart", menu.OnRestartClick);
            MakeButton("MainButton", content, 540, 900, "main", menu.OnMainPanelClick);
            MakeButton("HelpButton", content, 540, 700, "help", menu.OnHelpPanel);
            MakeButton("ExitButton", content, 540, 500, "exit", menu.OnExitClick);
            return menu;
        }

        private XHelpPanel BuildHelp()
        {
            GameObject panel = Panel("HelpPanel");
            XHelpPanel help = panel.AddComponent<XHelpPanel>();
            Label("HelpText", panel.transform, 540, 1100, string.Empty).gameObject.AddComponent<XI18NLabel>().m_key = "HelpText";
            MakeButton("CloseButton", panel.transform, 540, 400, "close", help.OnExit);
            return help;
        }

        private XOverLanguage BuildLanguage()
        {
            GameObject panel = Panel("LanguagePanel");
            XOverLanguage language = panel.AddComponent<XOverLanguage>();
            int y = 1300;
            foreach (string name in new string[] { "English", "ChineseSimplified", "ChineseTraditional", "Chinese" })
            {
                // The lambda reads button only when clicked, after MakeButton has assigned it;
                // declaring it inside the loop gives each lambda its own Button.
                Button button = null;
                button = MakeButton(name, panel.transform, 540, y, "lang " + name, () => language.OnLanguageButtonClick(button));
                // The language buttons land at y 1300, 1100, 900 and 700, and cancel lands at 500.
                y -= 200;
            }
            MakeButton("CancelButton", panel.transform, 540, y, "cancel", language.OnExitButtonClick);
            return language;
        }

        private XGameEnd BuildGameEnd()
        {
            GameObject panel = Panel("FinishGamePanel");
            XGameEnd gameEnd = panel.AddComponent<XGameEnd>();
            gameEnd.m_text = Label("SloganText", panel.transform, 540, 1750, string.Empty);
            gameEnd.m_scroe = Label("ScoreText", panel.transform, 300, 1600, string.Empty);
            gameEnd.m_historyScore = Label("BestText", panel.transform, 780, 1600, string.Empty);
            m_finishBorder = Make("FinishGameBorder", panel.transform, 540, 960, 800, 800);
            for (int i = 0; i < 16; i++)
            {
                // Laid out like the play board but 100 pixels higher; no clicks are registered for
                // these pieces.
                Piece("FinishPiece" + i, m_finishBorder.transform, i, CellX(i), CellY(i) + 100, 180);
            }
            MakeButton("HomeButton", panel.transform, 300, 300, "home", gameEnd.OnMainPageButtonClick);
            MakeButton("ReplayButton", panel.transform, 780, 300, "replay", gameEnd.OnRePlayGameButtonClick);
            return gameEnd;
        }

        private static float CellX(int id)
        {
            // Column id % 4 gives x 240, 440, 640 or 840; id 6 is column 2, so x 640.
            return 240 + (id % 4) * 200;
        }

        private static float CellY(int id)
        {
            // Row id / 4 gives y 1160, 960, 760 or 560, so row 0 is at the top; id 6 is row 1, so
            // y 960, and the grid centres on 540, 860.
            return 1160 - (id / 4) * 200;
        }

        private GameObject Panel(string name)
        {
            // Full-screen and centred, it becomes the canvas's last child at the time of the call.
            return Make(name, m_canvas.transform, 540, 960, 1080, 1920);
        }

        private static GameObject Make(string name, Transform parent, float x, float y, float width, float height)
        {
            GameObject gameObject = new GameObject(name, typeof(RectTransform));
            if (parent == null)
            {
                // A parentless object is a root and starts inactive; children stay active
                // themselves and take effect when their root does.
                gameObject.SetActive(false);
            }
            // The parent is set first so that x and y are read as world coordinates and stored as
            // an offset from the parent.
            gameObject.transform.SetParent(parent, false);
            gameObject.transform.position = new Vector3(x, y, 0);
            ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
            return gameObject;
        }

        private static GameObject Hidden(GameObject gameObject)
        {
            gameObject.SetActive(false);
            return gameObject;
        }

        private static Text Label(string name, Transform parent, float x, float y, string text)
        {
            // Every label is 300 by 80 pixels.
            Text label = Make(name, parent, x, y, 300, 80).AddComponent<Text>();
            label.text = text;
            return label;
        }

        private static XUIPiece Piece(string name, Transform parent, int id, float x, float y, float size, bool active = true)
        {
            GameObject gameObject = Make(name, parent, x, y, size, size);
            // With active false the piece stays hidden once its root is shown, yet its fields are
            // still set below.
            gameObject.SetActive(active);
            XUIPiece piece = gameObject.AddComponent<XUIPiece>();
            // ID is set after AddComponent; no Awake runs in between because the root is still
            // inactive.
            piece.ID = id;
            piece.m_imageBackgroud = gameObject.AddComponent<Image>();
            gameObject.AddComponent<Animation>();
            // The score text is a child placed at the piece's own position.
            piece.m_textScore = Label(name + "Text", gameObject.transform, x, y, string.Empty);
            return piece;
        }

        private Button MakeButton(string name, Transform parent, float x, float y, string command, Action handler)
        {
            // Every button is 300 by 150 pixels, carries an Image and a Button, and is registered
            // under its command.
            GameObject gameObject = Make(name, parent, x, y, 300, 150);
            gameObject.AddComponent<Image>();
            Button button = gameObject.AddComponent<Button>();
            AddClick(command, gameObject, handler);
            return button;
        }

        private Button SkillButton(string name, Transform parent, float x, string command, Action handler)
        {
            Button button = MakeButton(name, parent, x, 350, command, handler);
            // The count label swaps Button for Count in the name, giving ShatterCount for example,
            // and sits 50 pixels below the button.
            Label(name.Replace("Button", "Count"), button.transform, x, 300, string.Empty);
            return button;
        }

        private void AddClick(string command, GameObject target, Action handler)
        {
            // Replaces any earlier entry with the same command, and with it that entry's cover
            // link.
            m_clicks[command] = new Click { m_target = target, m_handler = handler };
        }
    }
}
