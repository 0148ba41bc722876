// Test helpers: one engine for all tests, so they run one at a time, each from a fresh start.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class TestSetup
    {
        /// <summary>A clean engine and an empty PlayerPrefs file of the test's own; the log is returned.</summary>
        public static StringWriter Fresh()
        {
            string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
            PlayerPrefs.Reload();
            Engine.Reset();
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            return log;
        }
    }
}
