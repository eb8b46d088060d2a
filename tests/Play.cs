using System;
using System.IO;
using Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the game through the start's typed commands and keeps what it prints. Engine state
    /// is static, so tests run one at a time; each starts with an empty save folder.
    /// </summary>
    public static class Play
    {
        public static StringWriter Output { get; private set; }

        public static void Start(string scene)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-save-" + Guid.NewGuid().ToString("N"));
            UnityEngine.Random.InitState(1);
            Output = new StringWriter();
            Console.SetOut(Output);
            Commands.Start(scene);
        }

        /// <summary>Runs each command line and returns what they printed.</summary>
        public static string Run(params string[] lines)
        {
            int start = Output.GetStringBuilder().Length;
            foreach (string line in lines)
                Commands.Run(line);
            return Output.ToString().Substring(start);
        }
    }
}
