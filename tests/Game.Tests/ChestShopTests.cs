/*
 * Drives the lobby's chest bar, chest popup and shop with taps and simulated seconds, then checks
 * the UI texts, the player's coins, diamonds and chest counts, and the parts granted. Every test
 * builds a player with Host.Player, loads MenuScene and waits one second so the scene's starts run
 * before tapping. CheckOpened is shared by every flow that opens a chest: it compares the part
 * rows against a snapshot taken with Owned just before the tap. Tests that restart with Host.Start
 * and Host.Boot check that what the session granted was written to the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Host;

namespace Game.Tests
{
    public class ChestShopTests
    {
        /// <summary>The part rows held, as (type, row id): each part type has its own table.</summary>
        static HashSet<(int, int)> Owned(GlobaldataManager data) { return data.ParsInfos.SelectMany(l => l).Select(p => (p.PartType, p.ID)).ToHashSet(); }

        /// <summary>
        /// The chest's Spine animations ran, its three cards are shown, and the two part cards name
        /// the parts that came after <paramref name="before"/> with their counts; they are in the garage lists.
        /// </summary>
        static List<CarPartItem> CheckOpened(MenuScene s, int box, HashSet<(int, int)> before)
        {
            // The effect must be showing after the open; the checks below read its per-level Spine
            // skeletons, prize cards and labels.
            OpenBoxEffect e = s.OpenBox;
            Assert.True(e.gameObject.activeSelf);
            List<string> played = e.skeletonGraphics[box].AnimationState.Played;
            // Only the last five played animations are compared, so earlier plays on the same
            // skeleton from a previous opening of this chest level don't matter; the open sequence
            // must end in exactly this order.
            Assert.Equal(new[] { "diaoluo", "static", "open", "open2", "open3" }, played.Skip(played.Count - 5));
            Assert.All(e.prizes, p => Assert.True(p.gameObject.activeSelf));
            Assert.True(e.closeBtn.gameObject.activeSelf);
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            // The new rows are those whose (type, row id) pair was not in the snapshot, so only
            // what this chest added is counted, whatever was held before.
            List<CarPartItem> got = data.ParsInfos.SelectMany(l => l).Where(p => !before.Contains((p.PartType, p.ID))).ToList();
            // Both sides are sorted so card order doesn't matter, and new rows are grouped by
            // PartID so rows of one part make one card: two rows of counts 1 and 2 must read as
            // that part's name with x3.
            Assert.Equal(
                new[] { e.name_1.text + " " + e.propNum_1.text, e.name_2.text + " " + e.propNum_2.text }.OrderBy(x => x),
                got.GroupBy(p => p.PartID).Select(g => data.ParsHandBook[g.Key].Name + " x" + g.Sum(p => p.Num)).OrderBy(x => x));
            // Each granted row must also have reached the garage's unlocked list for its part
            // type, matched by row id.
            Assert.All(got, p => Assert.Contains(s.Garage.ChooseUIs[p.PartType].UnLockItems, u => u.ID == p.ID));
            return got;
        }

        [Fact]
        public void J12_chest_bar_shows_the_chest_the_popup_opens_it_and_the_effect_grants_parts_and_coins()
        {
            GlobaldataManager data = Host.Player(5, Seen.Main | Seen.Shop);
            data.AddBox(2);
            data.AddBox(0);
            // Coins start at zero so each balance below is exactly what the chests paid.
            data.coinNum = "0";
            MenuScene s = MenuScene.Load();
            Seconds(1);
            BoxItem bar = s.BoxBar;
            // The bar names the level-2 chest and counts both chests held.
            Assert.Equal(("超级宝箱", "2", "立即开启"), (bar.boxNameText.text, bar.numText.text, bar.btnText.text));
            Assert.Same(s.Manager.boxSpriteList[2], bar.boxImg.sprite);
            Assert.True(s.Main.redPoints[2].activeSelf);

            // The level-2 chest opens in the popup, within its hour, by an ad.
            Tap(s.Manager.boxBtn);
            Seconds(1);
            BoxPopUp popup = s.BoxPopup;
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("超级宝箱", popup.titleText.text);
            // The chest's hour began when it was added, so after the seconds of load and tap, 55
            // to 59 seconds of the last minute remain.
            Assert.Matches("^00:59:5[5-9]后消失$", popup.timeText.text);
            Assert.True(popup.boxGo[2].activeSelf);
            HashSet<(int, int)> before = Owned(data);
            Tap(popup.adBtn);
            // Watching the ad closes the popup at once; the open effect then plays over the next
            // two simulated seconds.
            Assert.False(popup.gameObject.activeSelf);
            Engine.Run(2f);
            List<CarPartItem> got = CheckOpened(s, 2, before);
            Assert.True(s.OpenBox.againBtn_1.gameObject.activeSelf);
            Assert.Equal("x10.5K", s.OpenBox.coinText.text);
            // The saved balance is the plain number string while the labels abbreviate it: 10500
            // reads as 10.5K, and the effect's label adds an x.
            Assert.Equal("10500", data.coinNum);
            Assert.Equal("10.5K", s.Manager.coinText.text);
            // With one level-0 chest left, the bar switches to it and its count drops to 1.
            Assert.Equal(("普通宝箱", "1", "立即开启"), (bar.boxNameText.text, bar.numText.text, bar.btnText.text));
            Tap(s.OpenBox.closeBtn);
            Assert.False(s.OpenBox.gameObject.activeSelf);

            // The level-0 chest opens straight from the bar; then the bar is empty.
            before = Owned(data);
            // With no level-2 chest pending, the bar tap opens the chest directly, without the
            // popup.
            Tap(s.Manager.boxBtn);
            Engine.Run(2f);
            got.AddRange(CheckOpened(s, 0, before));
            // The level-0 chest paid 12250 − 10500 = 1750 coins.
            Assert.Equal("12250", data.coinNum);
            Assert.Equal(("没有宝箱", "0"), (bar.btnText.text, bar.numText.text));
            Assert.True(bar.noBox.activeSelf);
            // A tap on the empty bar only shows a tip.
            Tap(s.Manager.boxBtn);
            Assert.Equal("快去对战赢取宝箱吧！", s.Tips.txt.text);
            Assert.Empty(Engine.Errors);

            // The parts are in the database.
            Host.Start(Application.persistentDataPath);
            Host.Boot();
            Assert.Subset(Owned(Singleton<GlobaldataManager>.Instance), got.Select(p => (p.PartType, p.ID)).ToHashSet());
        }

        [Fact]
        public void J12_the_level_2_chest_goes_when_its_hour_is_over()
        {
            GlobaldataManager data = Host.Player(5, Seen.Main | Seen.Shop);
            data.AddBox(2);
            data.AddBox(1);
            // Back-dating the appear time by 3600 − 5 seconds makes the super chest's hour end 5
            // seconds from now.
            data.superBoxAppearTime = DateTime.Now.AddSeconds(5 - 3600).ToString();
            MenuScene s = MenuScene.Load();
            Seconds(1);
            Tap(s.Manager.boxBtn);
            Engine.Step();
            // After the second of load, between 1 and 5 seconds are left.
            Assert.Matches("^00:00:0[1-5]后消失$", s.BoxPopup.timeText.text);
            Seconds(6);
            // Six more seconds pass the hour's end: the popup closes by itself, the level-2 chest
            // is removed and the bar falls back to the level-1 chest.
            Assert.False(s.BoxPopup.gameObject.activeSelf);
            Assert.Equal((0, 1, 1), (data.boxNumDic[2], data.boxNumDic[1], data.curBoxLevel));
            Assert.Equal(("高级宝箱", "1"), (s.BoxBar.boxNameText.text, s.BoxBar.numText.text));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J12_after_a_level_2_chest_is_opened_the_next_one_has_a_fresh_hour()
        {
            GlobaldataManager data = Host.Player(5, Seen.Main | Seen.Shop);
            data.AddBox(2);
            data.AddBox(2);
            data.superBoxAppearTime = DateTime.Now.AddSeconds(5 - 3600).ToString();
            MenuScene s = MenuScene.Load();
            Seconds(1);
            Tap(s.Manager.boxBtn);
            Engine.Step();
            Tap(s.BoxPopup.adBtn);
            Engine.Run(2f);
            Tap(s.OpenBox.closeBtn);
            // Eight seconds is past the first chest's deadline, so the second level-2 chest
            // surviving shows its hour started when the first was opened.
            Seconds(8);
            Assert.Equal((1, 2), (data.boxNumDic[2], data.curBoxLevel));
            Tap(s.Manager.boxBtn);
            Engine.Step();
            // The popup shows a full hour less the seconds run since that opening.
            Assert.Matches("^00:59:[45][0-9]后消失$", s.BoxPopup.timeText.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J13_shop_is_locked_below_level_3()
        {
            // Player level 2 is below the shop's unlock level.
            GlobaldataManager data = Host.Player(2, Seen.Main | Seen.Shop);
            data.DiamondNum = 500;
            MenuScene s = MenuScene.Load();
            Seconds(1);
            Assert.True(s.Shop.lockImg.activeSelf);
            Assert.False(s.Shop.unlockImg.activeSelf);
            Tap(s.Shop.coinBtn_1);
            Tap(s.Shop.boxBtn_2);
            // Both taps did nothing: no diamonds were spent.
            Assert.Equal(500, data.DiamondNum);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J13_diamonds_buy_coins_and_chests()
        {
            GlobaldataManager data = Host.Player(3, Seen.Main | Seen.Shop);
            data.coinNum = "0";
            data.DiamondNum = 50;
            MenuScene s = MenuScene.Load();
            Seconds(1);
            ShopPage shop = s.Shop;
            Assert.False(shop.lockImg.activeSelf);
            Assert.Equal(("9.2K", "23.0K"), (shop.simList[3].prizeText.text, shop.simList[4].prizeText.text));
            // 50 diamonds are too few for the first coin pack; the purchase is refused with a tip
            // and nothing changes.
            Tap(shop.coinBtn_1);
            Assert.Equal("钻石不足", s.Tips.txt.text);
            Assert.Equal(("0", 50), (data.coinNum, data.DiamondNum));

            data.DiamondNum = 700;
            Tap(shop.coinBtn_1);
            Tap(shop.coinBtn_2);
            // The two packs cost 180 diamonds together (700 → 520) and paid 9200 + 23000 = 32200
            // coins, the amounts their cards showed.
            Assert.Equal(("32200", 520), (data.coinNum, data.DiamondNum));
            Assert.Equal("520", s.Manager.diamondText.text);

            HashSet<(int, int)> before = Owned(data);
            // The first chest pack opens a level-2 chest for 180 diamonds (520 → 340); the shop
            // hides while the effect shows and returns once it is closed.
            Tap(shop.boxBtn_1);
            Engine.Run(2f);
            CheckOpened(s, 2, before);
            Assert.False(shop.gameObject.activeSelf);
            Assert.Equal(340, data.DiamondNum);
            Tap(s.OpenBox.closeBtn);
            Assert.True(shop.gameObject.activeSelf);
            before = Owned(data);
            // The second chest pack opens a level-3 chest for 300 diamonds (340 → 40).
            Tap(shop.boxBtn_2);
            Engine.Run(2f);
            CheckOpened(s, 3, before);
            Tap(s.OpenBox.closeBtn);
            Assert.Equal(("52900", 40), (data.coinNum, data.DiamondNum));
            Seconds(2);
            // 40 diamonds can't buy the 180-diamond chest, so the balance stays.
            Tap(shop.boxBtn_1);
            Assert.Equal("钻石不足", s.Tips.txt.text);
            Assert.Equal(40, data.DiamondNum);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J13_rewarded_ads_give_coins_a_chest_parts_and_diamonds_within_the_daily_allowances()
        {
            GlobaldataManager data = Host.Player(3, Seen.Main | Seen.Shop);
            data.coinNum = "0";
            EverydayRefreshData daily = Singleton<EverydayRefreshData>.Instance;
            daily.EverydayAdStartDate = DateTime.Now.Date.ToString(); // today's allowances are as saved
            daily.CoinAdTime = 1;
            daily.FreeNormalBoxTime = DateTime.Now; // the ad chest, not the free one, is on show
            MenuScene s = MenuScene.Load();
            Seconds(1);
            ShopPage shop = s.Shop;
            List<ShopItemMgr> cards = shop.simList;
            // Cards 0, 1, 2 and 5 are the diamond, part, chest and coin ads; the coin ad shows the
            // single use set above, out of 5.
            Assert.Equal(new[] { "剩余次数 5/5", "剩余次数 5/5", "剩余次数 10/10", "剩余次数 1/5" },
                new[] { 0, 1, 2, 5 }.Select(i => cards[i].restTimeText.text));
            Assert.Equal("4.6K", cards[5].prizeText.text);

            Tap(shop.coinBtn);
            Assert.Equal("4600", data.coinNum);
            Assert.Equal("剩余次数 0/5", cards[5].restTimeText.text);
            // 61 seconds clear the minute between ads, so the next tap is refused only because no
            // coin ads are left.
            Seconds(61);
            Tap(shop.coinBtn); // none left today
            Assert.Equal("4600", data.coinNum);

            Tap(shop.diamondBtn);
            int diamonds = data.DiamondNum;
            // A diamond ad grants a varying amount between 30 and 100.
            Assert.InRange(diamonds, 30, 100);
            Assert.Equal("剩余次数 4/5", cards[0].restTimeText.text);
            Engine.Step();
            Tap(shop.diamondBtn); // a minute's wait between two
            Assert.Equal(diamonds, data.DiamondNum);
            Seconds(3);
            // About four seconds after the diamond ad, its card counts down the rest of the
            // minute.
            Assert.Matches("^00:5[5-6]后免费$", cards[0].btnText.text);

            HashSet<(int, int)> before = Owned(data);
            Tap(shop.propBtn);
            // The part ad adds exactly one new part row and shows it in the prize panel.
            CarPartItem part = Assert.Single(data.ParsInfos.SelectMany(l => l), p => !before.Contains((p.PartType, p.ID)));
            Assert.True(s.GetPrize.gameObject.activeSelf);
            Assert.Equal("剩余次数 4/5", cards[1].restTimeText.text);

            before = Owned(data);
            Tap(shop.boxBtn_0);
            Engine.Run(2f);
            CheckOpened(s, 1, before);
            // The chest ad opened a level-1 chest that paid 6900 − 4600 = 2300 coins.
            Assert.Equal("6900", data.coinNum);
            Assert.Equal("剩余次数 9/10", cards[2].restTimeText.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J13_free_chests_come_back_after_24_48_72_hours_allowances_refill_on_a_new_day_and_the_red_point_follows()
        {
            GlobaldataManager data = Host.Player(3, Seen.Main | Seen.Shop);
            data.coinNum = "0";
            data.DiamondNum = 180;
            EverydayRefreshData daily = Singleton<EverydayRefreshData>.Instance;
            daily.EverydayAdStartDate = DateTime.Now.Date.ToString();
            daily.CoinAdTime = daily.DiamondAdTime = daily.PropAdTime = daily.BoxAdTime = 0;
            // The normal and super chests are an hour past their 24 and 72 hours; the higher one
            // is 2 seconds short of its 48.
            daily.FreeNormalBoxTime = DateTime.Now.AddHours(-25);
            daily.FreeHigherBoxTime = DateTime.Now.AddSeconds(2 - 48 * 3600);
            daily.FreeSuperBoxTime = DateTime.Now.AddHours(-73);
            MenuScene s = MenuScene.Load();
            Seconds(1);
            ShopPage shop = s.Shop;
            GameObject red = s.Manager.redPoints[0];
            Assert.True(red.activeSelf);
            Assert.True(shop.free_boxBtn_0.gameObject.activeSelf);
            Assert.True(shop.free_boxBtn_2.gameObject.activeSelf);
            // The higher chest's free button appears only once its 48 hours are up, three seconds
            // later.
            Assert.False(shop.free_boxBtn_1.gameObject.activeSelf);
            Seconds(3);
            Assert.True(shop.free_boxBtn_1.gameObject.activeSelf);

            // The shop's red point stays on while any free chest is left and goes off after the
            // last one is taken.
            foreach (Button free in new[] { shop.free_boxBtn_0, shop.free_boxBtn_1, shop.free_boxBtn_2 })
            {
                Assert.True(red.activeSelf);
                Tap(free);
                Assert.True(s.OpenBox.gameObject.activeSelf);
                s.OpenBox.closeBtn.onClick.Invoke();
                Assert.False(free.gameObject.activeSelf);
            }
            Assert.False(red.activeSelf);
            // The three free chests together paid 23000 coins.
            Assert.Equal("23000", data.coinNum);
            Tap(shop.boxBtn_1); // the 180-diamond chest is on sale again
            Assert.Equal(0, data.DiamondNum);
            Assert.Empty(Engine.Errors);

            // The next day: the chests are still on their timers, the ad allowances are full.
            Host.Start(Application.persistentDataPath);
            Host.Boot();
            Singleton<EverydayRefreshData>.Instance.EverydayAdStartDate = DateTime.Now.Date.AddDays(-1).ToString();
            s = MenuScene.Load();
            Seconds(1);
            shop = s.Shop;
            // Each free timer restarted when its chest was taken, so they show 24, 48 and 72 hours
            // less the seconds since.
            Assert.Matches("^距离下次免费：23:59:5[5-9]$", shop.free_boxText_0.text);
            Assert.Matches("^距离下次免费：47:59:5[5-9]$", shop.free_boxText_1.text);
            Assert.Matches("^距离下次免费：71:59:5[5-9]$", shop.free_boxText_2.text);
            Assert.Equal(new[] { "剩余次数 5/5", "剩余次数 5/5", "剩余次数 10/10", "剩余次数 5/5" },
                new[] { 0, 1, 2, 5 }.Select(i => shop.simList[i].restTimeText.text));
            // With the allowances refilled, the coin ad card and the shop's red point are on
            // again.
            Assert.True(shop.simList[5].redPoint.activeSelf);
            Assert.True(s.Manager.redPoints[0].activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void A_chest_never_grants_the_same_part_twice()
        {
            Host.Player(5, Seen.Main | Seen.Shop);
            MenuScene s = MenuScene.Load();
            Seconds(1);
            // Without the redraw more than one level-0 chest in five repeats its part.
            for (int i = 0; i < 12; i++)
            {
                // Each of twelve draws must hold different values at positions 0 and 2.
                List<int> prizes = s.Shop.GetPrize(0);
                Assert.NotEqual(prizes[0], prizes[2]);
            }
            Assert.Empty(Engine.Errors);
        }
    }
}
