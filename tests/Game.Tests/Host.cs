using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Plays the host for the tests: a fresh device (data folder), the program started on it.</summary>
    public static class Host
    {
        public static readonly Assembly Game = typeof(LoadingPage).Assembly;

        /// <summary>A new phone: an empty data folder, the program started on it.</summary>
        public static string NewDevice()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Start(dir);
            return dir;
        }

        /// <summary>Starts the program (again) on the device whose data folder is <paramref name="dir"/>.</summary>
        public static void Start(string dir)
        {
            // A new process has no singletons yet.
            foreach (Type t in Game.GetTypes())
            {
                if (t.IsGenericTypeDefinition || t.IsAbstract) continue;
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>) && b.GetGenericArguments()[0] == t)
                        b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            Engine.Boot(dir, Game);
        }

        /// <summary>The boot scene as the player starts the program: runs until it loads the next scene.</summary>
        public static LoadingPage Boot()
        {
            LoadingPage page = Engine.CreateSceneObject<LoadingPage>();
            Assert.True(Engine.RunUntil(() => Engine.SceneHistory.Count > 0, 5f), "the boot scene loaded no scene");
            return page;
        }
    }
}
