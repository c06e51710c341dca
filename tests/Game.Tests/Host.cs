using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>The first-visit guides (GlobaldataManager.isFirstOpen*) a player is past.</summary>
    [Flags]
    public enum Seen { None = 0, Main = 1, Shop = 2, Refit = 4, Compose = 8, All = 15 }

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

        /// <summary>
        /// A player past the tutorial and the guides <paramref name="seen"/> at <paramref name="level"/>
        /// (last seen at <paramref name="oldLevel"/>, by default the same), booted on a new device, before the menu loads.
        /// </summary>
        public static GlobaldataManager Player(int level, Seen seen, int? oldLevel = null)
        {
            NewDevice();
            Boot();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            data.isNewPlayer = false;
            data.isFirstOpenMain = !seen.HasFlag(Seen.Main);
            data.isFirstOpenShop = !seen.HasFlag(Seen.Shop);
            data.isFirstOpenRefit = !seen.HasFlag(Seen.Refit);
            data.isFirstOpenCompose = !seen.HasFlag(Seen.Compose);
            data.level = level;
            data.oldLevel = oldLevel ?? level;
            return data;
        }

        /// <summary>Steps whole seconds of game time, one frame each.</summary>
        public static void Seconds(int n)
        {
            for (int i = 0; i < n; i++) Engine.Step(1f);
        }

        /// <summary>A tap on <paramref name="b"/>: it clicks only if it is shown and enabled.</summary>
        public static void Tap(UnityEngine.UI.Button b) { b.OnPointerClick(null); }

        // ---- scene-building helpers -------------------------------------------------------------

        /// <summary>A scene object with component T: its engine-type fields blank, <paramref name="setup"/> sets the rest; it wakes now.</summary>
        public static T Obj<T>(string name, Action<T> setup = null, Transform parent = null) where T : MonoBehaviour
        {
            return Engine.CreateSceneObject(name, setup, parent);
        }
        /// <summary>Hides <paramref name="c"/>'s object, as the scene holds it.</summary>
        public static T Hidden<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }

        /// <summary>The scene's SoundManager: one clip per sound, named after it.</summary>
        public static SoundManager Sound(Transform parent = null)
        {
            return Obj<SoundManager>("SoundManager", m =>
            {
                m.soundClips = Enum.GetValues<SoundManager.BGSound>()
                    .Select(t => new SoundManager.BGSoundClip { name = t.ToString(), type = t, clip = new AudioClip { name = t.ToString() } }).ToArray();
                m.otherSoundClips = Enum.GetValues<SoundManager.OtherSound>()
                    .Select(t => new SoundManager.OtherSoundClip { name = t.ToString(), type = t, clip = new AudioClip { name = t.ToString() } }).ToArray();
            }, parent);
        }
    }
}
