/*
 * Drives the main menu page on a prepared save and checks what it shows and what it changes: rank,
 * prizes and map for a given level and star count, the start button's stamina rules and scene
 * load, the page bar with its red points, and stamina refilling on a timer and by purchase. Each
 * test builds player data with Host.Player, loads the menu scene and advances game time with
 * Seconds or Engine.Step. It then presses buttons through onClick.Invoke and reads text, sprites,
 * data and the current scene back. Each test also requires that no engine errors were logged.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Host;

namespace Game.Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void J6_main_page_shows_rank_prizes_and_map_and_start_refuses_or_spends_stamina()
        {
            GlobaldataManager data = Host.Player(33, Seen.Main);
            // 33 × 5 + 2 = 167 stars; the asserts below expect two of the five stars of the
            // current step to be lit.
            data.starNum = 33 * 5 + 2;
            // Four points is below the five a start costs (50 drops to 45 further down), so the
            // first press is refused.
            data.Tili = 4;
            MenuScene s = MenuScene.Load();
            Seconds(1);
            MainPage main = s.Main;

            // Tier 3, step 4, two of five stars lit.
            Assert.Equal("铂金", main.rankName.text);
            Assert.Equal("4", main.rankText.text);
            Assert.Same(main.rankIconSpriteList[3], main.rankIcon.sprite);
            // Each step icon is identified by its index in prizeSprList: steps before the current
            // one use sprite 1, the current fourth step sprite 2, later steps sprite 0.
            Assert.Equal(new[] { 1, 1, 1, 2, 0, 0, 0, 0, 0, 0 }, main.curRankLevelList.Select(i => main.prizeSprList.IndexOf(i.sprite)));
            Assert.Equal(5, main.starList.Count(i => i.gameObject.activeSelf));
            // Lit stars are the ones with no material; the other three carry one.
            Assert.Equal(2, main.starList.Count(i => i.material == null));
            // RankConfig prizes of tier 3 at steps 2 (50 diamonds, reached), 5 (coins) and 9 (super chest).
            Assert.False(main.prize_0.gameObject.activeSelf);
            Assert.Same(main.prize_1.coinSpr, main.prize_1.otherPrizeImg.sprite);
            // The third prize slot shows a chest, taken from the manager's box sprites at index 2.
            Assert.Same(s.Manager.boxSpriteList[2], main.prize_2.boxImg.sprite);
            Assert.True(main.prize_2.boxImg.gameObject.activeSelf);

            // Map button: the fourth map is unlocked at level 30.
            Assert.Equal("4.拆迁现场", main.dituBtn.GetComponentInChildren<Text>().text);
            main.dituBtn.onClick.Invoke();
            Seconds(1);
            Assert.True(s.Ditu.gameObject.activeSelf);
            Assert.Equal("4.拆迁现场", s.Ditu.titleText.text);
            Assert.Equal("已解锁", s.Ditu.lockText.text);

            // With 4 stamina the start is refused: the shortage tip and the buy popup open,
            // stamina stays at 4 and no scene loads.
            main.startBtn.onClick.Invoke();
            Assert.Equal("体力不足", s.Tips.txt.text);
            Assert.True(s.Tips.gameObject.activeSelf);
            Assert.True(s.BuyTili.gameObject.activeSelf);
            Assert.Equal(4, data.Tili);
            Assert.Equal("NewMain", Engine.CurrentScene);

            data.Tili = 50;
            main.startBtn.onClick.Invoke();
            // One frame lets the requested scene load happen before the scene name is read.
            Engine.Step();
            // A start costs 5 stamina here: 50 becomes 45, and the header text follows at once.
            Assert.Equal(45, data.Tili);
            Assert.Equal("45/100", s.Manager.tiliText.text);
            Assert.Equal("Game", Engine.CurrentScene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Start_below_silver_keeps_stamina_and_at_level_3_loads_after_the_tip()
        {
            GlobaldataManager data = Host.Player(3, Seen.Main);
            data.Tili = 50;
            MenuScene s = MenuScene.Load();
            Seconds(1);
            s.Main.startBtn.onClick.Invoke();
            Assert.Equal("为增加玩家游戏体验，白银以前不扣体力", s.Tips.txt.text);
            Assert.Equal("NewMain", Engine.CurrentScene);
            // The load waits for the tip to finish; two seconds later the scene is Game and
            // stamina is still 50.
            Seconds(2);
            Assert.Equal("Game", Engine.CurrentScene);
            Assert.Equal(50, data.Tili);
            // The tip's end clears the Scheduler from inside its own Update loop.
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J7_page_bar_shows_the_pressed_page_ignores_the_current_one_and_red_points_follow_the_data()
        {
            GlobaldataManager data = Host.Player(5, Seen.Main);
            // Coins are zeroed and five single 10001 parts added, so at first neither a level-up
            // nor a merge is affordable and both red points are off.
            data.coinNum = "0";
            for (int i = 0; i < 5; i++) data.GetParts(10001, 1, false);
            MenuScene s = MenuScene.Load();
            Seconds(1);
            Assert.False(s.Manager.redPoints[1].activeSelf);
            Assert.False(s.Manager.redPoints[3].activeSelf);

            // Coins now pay a part level-up and a merge of the five spare parts.
            data.AddCoin(5000);
            // No frame is stepped after AddCoin, so the red points must update as the coins
            // change.
            Assert.True(s.Manager.redPoints[1].activeSelf);
            Assert.True(s.Manager.redPoints[3].activeSelf);

            BtnItem shop = s.Bar[0];
            shop.btn.onClick.Invoke();
            Seconds(1);
            Assert.Same(shop, s.Manager.curSelectBtn);
            // The selected page sits at world x 0 while main moves aside to 1440.
            Assert.Equal(0f, s.Shop.transform.position.x, 3);
            Assert.Equal(1440f, s.Main.transform.position.x, 3);
            Assert.True(shop.img.enabled);
            Assert.False(s.Bar[2].img.enabled);
            // The pressed button is disabled while selected; all the others stay enabled.
            Assert.False(shop.btn.enabled);
            Assert.All(s.Bar.Where(b => b != shop), b => Assert.True(b.btn.enabled));

            // The current page's button again: nothing moves, no button is locked for a page move.
            shop.btn.onClick.Invoke();
            // Checked before any time passes, while a page move would still be running.
            Assert.All(s.Bar.Where(b => b != shop), b => Assert.True(b.btn.enabled));
            Seconds(1);
            Assert.Equal(0f, s.Shop.transform.position.x, 3);

            s.Bar[1].btn.onClick.Invoke();
            Seconds(1);
            Assert.Same(s.Bar[1], s.Manager.curSelectBtn);
            Assert.Equal(0f, s.Garage.transform.position.x, 3);
            // Choosing the garage brings it to 0 and slides the shop to -720, the side opposite
            // main.
            Assert.Equal(-720f, s.Shop.transform.position.x, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J8_stamina_comes_back_on_the_timer_up_to_100()
        {
            GlobaldataManager data = Host.Player(12, Seen.Main);
            // Away for two periods and 290 s of the third: two points at once, the next in 10 s.
            data.Tili = 97;
            // 890 s = 2 × 300 + 290: two whole 300 s periods restore two points, 97 to 99, leaving
            // 10 s of the third.
            data.resumeTiliStartTime = DateTime.Now.AddSeconds(-(600 + 290)).ToString();
            MenuScene s = MenuScene.Load();
            Seconds(5);
            Assert.Equal(99, data.Tili);
            Assert.Equal("99/100", s.Manager.tiliText.text);
            // 5 + 7 = 12 s passes the 10 s left, giving 100; the further 5 s show the cap holds
            // and the countdown reads 00:00.
            Seconds(7);
            Assert.Equal(100, data.Tili);
            Seconds(5);
            Assert.Equal(100, data.Tili);
            Assert.Equal("100/100", s.Manager.tiliText.text);
            Assert.Equal("00:00", s.Manager.resumeTiliTimeText.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J8_stamina_filled_while_away_stops_the_countdown()
        {
            GlobaldataManager data = Host.Player(12, Seen.Main);
            data.Tili = 97;
            MenuScene s = MenuScene.Load();
            Seconds(2);
            // Away from the phone for 20 minutes while the countdown ran: back at 100.
            Engine.SendFocus(false);
            data.resumeTiliStartTime = DateTime.Now.AddMinutes(-20).ToString();
            Engine.SendFocus(true);
            Seconds(3);
            Assert.Equal("100/100", s.Manager.tiliText.text);
            Assert.Equal("00:00", s.Manager.resumeTiliTimeText.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J8_stamina_popup_buys_with_100_diamonds_or_10_ads_a_day()
        {
            GlobaldataManager data = Host.Player(12, Seen.Main);
            data.Tili = 4;
            data.DiamondNum = 50;
            MenuScene s = MenuScene.Load();
            Seconds(1);
            s.Main.startBtn.onClick.Invoke();
            Seconds(2);
            BuyTiliPopup popup = s.BuyTili;
            Assert.Equal("剩余次数：10/10", popup.restFreeTimeText.text);

            popup.buyBtn.onClick.Invoke();
            // 50 diamonds are short of the 100 a purchase costs, so stamina stays at 4.
            Assert.Equal("钻石不足", s.Tips.txt.text);
            Assert.Equal(4, data.Tili);

            // Each ad gives 5 stamina: 4 + 10 × 5 = 54, and the tenth uses up the day's count.
            for (int i = 0; i < 10; i++) popup.adBtn.onClick.Invoke();
            Assert.Equal(54, data.Tili);
            Assert.Equal("剩余次数：0/10", popup.restFreeTimeText.text);
            Assert.Equal("已达上限", popup.adBtnText.text);
            popup.adBtn.OnPointerClick(null); // a tap on the spent button does nothing
            Assert.Equal(54, data.Tili);

            data.DiamondNum = 250;
            // The purchase takes 100 diamonds (250 to 150) and raises stamina from 54 to 100.
            popup.buyBtn.onClick.Invoke();
            Assert.Equal(100, data.Tili);
            Assert.Equal(150, data.DiamondNum);
            Assert.Equal("150", s.Manager.diamondText.text);
            Seconds(2);
            popup.buyBtn.onClick.Invoke();
            // A full bar refuses the purchase and charges nothing.
            Assert.Equal("您的体力已满，无需购买体力", s.Tips.txt.text);
            Assert.Equal(150, data.DiamondNum);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void Stamina_used_from_a_full_bar_comes_back_after_a_full_period()
        {
            GlobaldataManager data = Host.Player(12, Seen.Main);
            MenuScene s = MenuScene.Load();
            Seconds(1);
            Assert.Equal(100, data.Tili);

            // The menu's own stamina key (ConsumeTili(5)).
            Input.KeysUp.Add(KeyCode.C);
            // The key is removed in finally so later frames do not see it again, even when the
            // step throws.
            try { Engine.Step(); } finally { Input.KeysUp.Remove(KeyCode.C); }
            Seconds(3);
            Assert.Equal(95, data.Tili);
            // Spending from a full bar starts a fresh 300 s period; about three seconds in, the
            // countdown reads between 04:55 and 04:59.
            Assert.Matches("^04:5[5-9]$", s.Manager.resumeTiliTimeText.text);
            Assert.Empty(Engine.Errors);

            // Start from a bar full for an hour: back from the match, the 5 spent have not come back.
            data.Tili = 100;
            // If this hour-old start time counted, it would hold twelve 300 s periods and refill
            // the 5 at once; reading 95 after the match shows the period starts at the spend.
            data.resumeTiliStartTime = DateTime.Now.AddHours(-1).ToString();
            s.Main.startBtn.onClick.Invoke();
            Engine.Step();
            Assert.Equal("Game", Engine.CurrentScene);
            MenuScene.Load();
            Seconds(1);
            Assert.Equal(95, data.Tili);
        }
    }
}
