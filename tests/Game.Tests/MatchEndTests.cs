using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MatchEndTests
    {
        static BattleScene Match()
        {
            Host.NewDevice();
            Host.Boot();
            return BattleScene.Load();
        }

        /// <summary>Plays on in long frames (a slow phone) with the stick toward the field's centre.</summary>
        static void FastForward(BattleScene s, float untilLevelTime)
        {
            while (Time.timeSinceLevelLoad < untilLevelTime)
            {
                Vector3 d = (new Vector3(80, 0, 50) - s.Player.transform.position).normalized;
                s.Input.Move(new Vector2(d.x, d.z));
                Engine.Step(0.5f);
            }
        }

        [Fact]
        public void J32_the_ring_shrinks_on_its_timer_and_cars_outside_lose_HP()
        {
            BattleScene s = Match();
            Engine.Step();
            s.Input.MoveBegin();

            // Second 24: the HUD warns; the ring is still the whole field.
            FastForward(s, 24.2f);
            Assert.True(s.Info.SuoQuanTips.activeSelf);
            Assert.Equal(new Vector3(160, 100, 1), s.Ring.DuQuan.localScale);

            // From second 30 the ring eases toward five sixths of the field; the poison walls grow in.
            FastForward(s, 31f);
            Vector3 ring = s.Ring.DuQuan.localScale;
            Assert.InRange(ring.x, 160 - 160 / 6f, 159);
            Assert.InRange(ring.y, 100 - 100 / 6f, 99.5f);
            Assert.InRange(s.Ring.UpBottomQuan[0].size.z, 1, 100 / 6f);
            Assert.InRange(s.Ring.LeftRightQuan[0].size.x, 1, 160 / 6f);
            // Outside is the cut margin on x and on z (the field's ground plane); the centre is inside.
            Assert.False(s.Ring.CheckInDu(new Vector3(80, 0, 50)));
            Assert.True(s.Ring.CheckInDu(new Vector3(80, 0, 5)));
            Assert.True(s.Ring.CheckInDu(new Vector3(155, 0, 50)));

            // The player drives along the left margin: it loses a tenth of its MaxHp once a second.
            // The AI cars are stopped and parked in the centre, so only the ring hurts it.
            for (int i = 0; i < s.Enemies.AllEnemy.Count; i++)
            {
                s.Enemies.AllEnemy[i].StopFSM();
                s.Enemies.AllEnemy[i].transform.position = new Vector3(50 + 8 * i, 0, 50);
            }
            CharacterStatus p = s.Player;
            p.transform.position = new Vector3(6, 0, 20);
            p.transform.rotation = Quaternion.identity;
            var drops = new System.Collections.Generic.List<float>();
            for (int hp = p.Hp, i = 0; i < 22; i++, hp = p.Hp)
            {
                s.Input.Move(new Vector2(0, 1));
                Engine.Step(0.1f);
                if (hp - p.Hp == p.MaxHp / 10) drops.Add(Time.time);
            }
            Assert.True(drops.Count >= 2, "ring hits at " + string.Join(", ", drops));
            Assert.Equal(1f, drops[1] - drops[0], 1);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Puts the player's car against the left border, heading into it: the car is wrecked.</summary>
        static void CrashIntoBorder(BattleScene s)
        {
            CharacterStatus p = s.Player;
            Engine.Step();
            p.transform.position = new Vector3(0.5f, 0, 50);
            p.transform.rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));
            s.Input.Move(new Vector2(-1, 0));
            Engine.Step();
            Assert.True(p.IsDie);
        }

        /// <summary>
        /// A match in the given mode (LoadGame.Start sets Normal; the mode is set right after it), the
        /// stick in hand. Other modes are played out before the AI cars wake at 3 s: in those modes
        /// EnemyManager spawns past its pool of built cars (a null reference in CreateEnemy).
        /// </summary>
        static BattleScene Match(GAMEMODE mode)
        {
            BattleScene s = Match();
            Engine.Step();
            s.Global.GameModel = mode;
            Engine.Run(0.6f);
            s.Input.MoveBegin();
            return s;
        }

        [Fact]
        public void J33_the_players_death_routes_by_game_mode_to_a_revive_or_to_the_end()
        {
            // NoTimeLimit: the revive page with the length reached; without network the ad is not
            // offered and the page stays; with it the ad revives the player where the match goes on.
            BattleScene s = Match(GAMEMODE.NoTimeLimit);
            CharacterStatus p = s.Player;
            CrashIntoBorder(s);
            Assert.Equal(1, s.Global.DieTime);
            Assert.Equal("9/10", s.Info.restNum.text);
            Assert.True(Engine.RunUntil(() => s.ReBirthNoLimit.gameObject.activeSelf, 1.1f));
            Assert.Equal(p.MaxLength + "米", s.ReBirthNoLimit.LengthText.text);
            Application.internetReachability = NetworkReachability.NotReachable;
            s.ReBirthNoLimit.RebuidBtnClick();
            Assert.Equal("广告加载中...", s.AdTips.tipsText.text);
            Assert.True(s.ReBirthNoLimit.gameObject.activeSelf && p.IsDie);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            s.ReBirthNoLimit.RebuidBtnClick();
            Assert.False(s.ReBirthNoLimit.gameObject.activeSelf);
            Assert.True(!p.IsDie && p.InReBirth && p.IsInGod && s.Global.UseReBirth);

            // Normal (the mode LoadGame sets): after the wreck animation the car is reborn by itself
            // (3 s in place, unhurt), reset to its own stats: full HP of its default MaxHp, even after an HP pickup.
            s.Global.GameModel = GAMEMODE.Normal;
            Buff hpBuff = UnityEngine.Object.FindObjectsOfType<Buff>().First(b => b.gameObject.activeInHierarchy && b.buffType == BuffType.HP);
            hpBuff.transform.position = p.transform.position;
            Engine.Step();
            Assert.True(p.MaxHp > p.DefaultMaxHp);
            CrashIntoBorder(s);
            Assert.True(Engine.RunUntil(() => !p.IsDie, 1.1f));
            Assert.Equal(new[] { p.DefaultMaxHp, p.DefaultMaxHp }, new[] { p.Hp, p.MaxHp });
            Assert.True(p.InReBirth && p.IsInGod);
            Assert.Equal(2, s.Global.ReBirthTime);
            Assert.False(s.Settlement.gameObject.activeSelf || s.ReBirthNoLimit.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);

            // Classic: no revive; in slow motion the match ends, the player ranked behind the cars left.
            s = Match(GAMEMODE.Classic);
            CrashIntoBorder(s);
            Assert.True(Engine.RunUntil(() => s.Settlement.gameObject.activeSelf, 2.1f));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(s.Enemies.ToTalLeft + 1, s.Player.Rank);
            Assert.True(s.Settlement.lose.activeSelf);
            Assert.Equal("排名：" + (s.Enemies.ToTalLeft + 1), s.Settlement.loseRankTxt.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J33_a_refused_revive_ends_the_match_and_the_quit_prompt_can_be_cancelled()
        {
            BattleScene s = Match(GAMEMODE.NoTimeLimit);
            CharacterStatus p = s.Player;

            // The back button's prompt: "cancel" goes back to the match.
            s.UI.BackClick();
            Assert.True(s.Quit.gameObject.activeSelf);
            s.Quit.CloseBtnClick();
            Assert.False(s.Quit.gameObject.activeSelf || s.Global.IsEnd);

            // NoTimeLimit revive page closed: the match ends, the player ranked by power score.
            CrashIntoBorder(s);
            Assert.True(Engine.RunUntil(() => s.ReBirthNoLimit.gameObject.activeSelf, 1.1f));
            s.ReBirthNoLimit.CloseBtnClick();
            Assert.True(Engine.RunUntil(() => s.Settlement.gameObject.activeSelf, 0.5f));
            Assert.False(s.ReBirthNoLimit.gameObject.activeSelf);
            RankedByPower(s, p);
            Assert.Empty(Engine.Errors);

            // The timed revive page (UIManager.ShowReBirth opens it) counts down from 5 and, left
            // alone, ends the match with the player ranked behind the cars left.
            s = Match(GAMEMODE.Normal);
            s.UI.ShowReBirth(true);
            Assert.Equal("5", s.ReBirth.TimeCutDown.text);
            Engine.Run(1.1f);
            Assert.Equal("4", s.ReBirth.TimeCutDown.text);
            int left = 0; // the cars left when the revive time runs out
            while (!s.Settlement.gameObject.activeSelf && Time.time < 8)
            {
                if (s.ReBirth.gameObject.activeSelf) left = s.Enemies.ToTalLeft;
                Engine.Step(0.25f);
            }
            Assert.False(s.ReBirth.gameObject.activeSelf);
            Assert.True(s.Settlement.gameObject.activeSelf);
            Assert.Equal(left + 1, s.Player.Rank);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J34_the_end_ranks_the_player_shows_the_result_and_collecting_pays_out_and_goes_to_the_menu()
        {
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            BattleScene s = Match(GAMEMODE.Normal);
            CharacterStatus p = s.Player;
            ulong coins = ulong.Parse(data.coinNum);
            int stars = data.starNum, games = data.playerGameCount;

            // An AI car (the AI stopped) is rammed to a wreck under double crit; its death clip ends and it waits 3.5 s to leave the field.
            Assert.True(Engine.RunUntil(() => s.Enemies.AllEnemy.Count == 9, 4f));
            s.Enemies.AllEnemy.ForEach(c => c.StopFSM());
            p.ChBuff.EnterDoubleCrit(10);
            CharacterStatus e = s.Enemies.AllEnemy.OrderBy(c => c.MaxHp).First();
            for (float wrecked = 0; wrecked == 0 || Time.time < wrecked + 1.2f; )
            {
                Vector3 d = (new Vector3(80, 0, 50) - p.transform.position).normalized;
                s.Input.Move(new Vector2(d.x, d.z));
                if (!e.IsDie) e.transform.position = p.transform.position + p.transform.forward;
                Engine.Step();
                if (wrecked == 0 && e.IsDie) wrecked = Time.time;
            }

            // The player quits: the match ends at once, ranked by power score, the HUD gives way to the result page.
            s.UI.BackClick();
            s.Quit.ConfirmBtnClick();
            int length = p.MaxLength; // the car drives on behind the result page
            Assert.False(s.Quit.gameObject.activeSelf || s.Info.gameObject.activeSelf);
            Assert.True(s.Global.IsEnd && s.Settlement.gameObject.activeSelf);
            RankedByPower(s, p);
            Assert.Empty(s.Enemies.AllEnemy);
            // The wreck is cleared with the others, once: the count of AI cars on the field stays at 0.
            Engine.Run(4);
            Assert.Equal(0, s.Enemies.EnemyTotalNum);

            // Won only at rank 1; the page shows rank, kills, length, the stars of the rank among 10 cars,
            // the coins (500 at garage level 1, times 0.2 + 0.2 a star) and the ad offer.
            SettlementManager r = s.Settlement;
            int star = Stars(p.Rank);
            bool won = p.Rank == 1;
            Assert.Equal(won, r.win.activeSelf);
            Assert.Equal(!won, r.lose.activeSelf);
            Assert.Equal("排名：" + p.Rank, (won ? r.winRankTxt : r.loseRankTxt).text);
            Assert.Equal("击杀：" + p.KillNum, (won ? r.winKillNumTxt : r.loseKillNumTxt).text);
            Assert.Equal(length + "米", (won ? r.winLenTxt : r.loseLenTxt).text);
            Assert.Equal(Coins(star).ToString(), (won ? r.winCoinNumTxt : r.loseCoinNumTxt).text);
            Assert.Equal("合成库1级", (won ? r.winGarageLevelTxt : r.loseGarageLevelTxt).text);
            Transform page = (won ? r.win : r.lose).transform;
            Assert.Equal("获取" + star * 3 + "颗星\n和" + star * 2 + "倍金币", page.Find("Button02").GetComponentInChildren<Text>().text);
            Assert.Equal(games + 1, data.playerGameCount);
            Assert.Equal(length, data.maxLength); // a first match sets the best length

            // Collect: the coins and stars shown are saved and the main menu loads.
            page.Find("Button01").GetComponent<Button>().onClick.Invoke();
            Assert.Equal((coins + (ulong)Coins(star)).ToString(), data.coinNum);
            Assert.Equal(stars + star, data.starNum);
            Assert.Equal("NewMain", Engine.CurrentScene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J34_collecting_by_ad_needs_the_network_and_pays_what_the_offer_says()
        {
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            BattleScene s = Match(GAMEMODE.Normal);
            s.Quit.ConfirmBtnClick();
            SettlementManager r = s.Settlement;
            Transform page = (r.win.activeSelf ? r.win : r.lose).transform;
            ulong coins = ulong.Parse(data.coinNum);
            int stars = data.starNum;

            // No network: the "no net" tip, nothing paid, the page stays.
            Application.internetReachability = NetworkReachability.NotReachable;
            page.Find("Button02").GetComponent<Button>().onClick.Invoke();
            Assert.True(r.noNetTips.gameObject.activeSelf);
            Assert.Equal(coins.ToString(), data.coinNum);
            Assert.Equal("Game", Engine.CurrentScene);

            // Network: the video is watched, the offer "N stars x3 and 2N times the coins" is paid, the menu loads.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            string[] offer = page.Find("Button02").GetComponentInChildren<Text>().text.Split('星', '倍'); // 获取{3N}颗星\n和{2N}倍金币
            int offeredStars = int.Parse(offer[0].Substring(2, offer[0].Length - 3)), times = int.Parse(offer[1].Substring(2));
            page.Find("Button02").GetComponent<Button>().onClick.Invoke();
            Engine.Step();
            Assert.Equal((coins + (ulong)Coins(Stars(s.Player.Rank)) * (ulong)times).ToString(), data.coinNum);
            Assert.Equal(stars + offeredStars, data.starNum);
            Assert.Equal("NewMain", Engine.CurrentScene);
            Assert.Empty(Engine.Errors);
        }
    
        /// <summary>The player's rank follows the power score; cars with the same score may stand in either order.</summary>
        static void RankedByPower(BattleScene s, CharacterStatus p)
        {
            int above = s.Global.AllCarSt.Count(c => c != p && c.Sword > p.Sword), tied = s.Global.AllCarSt.Count(c => c != p && c.Sword == p.Sword);
            Assert.InRange(p.Rank, above + 1, above + 1 + tied);
        }
        static int Stars(int rank) { return rank == 1 ? 5 : rank <= 5 ? 4 : rank <= 8 ? 3 : rank == 9 ? 2 : 1; }
        static long Coins(int stars) { return (long)(500 * (0.2f + 0.2f * stars)); }
    }
}
