using System;
using System.IO;
using System.Runtime.CompilerServices;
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
    }
}
