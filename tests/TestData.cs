using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Example;
using UnityEngine;
using XFramework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points the stand-in's persistent folder at a fresh folder for this test run.
    /// </summary>
    public static class TestData
    {
        [ModuleInitializer]
        internal static void FreshFolder()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", NewFolder());
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs the action with another persistent folder, then goes back to the run's own.
        /// </summary>
        public static void InFolder(string folder, Action action)
        {
            string own = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_DATA_PATH", own);
            }
        }

        /// <summary>
        /// What the action writes to the console.
        /// </summary>
        public static string Console(Action action)
        {
            TextWriter own = System.Console.Out;
            StringWriter writer = new StringWriter();
            System.Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(own);
            }
            return writer.ToString();
        }

        /// <summary>
        /// Runs the example as its own process on the given data folder, feeding it the commands,
        /// and gives back all it printed.
        /// </summary>
        public static string RunExample(string folder, params string[] commands)
        {
            ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
            info.ArgumentList.Add("exec");
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            info.WorkingDirectory = AppContext.BaseDirectory;
            info.Environment["GAME_DATA_PATH"] = folder;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            using (Process process = Process.Start(info))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                foreach (string command in commands)
                {
                    process.StandardInput.WriteLine(command);
                }
                process.StandardInput.Close();
                process.WaitForExit();
                return output.Result;
            }
        }

        public static string LastScreen(string output)
        {
            return output.Substring(output.LastIndexOf("== screen at"));
        }

        public static string FirstScreen(string output)
        {
            int start = output.IndexOf("== screen at");
            int end = output.IndexOf("\n> ", start);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        }
    }

    /// <summary>
    /// One scene for the whole run, built by the example's own scene code and started as the
    /// program starts it.
    /// </summary>
    public static class Game
    {
        private static Host s_host;

        public static Host Host
        {
            get
            {
                if (s_host == null)
                {
                    s_host = new Host();
                    s_host.Run(Host.SecondsPerCommand);
                }
                return s_host;
            }
        }

        public static XGameModel Model
        {
            get { return XGame.GetModel<XGameModel>(); }
        }

        /// <summary>
        /// Carries out the commands as the player would and gives back what was printed.
        /// </summary>
        public static string Do(params string[] commands)
        {
            return TestData.Console(() =>
            {
                foreach (string command in commands)
                {
                    Host.Execute(command);
                }
            });
        }

        public static string TopPanel()
        {
            return Host.TopPanel().name;
        }

        /// <summary>
        /// Brings the game to the play screen with the tutorial done, no skill armed, sound on, in
        /// English, and a new board from the menu's restart.
        /// </summary>
        public static void Play()
        {
            Host.Run(0f);
            if (Model.IsPushIntroPanel)
            {
                for (int i = 0; i < 13; i++)
                {
                    Do("next");
                }
            }
            string[,] closers = { { "FinishGamePanel", "replay" }, { "StartGamePanel", "start" }, { "GameMenuPanel", "exit" }, { "HelpPanel", "close" }, { "LanguagePanel", "cancel" } };
            for (int i = 0; i < closers.GetLength(0); i++)
            {
                if (TopPanel() == closers[i, 0])
                {
                    Do(closers[i, 1]);
                    i = -1;
                }
            }
            XGame.Controller.SendEvent(XDefine.Event.ResetSkillButtons);
            XGame.Controller.SendEvent(XDefine.Event.StopShakePieces);
            XGame.Il8NManager.Language = SystemLanguage.English;
            PlayerPrefs.SetInt("key_sound", 1);
            Do("menu", "restart");
        }

        /// <summary>
        /// Puts the values on the board as the model's own calls do and lets the pieces show them.
        /// </summary>
        public static void SetBoard(params int[] cells)
        {
            for (int i = 0; i < 16; i++)
            {
                Model.UpdatePoint(i, i < cells.Length ? cells[i] : 0);
            }
            foreach (Transform piece in Host.m_scene.m_gameCenter.transform)
            {
                piece.GetComponent<XUIPiece>().UpdatePiece();
            }
        }

        public static string Board()
        {
            return Host.Board(Host.m_scene.m_gameCenter);
        }

        public static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        }

        public static bool ButtonOn(string name)
        {
            return GameObject.Find(name).GetComponent<UnityEngine.UI.Button>().interactable;
        }
    }
}
