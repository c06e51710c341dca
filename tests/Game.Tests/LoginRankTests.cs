/*
 * Checks the menu popups that follow a boot: daily login prizes, offline earnings, rank-up prizes
 * and unlocks, and the part handbook filled by a chest. Each test builds a player with
 * Host.Player, which boots a new device and sets the level, the guides seen and oldLevel before
 * MenuScene.Load. It then waits game time for the popups, which open one after another. Restarts
 * with Host.Start on the current data folder check what was saved, and every test asserts that
 * Engine.Errors is empty.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginRankTests
    {
        /// <summary>
        /// Runs continuous game time; Host is not imported statically here, so this is not
        /// Host.Seconds, which steps one frame per whole second.
        /// </summary>
        static void Seconds(float n) { Engine.Run(n); }

        [Fact]
        public void J9_login_popup_grants_todays_prize_once_and_the_ad_doubles_it()
        {
            GlobaldataManager data = Host.Player(5, Seen.All);
            // Zeroed so the prize is counted exactly.
            data.DiamondNum = 0;
            MenuScene s = MenuScene.Load();
            Seconds(1);
            LoginPopup login = s.Login;
            Assert.True(login.gameObject.activeSelf);
            Assert.Equal(LoginPrizeState.canGet, login.liList[0].state);
            Assert.Equal("x60", login.liList[0].prizeText_0.text);
            Assert.Equal("超级宝箱x1", login.liList[1].prizeText_1.text);
            Assert.True(s.Main.redPoints[0].activeSelf);

            // The ad doubles the 60-diamond day-0 prize to 120, shows it in the menu's diamond
            // text and clears the login red point.
            login.adBtn.onClick.Invoke();
            Assert.Equal(120, data.DiamondNum);
            Assert.Equal("120", s.Manager.diamondText.text);
            Assert.Equal(LoginPrizeState.hasGot, login.liList[0].state);
            Assert.False(s.Main.redPoints[0].activeSelf);
            Seconds(1);
            Assert.False(login.gameObject.activeSelf);

            // Opened again the same day: the popup stays shut; opened by hand, today reads claimed
            // and its buttons are gone.
            Host.Start(Application.persistentDataPath);
            // The restart uses the folder the program is already running on, so the claim saved
            // earlier is read back, and the popup no longer opens by itself.
            Host.Boot();
            s = MenuScene.Load();
            Seconds(1);
            Assert.False(s.Login.gameObject.activeSelf);
            s.Login.Show();
            Assert.Equal(LoginPrizeState.hasGot, s.Login.liList[0].state);
            Assert.Equal(LoginPrizeState.willGet, s.Login.liList[1].state);
            Assert.False(s.Login.getBtn.gameObject.activeSelf);
            // The hidden buttons are clicked through OnPointerClick, which acts only on a shown,
            // enabled button, so no diamonds and no second login day are granted.
            s.Login.getBtn.OnPointerClick(null);
            s.Login.adBtn.OnPointerClick(null);
            Assert.Equal(120, Singleton<GlobaldataManager>.Instance.DiamondNum);
            Assert.Equal(1, Singleton<GlobaldataManager>.Instance.loginDay);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J10_offline_prize_pays_the_time_away_doubled_by_ad_then_shows_the_login_popup()
        {
            GlobaldataManager data = Host.Player(5, Seen.All);
            data.coinNum = "0";
            // Thirty minutes offline at level 5 pays 350 coins a minute: 30 × 350 = 10500, shown
            // as x10.5K; the offline popup comes before the login popup.
            data.OffLineStartTime = DateTime.Now.AddMinutes(-30).ToString();
            MenuScene s = MenuScene.Load();
            Seconds(1);
            OffLinePrizePopup popup = s.OffLine;
            Assert.True(popup.gameObject.activeSelf);
            Assert.False(s.Login.gameObject.activeSelf);
            Assert.Equal("x10.5K", popup.prizeText.text);

            // (50 + 60 * level) coins a minute, twice by the ad.
            popup.adBtn.onClick.Invoke();
            // 10500 doubled; once this popup closes, the login popup follows.
            Assert.Equal("21000", data.coinNum);
            Seconds(1);
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(s.Login.gameObject.activeSelf);

            // Back from 200 minutes away: the 120-minute cap, the plain button.
            Engine.SendFocus(false);
            // Losing focus resets OffLineStartTime to about now, so the time away is counted from
            // when the game left the foreground.
            Assert.True((DateTime.Now - Convert.ToDateTime(data.OffLineStartTime)).TotalSeconds < 5);
            data.OffLineStartTime = DateTime.Now.AddMinutes(-200).ToString();
            // A stamp 200 minutes old pays only 120 minutes: 120 × 350 = 42000, shown as x42.0K,
            // and the plain button pays it without doubling.
            Engine.SendFocus(true);
            Seconds(1);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("x42.0K", popup.prizeText.text);
            popup.getBtn.onClick.Invoke();
            Assert.Equal((21000 + 350 * 120).ToString(), data.coinNum);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J11_rank_up_shows_the_new_rank_grants_its_prize_doubled_by_ad_and_the_unlock()
        {
            // Level 2 with oldLevel 1 counts as a rank-up: the popup appears and oldLevel is
            // raised to 2.
            GlobaldataManager data = Host.Player(2, Seen.All, 1);
            data.DiamondNum = 0;
            MenuScene s = MenuScene.Load();
            Seconds(1);
            LevelUpPopup up = s.LevelUp;
            Assert.True(up.gameObject.activeSelf);
            Assert.Equal("3", up.levelNumText.text);
            Assert.Equal("青铜", up.levelNameText.text);
            Assert.Equal(2, data.oldLevel);
            Assert.Equal("x20", up.prizeText.text);
            Assert.True(s.Main.prize_0.gameObject.activeSelf);

            up.adBtn.onClick.Invoke();
            // The ad doubles the 20-diamond prize to 40, then the unlock popup for the compose
            // page opens.
            Assert.Equal(40, data.DiamondNum);
            Assert.True(s.Unlock.gameObject.activeSelf);
            Assert.Equal("合成", s.Unlock.nameText.text);
            Assert.Equal("段位达到青铜3,解锁新功能!", s.Unlock.description.text);
            // Upcoming prizes: the 20 diamonds taken, coins at step 6 and a chest at step 10 ahead.
            Assert.False(s.Main.prize_0.gameObject.activeSelf);
            Assert.Same(s.Main.prize_1.coinSpr, s.Main.prize_1.otherPrizeImg.sprite);
            Assert.Same(s.Manager.boxSpriteList[1], s.Main.prize_2.boxImg.sprite);
            Seconds(1);
            Assert.False(up.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(1, 1, "改装")]
        [InlineData(3, 0, "商城")]
        [InlineData(20, 4, "神器")]
        public void J11_unlock_popup_at_its_level_names_the_page_and_goes_there(int level, int page, string name)
        {
            // oldLevel one below level brings up the rank-up popup; its plain button leads to the
            // unlock popup, whose confirm makes Bar[page] the menu's current button.
            Host.Player(level, Seen.All, level - 1);
            MenuScene s = MenuScene.Load();
            Seconds(1);
            s.LevelUp.getBtn.onClick.Invoke();
            Assert.True(s.Unlock.gameObject.activeSelf);
            Assert.Equal(name, s.Unlock.nameText.text);
            s.Unlock.confirmBtn.onClick.Invoke();
            Seconds(1);
            Assert.Same(s.Bar[page], s.Manager.curSelectBtn);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J11_rank_up_above_the_top_rank_shows_the_top_rank()
        {
            // A level past the top rank still shows the top rank's name and number, updates
            // oldLevel, and lets the login popup follow.
            GlobaldataManager data = Host.Player(85, Seen.All, 84);
            MenuScene s = MenuScene.Load();
            Seconds(1);
            Assert.Empty(Engine.Errors);
            Assert.Equal("至尊", s.LevelUp.levelNameText.text);
            Assert.Equal("10", s.LevelUp.levelNumText.text);
            Assert.Equal(85, data.oldLevel);
            Assert.True(s.Login.gameObject.activeSelf); // the menu's start went on
        }

        [Fact]
        public void J16_parts_got_and_levelled_update_the_handbook_in_the_database_and_the_red_points()
        {
            // Claims day 7: loginDay 6 with yesterday's date, and coins at 0 so that only the
            // chest's coins can pay level-ups.
            GlobaldataManager data = Host.Player(2, Seen.All);
            data.coinNum = "0";
            data.isFirstOpen = 0; // not the install's first open, which starts the calendar afresh
            data.loginDay = 6;
            data.lastLoginDay = DateTime.Now.AddDays(-1).ToShortDateString();
            MenuScene s = MenuScene.Load();
            Seconds(1);
            Assert.True(s.Login.gameObject.activeSelf);
            // That day's prize has no ad button, and the garage red point starts off.
            Assert.False(s.Login.adBtn.gameObject.activeSelf);
            Assert.False(s.Manager.redPoints[1].activeSelf);
            // The number of unlocked handbook entries in the database before the claim.
            int unlocked = Singleton<OperatDB>.Instance.LoadPartHandBook().Values.Count(h => h.UnLock == 1);

            // Day 7, a legendary chest: coins and parts, one of them always new.
            s.Login.getBtn.onClick.Invoke();
            var book = Singleton<OperatDB>.Instance.LoadPartHandBook();
            Assert.True(book.Values.Count(h => h.UnLock == 1) > unlocked);
            // Every entry must agree in four places: the database, data.ParsHandBook, the
            // red-point book and the garage's lock list for its part type; an entry counts as
            // unlocked exactly when some owned part list holds its ID.
            foreach (CarPartHandBook h in book.Values)
            {
                bool owned = data.ParsInfos.Any(l => l.Any(p => p.PartID == h.ID));
                Assert.Equal(owned ? 1 : 0, h.UnLock);
                Assert.Equal(h.UnLock, data.ParsHandBook[h.ID].UnLock);
                Assert.Equal(owned, data.RedPointHandBook.ContainsKey(h.ID));
                Assert.Equal(!owned, s.Garage.ChooseUIs[h.PartType].LockItems.Any(i => i.PartID == h.ID));
            }
            // The chest's coins pay level-ups: the equipped body's red point and the garage's are on.
            UnLockItem body = s.Garage.ChooseUIs[0].UnLockItems[0];
            Assert.True(body.RedPoint.activeSelf);
            Assert.True(s.Manager.redPoints[1].activeSelf);

            // The body levelled in its detail popup until the coins fall short for it.
            body.GetComponent<Button>().onClick.Invoke();
            // n counts level-ups and grows only while part 10001 can still be afforded; the cap of
            // 50 ends the loop if that never turns false, and InRange then rejects the result.
            int n = 0;
            while (data.RedPointHandBook[10001].Enough && n++ < 50) s.Garage.DetailUI.LeveUpBtnClick();
            Assert.InRange(n, 1, 49);
            Assert.False(body.RedPoint.activeSelf);
            Assert.False(s.Garage.ToggleRedPoints[0].activeSelf);
            // Each level-up adds one star to part ID 1 in the first part list, so its stars end at
            // 1 + n.
            Assert.Equal(1 + n, Singleton<OperatDB>.Instance.LoadPartInfos()[0].Single(p => p.ID == 1).StarNum);
            Assert.Empty(Engine.Errors);
        }
    }
}
