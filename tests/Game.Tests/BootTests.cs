/*
 * Boots the game on a fresh device through the Host and Engine helpers and checks where it lands:
 * the scene reached, the progress UI, the database file copied into the device directory, and the
 * part data in GlobaldataManager. Host.NewDevice returns that directory, and Host.Start(dir)
 * starts again on the same directory, so saved state carries over between starts.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void Boot_copies_the_database_loads_the_parts_and_goes_to_the_first_game_then_a_restart_keeps_it()
        {
            string dir = Host.NewDevice();
            LoadingPage page = Host.Boot();

            Assert.Equal("GameFirst", Engine.CurrentScene);
            Assert.Equal("100%", page.progressText.text);
            Assert.Equal(1f, page.fillBar.fillAmount);
            Assert.True(File.Exists(Path.Combine(dir, "DiggerDB.db")));
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            // ParsInfos holds one list per part series; on a first boot each list must hold
            // exactly one part, and Assert.Single fails on an empty or longer list.
            Assert.Equal(new[] { 10001, 20001, 30001 }, data.ParsInfos.ConvertAll(l => Assert.Single(l).PartID));
            Assert.Equal(10001, data.PlayerBodyConfig.PartID);
            Assert.Equal(1, data.ParsHandBook[20001].UnLock);
            Assert.Equal(0, data.ParsHandBook[20002].UnLock);
            Assert.Empty(Engine.Errors);

            // The player finishes the tutorial and gets a part; the next start keeps both.
            data.isNewPlayer = false;
            // Adds part 20002; after the restart it must be appended to list 1 behind 20001, with
            // its handbook entry unlocked.
            data.GetParts(20002, 1, true);
            // Restarting on the same directory with isNewPlayer cleared sends the boot to NewMain
            // instead of GameFirst.
            Host.Start(dir);
            Host.Boot();

            Assert.Equal("NewMain", Engine.CurrentScene);
            data = Singleton<GlobaldataManager>.Instance;
            Assert.Equal(new[] { 20001, 20002 }, data.ParsInfos[1].ConvertAll(p => p.PartID));
            Assert.Equal(1, data.ParsHandBook[20002].UnLock);
        }

        [Fact]
        public void Game_main_prepares_the_same_data()
        {
            string dir = Host.NewDevice();
            Assert.NotNull(GameMain.Instance);
            // GameMain prepares the data over several frames, so frames are stepped for up to 1 s
            // until ParsInfos is set.
            Assert.True(Engine.RunUntil(() => Singleton<GlobaldataManager>.Instance.ParsInfos != null, 1f));

            Assert.True(File.Exists(Path.Combine(dir, "DiggerDB.db")));
            Assert.Equal(3, Singleton<GlobaldataManager>.Instance.ParsInfos.Count);
            Assert.Equal(30001, Singleton<GlobaldataManager>.Instance.PlayerWheelConfig.PartID);
        }

        [Fact]
        public void A_failed_copy_leaves_no_database_so_the_next_start_copies_it()
        {
            string dir = Host.NewDevice();
            string db = Path.Combine(dir, "DiggerDB.db");
            // Pointing dataPath at a location that cannot be read makes the database copy fail.
            Application.dataPath = Path.Combine(dir, "unreadable-package"); // the bundled file cannot be read
            Engine.CreateSceneObject<LoadingPage>();
            Engine.Steps(10);
            // The failed copy must leave no file behind, so the next start copies it again.
            Assert.False(File.Exists(db));

            Host.Start(dir);
            // Set again after the restart so that GameMain's copy fails as well.
            Application.dataPath = Path.Combine(dir, "unreadable-package");
            Assert.NotNull(GameMain.Instance);
            Engine.Steps(10);
            Assert.False(File.Exists(db));

            // This start keeps the default dataPath, so the copy succeeds.
            Host.Start(dir);
            Host.Boot();
            Assert.Equal("GameFirst", Engine.CurrentScene);
            Assert.Equal(3, Singleton<GlobaldataManager>.Instance.ParsInfos.Count);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Async_loader_follows_the_progress_then_activates_the_main_scene()
        {
            Host.NewDevice();
            Loading loading = Engine.CreateSceneObject<Loading>();
            var seen = new System.Collections.Generic.List<string>();
            // Stops once any scene load is recorded, or after 3 s of game time.
            while (Engine.SceneHistory.Count == 0 && Time.time < 3f)
            {
                Engine.Step();
                // Records a label only when it changes, so seen lists each progress step once.
                if (seen.Count == 0 || seen[seen.Count - 1] != loading.PerText.text) seen.Add(loading.PerText.text);
            }

            Assert.Equal(new[] { "0%", "30%", "60%", "100%" }, seen);
            Assert.Equal("NewMain", Engine.CurrentScene);
            Assert.Equal(1f, loading.PerImage.fillAmount);
        }
    }
}
