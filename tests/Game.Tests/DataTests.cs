/*
 * Checks the game's configuration look-ups and saved progress on a fresh device. J3 reads values
 * from the bundled tables through the config singletons, including under a German culture. J4
 * serves replacement AI tables from a local HTTP server, runs the same coroutines the lobby and
 * match start, and checks which values were merged and which fall back to the bundled ones after a
 * missing file, an empty file or a dead server. J5 changes progress, restarts with Host.Start on
 * the same directory and checks it reads back. LoadAiConfigs is the shared step: bundled AI tables
 * first, then the network loaders for a few frames.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        [Fact]
        public void J3_Config_tables_answer_the_games_look_ups_with_the_shipped_values()
        {
            Host.NewDevice();
            Host.Boot(); // the handbook the AI part picker reads comes from the database

            // Init loads the bundled AI tables; each look-up takes an AI level and a config name.
            Singleton<GetAIConfig>.Instance.Init();
            Assert.Equal(10f, Singleton<GetAIConfig>.Instance.GetConfig(1, "RoundInner"));
            Assert.Equal(1.5f, Singleton<GetAIConfig>.Instance.GetConfig(3, "AttackInterval"));
            AILevelPack pack = Singleton<GetAILevelConfig>.Instance.GetAILevelPack();
            // At the new player's star count the mix is 8 low, 2 mid and 0 high-level AIs.
            Assert.Equal((8, 2, 0), (pack.LowLv, pack.MidLv, pack.HighLv));
            Singleton<GlobaldataManager>.Instance.starNum = 400; // the open top row
            // At 400 stars the pack comes from another row, with 5 high-level AIs.
            Assert.Equal(5, Singleton<GetAILevelConfig>.Instance.GetAILevelPack().HighLv);
            // A request for 16 names returns 16 distinct ones.
            Assert.Equal(16, Singleton<GetAINameCfg>.Instance.GetNames(16).Distinct().Count());
            GetAINameCfg names = Singleton<GetAINameCfg>.Instance;
            Singleton<GlobaldataManager>.Instance.playerName = names.GetName(3); // the player took a bot's name
            System.Collections.Generic.List<string> all = null;
            // GetNames runs on a task with a five-second limit so that, if it cannot collect that
            // many names, the test fails instead of hanging.
            Assert.True(System.Threading.Tasks.Task.Run(() => all = names.GetNames(names.GetAllNameNumber())).Wait(5000), "GetNames never returned");
            // Asking for every name yields one fewer distinct name, because the one the player
            // took is left out.
            Assert.Equal(names.GetAllNameNumber() - 1, all.Distinct().Count());
            Assert.DoesNotContain(names.GetName(3), all);

            Assert.Equal("防御力提升20%", Singleton<GetAllSkillCfg>.Instance.GetDescription(10004, 2));
            Assert.Equal("受到攻击时每秒回复7%生命，持续3秒，冷却26秒", Singleton<GetAllSkillCfg>.Instance.GetDescription(10006, 2));
            Assert.Equal(8, Singleton<GetAllSkillCfg>.Instance.GetSkillCd(20006, 2));
            Assert.Equal(0.2f, Singleton<GetAllSkillCfg>.Instance.GetAddition(20004, 2));
            Assert.Equal(30, Singleton<GetSkillConfig>.Instance.GetConfig("God", 1).ColdTime);
            Assert.Equal("10004", Singleton<GetHandBookConfig>.Instance.GetConfig(10004).Skill);

            // Each result is cast to the property class of its part type: body, weapon, wheel.
            Assert.Equal(100, ((CarBodyProperty)GetPropertyConfig.GetConfig(0, 0, 1)).Hp);
            Assert.Equal(100, ((WeaponProperty)GetPropertyConfig.GetConfig(1, 6, 3)).Attack); // stars past the table use its last row
            Assert.Equal(0.05f, ((CarWheelProperty)GetPropertyConfig.GetConfig(2, 0, 1)).SpeedUpRatio);
            Assert.Equal(150, GetPropertyConfig.GetConfig(0, 0, 1).GetCostCoin(2));

            Assert.Equal(100, Singleton<GetCarPriceCfg>.Instance.GetPrice(0));
            Assert.Equal(5, Singleton<GetCarProfitCfg>.Instance.GetProfit(0));
            Assert.Equal(300, Singleton<GetShowCarProfitCfg>.Instance.GetShowNum(0));
            Assert.Equal(200, Singleton<GetComposeCarPrizeCfg>.Instance.GetPrize(1));
            Assert.Equal(500, Singleton<GetSettlementCoinCfg>.Instance.GetCoinNum(0));
            Assert.Equal(10, Singleton<GetResultCoinConfig>.Instance.GetConfig(0).KillCoin);

            Assert.Equal("青铜3", Singleton<GetRankCfg>.Instance.GetRank(2));
            Assert.Equal(20020, Singleton<GetRankCfg>.Instance.GetPrize(2));
            // A rank star count past the table gives −1.
            Assert.Equal(-1, Singleton<GetRankCfg>.Instance.GetUnlockStarNum(999));
            Assert.Equal("菜鸟森林", Singleton<GetDituCfg>.Instance.GetSceneName(1));
            Assert.Equal(15, Singleton<GetGameSceneCfg>.Instance.GetPlayerNum(1));
            Assert.Equal(30, Singleton<GetGameSceneCfg>.Instance.GetUnlockStarNum(1));
            // Every prop returned for these arguments has rarity 2.
            Assert.All(Singleton<GetPropsCfg>.Instance.GetProps(3, 6, 9), p => Assert.Equal(2, p.rarity));
            Assert.Equal(700, Singleton<GetUAVConfig>.Instance.GetCostCoin(40001, 2));
            // The float is compared to four decimal places.
            Assert.Equal(0.07f, Singleton<GetUAVConfig>.Instance.GetCrits(40001, 2), 4);
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a phone set to German
            try
            {
                // German culture uses a comma as decimal separator; the same value must come back,
                // so the look-up must not depend on the current culture's number format.
                Assert.Equal(0.07f, Singleton<GetUAVConfig>.Instance.GetCrits(40001, 2), 4);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

            // Level 0 AI parts: 8 in 10 common, 2 rare, levels 1..3 for a common one.
            Assert.Contains(Singleton<GetAIComponentConfig>.Instance.GetConfigPartID(0), new[] { 10001, 10002 });
            Assert.InRange(Singleton<GetAIComponentConfig>.Instance.GetConfigPartLevel(0), 1, 3);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Holds the coroutines the lobby (MyGameManager.Awake) and the match (LoadGame.Start) start.</summary>
        class SceneHost : MonoBehaviour { }

        /// <summary>What LoadGame.Start and MyGameManager.Awake do with the remote AI tables.</summary>
        static void LoadAiConfigs()
        {
            // The coroutines need a live MonoBehaviour in the scene to run on.
            SceneHost host = Engine.CreateSceneObject<SceneHost>();
            // Bundled tables are loaded first so the network loaders have values to merge over.
            Singleton<GetAIConfig>.Instance.Init();
            host.StartCoroutine(Singleton<GetAIConfig>.Instance.InitNetConfig());
            host.StartCoroutine(Singleton<GetAILevelConfig>.Instance.InitNetConfig());
            // Five frames give both requests time to finish and merge.
            Engine.Steps(5);
        }

        [Fact]
        public void J4_Remote_AI_config_is_merged_over_the_bundled_tables_and_a_network_error_keeps_them()
        {
            string dir = Host.NewDevice();
            // Binding port 0 lets the OS pick a free port; the listener is stopped again so
            // HttpListener can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var served = new System.Collections.Generic.Dictionary<string, string>
            {
                ["/json/AIConfig1.json"] = "[{\"ConfigName\":\"RoundInner\",\"ConfigValue\":40},{\"ConfigName\":\"SkillPer\",\"ConfigValue\":0.7}]",
                ["/json/AIConfig2.json"] = "[]",
                ["/json/AIConfig3.json"] = "[{\"ConfigName\":\"AttackInterval\",\"ConfigValue\":0.5}]",
                ["/json/AILeveLConfig.json"] = "[{\"MinStar\":0,\"MaxStar\":-1,\"LowLv\":2,\"MidLv\":2,\"HighLv\":6}]",
            };
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // A background thread answers requests until GetContext throws, which happens once the
            // listener is stopped or closed.
            new System.Threading.Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = server.GetContext(); } catch (Exception) { return; }
                    // Unknown paths get a 404 with a plain text body, which the loaders must treat
                    // as a missing file.
                    if (!served.TryGetValue(ctx.Request.Url.AbsolutePath, out string text)) { ctx.Response.StatusCode = 404; text = "Not Found"; }
                    byte[] body = Encoding.UTF8.GetBytes(text);
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            // Requests to the config host are sent to the local server instead.
            UnityWebRequest.HostOverrides["configs.example"] = "http://127.0.0.1:" + port;
            try
            {
                LoadAiConfigs();

                GetAIConfig ai = Singleton<GetAIConfig>.Instance;
                // Served values replace bundled ones (10 bundled, 40 served); names not served
                // keep their bundled value.
                Assert.Equal(40f, ai.GetConfig(1, "RoundInner"));
                Assert.Equal(15f, ai.GetConfig(1, "RoundMiddle")); // not served: bundled
                Assert.Equal(0.7f, ai.GetConfig(1, "SkillPer"));
                // An empty JSON array for level 2 leaves its bundled 12.
                Assert.Equal(12f, ai.GetConfig(2, "RoundInner"));
                Assert.Equal(0.5f, ai.GetConfig(3, "AttackInterval"));
                AILevelPack pack = Singleton<GetAILevelConfig>.Instance.GetAILevelPack();
                // The served level row, spanning stars 0 to −1, replaces the bundled mix.
                Assert.Equal((2, 2, 6), (pack.LowLv, pack.MidLv, pack.HighLv));

                // Next start, two files are gone from the server and one is empty: those keep the bundled values.
                served.Remove("/json/AIConfig1.json");
                served.Remove("/json/AILeveLConfig.json");
                served["/json/AIConfig2.json"] = "";
                // Restarting on the same device directory starts again from the bundled tables, so
                // each value below comes only from this round's responses.
                Host.Start(dir);
                LoadAiConfigs();

                // The 404 for level 1 keeps the bundled 10; nothing served in the first round
                // carried over.
                Assert.Equal(10f, Singleton<GetAIConfig>.Instance.GetConfig(1, "RoundInner"));
                Assert.Equal(12f, Singleton<GetAIConfig>.Instance.GetConfig(2, "RoundInner"));
                // Level 3's file is still served, so its 0.5 is merged again.
                Assert.Equal(0.5f, Singleton<GetAIConfig>.Instance.GetConfig(3, "AttackInterval"));
                pack = Singleton<GetAILevelConfig>.Instance.GetAILevelPack();
                Assert.Equal((8, 2, 0), (pack.LowLv, pack.MidLv, pack.HighLv));
                Assert.Empty(Engine.Errors);

                // Next start, the server is gone: the requests fail as network errors.
                server.Stop();
                Host.Start(dir);
                LoadAiConfigs();

                // With the server stopped every request fails and all values stay bundled;
                // SkillPer, only ever served, reads 0.
                Assert.Equal(10f, Singleton<GetAIConfig>.Instance.GetConfig(1, "RoundInner"));
                Assert.Equal(0f, Singleton<GetAIConfig>.Instance.GetConfig(1, "SkillPer"));
                pack = Singleton<GetAILevelConfig>.Instance.GetAILevelPack();
                Assert.Equal((8, 2, 0), (pack.LowLv, pack.MidLv, pack.HighLv));
                // The failed requests are not logged as engine errors.
                Assert.Empty(Engine.Errors);
            }
            finally
            {
                // Removing the override and closing the server keep other tests off this port and
                // end the serving thread.
                UnityWebRequest.HostOverrides.Remove("configs.example");
                server.Close();
            }
        }

        [Fact]
        public void J5_Saved_progress_survives_a_restart()
        {
            string dir = Host.NewDevice();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            // Init creates the new player's save.
            data.Init();
            string firstDay = data.firstLoginDay;
            // These calls net 3000000800; the saved 3000001800 shows the 1000 coins a new player
            // starts with.
            data.AddCoin(500);
            data.SubCoin(200);
            data.AddCoin(3000000000UL); // a balance past int's range
            data.AddCoin(500);
            data.DiamondNum += 150;
            // The reads after restart are 150 and 95, so a new save starts at 0 diamonds and 100
            // Tili.
            data.Tili -= 5;
            data.level = 7;
            data.starNum = 42;
            data.isPlayBGM = false;
            data.isVibrate = false;
            data.resumeTiliStartTime = "6/1/2024 10:00:00";

            // Restart on the same directory so only what was saved survives.
            Host.Start(dir);
            data = Singleton<GlobaldataManager>.Instance;
            data.Init();

            Assert.Equal("3000001800", data.coinNum);
            Assert.Equal(150, data.DiamondNum);
            Assert.Equal(95, data.Tili);
            Assert.Equal(7, data.level);
            Assert.Equal(42, data.starNum);
            Assert.False(data.isPlayBGM);
            // Sound was never changed and reads back as on.
            Assert.True(data.isPlaySound);
            Assert.False(data.isVibrate);
            Assert.Equal("6/1/2024 10:00:00", data.resumeTiliStartTime);
            // The first login day is kept, not reset by the second Init.
            Assert.Equal(firstDay, data.firstLoginDay);
        }
    }
}
