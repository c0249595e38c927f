/*
 * Drives the scene from text commands: each line is normalised, then matched against quit, pause,
 * wait or the scene's click table, after which the game clock moves on and the screen is printed
 * as text. A click first passes down to whatever shown object covers it, and Refusal checks that
 * final object before Handle runs the handler and logs anything it throws. Time moves only through
 * Run, which feeds fixed-length frames to EngineLoop, so a command's effects appear only after the
 * frames that follow it. Screen then reads the live scene: active panels, both boards, texts,
 * sliders, buttons and the last frame's GUI labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays the engine's part: runs the scene's frames, hands the player's clicks to the scripts
    /// as Unity's input would, and prints the screen as text.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Thirty frames per game second; Run divides by this, so 10 s makes 300 frames.
        /// </summary>
        public const float FrameLength = 1f / 30f;
        /// <summary>
        /// Added after every command that is not blank, quit or unknown, so the Starts, Updates and
        /// coroutines a click sets off play out before the screen is printed.
        /// </summary>
        public const float SecondsPerCommand = 10f;

        public readonly Scene m_scene;

        public Host()
        {
            // The Scene constructor already activates its roots, so every Awake has run here,
            // while Starts wait for the first frame of Run.
            m_scene = new Scene();
        }

        public void Run(float seconds)
        {
            // The frame count is rounded, not truncated: 0.02 s is 0.6 frames and runs one frame,
            // while 0.01 s is 0.3 and runs none.
            EngineLoop.Run(seconds, FrameLength);
        }

        /// <summary>
        /// Carries out one command, then runs 10 seconds and prints the screen. Gives false on quit.
        /// </summary>
        public bool Execute(string line)
        {
            // Collapses runs of spaces and tabs and trims the ends, so "  tap\t 3 " becomes "tap
            // 3" and matches a click key.
            string command = string.Join(" ", line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            if (command.Length == 0)
            {
                // A blank line gives no echo, runs no frames and prints no screen.
                return true;
            }
            Console.WriteLine("> " + command);
            float seconds;
            Click click;
            if (command == "quit")
            {
                return false;
            }
            else if (command == "pause")
            {
                // Both calls come before any frame runs, so behaviours get the background and
                // foreground notices back to back at the same game time.
                EngineLoop.Pause(true);
                EngineLoop.Pause(false);
                Console.WriteLine("(the app went to the background and came back)");
            }
            else if (command.StartsWith("wait ") && float.TryParse(command.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
            {
                Run(seconds);
            }
            else if (m_scene.m_clicks.TryGetValue(command, out click))
            {
                // With Piece5 shown, "tap 5" becomes "piece 5"; the chain is followed as long as
                // each cover is shown.
                while (click.m_cover != null && click.m_cover.m_target.activeInHierarchy)
                {
                    click = click.m_cover;
                    Console.WriteLine("(the click lands on " + click.m_target.name + ")");
                }
                // Checks the object the click finally reached, not the one the command named.
                string refusal = Refusal(click.m_target);
                if (refusal != null)
                {
                    Console.WriteLine("click not taken: " + refusal);
                }
                else
                {
                    Handle(click.m_handler);
                }
            }
            else
            {
                Console.WriteLine("unknown command: " + command);
                // Returns before any frames run, so the clock stands still and no screen is
                // printed.
                return true;
            }
            // Refused clicks also get here, so a click that was not taken still lets 10 s pass.
            Run(SecondsPerCommand);
            Console.WriteLine(Screen());
            return true;
        }

        /// <summary>
        /// Why Unity's input would not deliver a click on the target, or null when it would.
        /// </summary>
        public string Refusal(GameObject target)
        {
            // The first failing check is reported, so an inactive EventSystem outranks every other
            // reason.
            if (!m_scene.m_eventSystem.activeInHierarchy)
            {
                return "input is off (the EventSystem is inactive)";
            }
            if (!target.activeInHierarchy)
            {
                return target.name + " is not shown";
            }
            Button button = target.GetComponent<Button>();
            // Only targets carrying a Button can be off; plain Image targets such as board cells
            // or IntroClick skip this check.
            if (button != null && !button.interactable)
            {
                return target.name + " is off";
            }
            GameObject top = TopPanel();
            // IsChildOf is true for the panel itself, so the target must be the top panel or lie
            // under it.
            if (top != null && !target.transform.IsChildOf(top.transform))
            {
                return top.name + " covers " + target.name;
            }
            return null;
        }

        private static void Handle(Action handler)
        {
            try
            {
                // A throwing handler is only logged, so the command still goes on to run time and
                // print the screen.
                handler();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        /// <summary>
        /// The full-screen panel drawn last, which takes every click.
        /// </summary>
        public GameObject TopPanel()
        {
            GameObject top = null;
            // The last canvas child whose own flag is set wins, so sibling order decides the top
            // panel; with none active the result is null and Refusal skips that check.
            foreach (Transform panel in m_scene.m_canvas.transform)
            {
                if (panel.gameObject.activeSelf)
                {
                    top = panel.gameObject;
                }
            }
            return top;
        }

        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            screen.AppendFormat(CultureInfo.InvariantCulture, "== screen at {0:F1} s ==\n", Time.time);
            List<string> panels = new List<string>();
            // Names appear in sibling order, so the last one is the panel TopPanel returns.
            foreach (Transform panel in m_scene.m_canvas.transform)
            {
                if (panel.gameObject.activeSelf)
                {
                    panels.Add(panel.name);
                }
            }
            screen.Append("panels: " + string.Join(" > ", panels) + "\n");
            foreach (GameObject board in new GameObject[] { m_scene.m_gameCenter, m_scene.m_finishBorder })
            {
                // A board is printed only when it and every ancestor are active, while the panel
                // list reads only each panel's own flag.
                if (board.activeInHierarchy)
                {
                    screen.Append(board.name + ":\n" + Board(board));
                }
            }
            List<string> texts = new List<string>();
            List<string> buttons = new List<string>();
            foreach (GameObject shown in Shown(m_scene.m_canvas.transform, new List<GameObject>()))
            {
                Text text = shown.GetComponent<Text>();
                // Board already prints the texts under both boards; escaping newlines keeps each
                // text on one line.
                if (text != null && !IsOnBoard(shown.transform))
                {
                    texts.Add(shown.name + " \"" + text.text.Replace("\n", "\\n") + "\"");
                }
                Slider slider = shown.GetComponent<Slider>();
                if (slider != null)
                {
                    // Each slider line is written as it is met, so it comes above the texts and
                    // buttons lines.
                    screen.AppendFormat(CultureInfo.InvariantCulture, "slider: {0:F2}\n", slider.value);
                }
                Button button = shown.GetComponent<Button>();
                if (button != null)
                {
                    buttons.Add(shown.name + (button.interactable ? " on" : " off"));
                }
            }
            screen.Append("texts: " + string.Join(", ", texts) + "\n");
            screen.Append("buttons: " + string.Join(", ", buttons) + "\n");
            screen.Append("gui: " + string.Join(", ", EngineLoop.LastFrameLabels));
            return screen.ToString();
        }

        /// <summary>
        /// The board as its pieces show it, a row a line, '.' where a piece is hidden.
        /// </summary>
        public static string Board(GameObject board)
        {
            // Indexed by XUIPiece.ID, so every child needs an XUIPiece with an ID from 0 to 15; a
            // child without one throws, and an ID no child has leaves its cell blank.
            string[] cells = new string[16];
            foreach (Transform child in board.transform)
            {
                XUIPiece piece = child.GetComponent<XUIPiece>();
                cells[piece.ID] = child.gameObject.activeSelf ? piece.m_textScore.text : ".";
            }
            StringBuilder rows = new StringBuilder();
            for (int row = 0; row < 4; row++)
            {
                // Two spaces, then each cell right-aligned in three characters: 2, 4 and two
                // hidden pieces give "    2  4  .  .".
                rows.AppendFormat("  {0,3}{1,3}{2,3}{3,3}\n", cells[row * 4], cells[row * 4 + 1], cells[row * 4 + 2], cells[row * 4 + 3]);
            }
            return rows.ToString();
        }

        private bool IsOnBoard(Transform transform)
        {
            // Also true for the two board objects themselves.
            return transform.IsChildOf(m_scene.m_gameCenter.transform) || transform.IsChildOf(m_scene.m_finishBorder.transform);
        }

        /// <summary>
        /// Appends to the list it is given, parent before children, and stops at any object whose
        /// own flag is off.
        /// </summary>
        private static List<GameObject> Shown(Transform transform, List<GameObject> shown)
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    shown.Add(child.gameObject);
                    Shown(child, shown);
                }
            }
            return shown;
        }
    }
}
