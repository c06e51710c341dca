/*
 * Drives the legacy lobby through the buttons a player would tap and checks the pages, saved data
 * and scene changes that follow. Each test starts with Host.NewDevice and edits the
 * GlobaldataManager singleton before LobbyScene.Build, so the lobby's Start reads those values.
 * Tests then rebuild the scene, or restart with Host.Start on the same folder, to check what was
 * kept. Taps go through Host.Tap, so a hidden or disabled button does nothing. Engine.Step and
 * Engine.Run give delayed effects their frames, and each test ends by asserting that Engine.Errors
 * is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Host;

namespace Game.Tests
{
    /// <summary>The legacy lobby (jobs J22–J25), through its buttons as the player presses them.</summary>
    public class LobbyTests
    {
        /// <summary>
        /// Read afresh on each use because Host.Start clears every Singleton instance field, so a
        /// cached reference would still point at the data from before the restart.
        /// </summary>
        static GlobaldataManager Data { get { return Singleton<GlobaldataManager>.Instance; } }

        [Fact]
        public void J22_lobby_shows_the_player_renames_opens_its_pages_and_starts_the_tutorial_or_a_match()
        {
            // A new player on an empty device: the lobby shows the guide, and start leaves for the
            // GameFirst scene instead of opening a match.
            Host.NewDevice();
            LobbyScene s = LobbyScene.Build();
            Assert.True(s.main.guide.activeSelf);
            Tap(s.main.startBtn.GetComponent<Button>());
            Assert.Equal("GameFirst", Engine.CurrentScene);

            // The second Build reuses this device and its data without a restart, so these edits
            // reach the new lobby's Start; the untouched coin count reads 1.000K.
            Data.isNewPlayer = false;
            Data.starNum = 12;
            Data.maxLength = 35;
            s = LobbyScene.Build();
            Assert.False(s.main.guide.activeSelf);
            Assert.True(s.main.notGuideThing.activeSelf);
            Assert.Equal("1.000K", s.main.coinTxt.text);
            Assert.Equal("12", s.main.starTxt.text);
            Assert.Equal("历史最长：35米", s.main.maxLengthTxt.text);
            Assert.Equal("掘地求胜", s.main.userNameInput.text);
            Assert.Equal(1, s.main.player.carIndex);

            // Typing eight characters keeps only the first six, and playerName holds the shortened
            // name.
            s.main.userNameInput.Type("abcdefgh");
            Assert.Equal("abcdef", s.main.userNameInput.text);
            Assert.Equal("abcdef", Data.playerName);

            // Each page hides the lobby car (the garage hides the lobby too); its close brings them back.
            foreach (var (button, page) in new (Button, UIModule)[]
                     { (s.main.dailyLoginBtn, s.login), (s.main.garageBtn, s.garage), (s.main.levelChooseBtn, s.levels), (s.main.settingBtn, s.settings) })
            {
                // One frame after the tap before the checks; after the close, 0.3 s of game time
                // passes before the lobby and its car are checked again.
                Tap(button);
                Engine.Step();
                Assert.True(page.gameObject.activeSelf);
                Assert.False(s.main.player.gameObject.activeSelf);
                // Only the garage also hides the main page, so for the other three pages main
                // stays active.
                Assert.Equal(page != s.garage, s.main.gameObject.activeSelf);
                Tap(page.closeBtn);
                Engine.Run(0.3f);
                Assert.False(page.gameObject.activeSelf);
                Assert.True(s.main.gameObject.activeSelf && s.main.player.gameObject.activeSelf);
            }

            // With the guide done, start sets the endless mode (wujin) and opens the match page
            // instead of leaving the scene.
            Tap(s.main.startBtn.GetComponent<Button>());
            Assert.Equal(GameMode.wujin, Data.gameMode);
            Assert.True(s.match.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J23_daily_sign_in_pays_the_days_coins_once_and_gives_a_new_car_on_the_third_day()
        {
            string dir = Host.NewDevice();
            Data.isNewPlayer = false;
            LobbyScene s = LobbyScene.Build();
            Tap(s.main.dailyLoginBtn);
            Engine.Step();
            // On a first sign-in day 0 can be claimed and day 1 waits.
            Assert.Equal(LoginPrizeState.canGet, s.days[0].state);
            Assert.Equal(LoginPrizeState.willGet, s.days[1].state);

            Tap(s.days[0].botBtn);
            Assert.Equal(LoginPrizeState.hasGot, s.days[0].state);
            // The day-0 prize is 200000 coins, shown as 200.0K; confirming adds it to the 1000
            // already held, giving 201000, and closes the page.
            Assert.Equal("200.0K", s.login.getCoinTips.transform.Find("coinText").GetComponent<Text>().text);
            Tap(s.login.tipsConfirmBtn);
            Assert.Equal("201000", Data.coinNum);
            Assert.Equal(1, Data.loginDay);
            Assert.False(s.login.gameObject.activeSelf);
            // Tapping the claimed day again brings up no coin tips, so the day pays only once.
            Tap(s.main.dailyLoginBtn);
            Tap(s.days[0].botBtn);
            Assert.False(s.login.getCoinTips.activeSelf);

            // The same day, after a restart, the day stays taken.
            Host.Start(dir);
            // After Host.Start, Data is the new boot's instance, so the claimed day here is read
            // back from the device's stored data.
            s = LobbyScene.Build();
            Tap(s.main.dailyLoginBtn);
            Engine.Step();
            Assert.Equal(LoginPrizeState.hasGot, s.days[0].state);
            Assert.Equal(LoginPrizeState.willGet, s.days[1].state);

            // Two days claimed before today: the third day's cell gives car 40 instead of coins.
            Data.loginDay = 2;
            // Both values are set before the restart that clears the singletons, so the test
            // relies on them reaching the device's stored data; with two days claimed and the last
            // one yesterday, the next claimable cell is index 2.
            Data.lastLoginDay = DateTime.Now.AddDays(-1).ToShortDateString();
            Host.Start(dir);
            s = LobbyScene.Build();
            Tap(s.main.dailyLoginBtn);
            Engine.Step();
            Tap(s.days[2].botBtn);
            Assert.True(s.tips.newCarTips.activeSelf);
            // The third day's prize is the platform's level-40 car prefab, and no coins are paid
            // with it, as coinNum stays at 201000.
            Assert.Equal(40, s.tips.newCarRoot.GetComponentInChildren<Car>().level);
            Tap(s.tips.getBtn);
            Assert.True(Data.isGetSpecialCar_1);
            Assert.Equal(3, Data.loginDay);
            Assert.Equal("201000", Data.coinNum);
            Assert.False(s.tips.gameObject.activeSelf || s.login.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J24_garage_selects_a_car_and_buys_cars_at_a_growing_price_until_money_or_places_run_out()
        {
            string dir = Host.NewDevice();
            Data.isNewPlayer = false;
            // Fills 15 places with the saved string of the car in use, then assigns the edited
            // list back through the property instead of relying on the edit in place; Build puts
            // one platform car on each filled place.
            var places = Data.userCarPosInfo;
            for (int i = 0; i < 15; i++) places[i] = "1,1,0";
            Data.userCarPosInfo = places;
            LobbyScene s = LobbyScene.Build();
            Assert.Equal(15, s.platform.carList.Count);
            Tap(s.main.garageBtn);
            // ShopLevels 0, 1 and 2 give these three items: level 0 is the car in use, and level 2
            // starts at 361 coins.
            ShopItem inUse = s.shop[0], other = s.shop[1], dear = s.shop[2];
            Assert.True(inUse.usingLabel.activeSelf);
            Assert.Equal("361", dear.priceTxt.text);

            // Selecting a car that is not in use shows the notUsing state and hides the garage's
            // close button; selecting the car in use then moves the frame and shows the using
            // state.
            Tap(other.selectBtn_1);
            Assert.True(other.selectFrame.activeSelf);
            Assert.True(s.garage.chooseBtns.activeSelf && s.garage.selectBtnStates[0].activeSelf);
            Assert.False(s.garage.closeBtn.gameObject.activeSelf);
            Tap(inUse.selectBtn_2);
            Assert.False(other.selectFrame.activeSelf);
            Assert.True(inUse.selectFrame.activeSelf && s.garage.selectBtnStates[1].activeSelf);
            Tap(s.garage.cancelBtn);
            Assert.False(s.garage.chooseBtns.activeSelf || inUse.selectFrame.activeSelf);
            Assert.True(s.garage.closeBtn.gameObject.activeSelf);

            // The other car is put to use: the lobby shows it, the list marks it, the buttons are those of the car in use.
            Tap(other.selectBtn_1);
            // Using the level-1 car saves carIndex 2 (level + 1), skin 0 and level 1, and swaps
            // the using label and the button state between the two items.
            Tap(s.garage.useBtn);
            Assert.Equal((2, 0, 1), (Data.curCarIndex, Data.curSkinIndex, Data.carLevelIndex));
            Assert.Equal(2, s.main.player.carIndex);
            Assert.True(other.usingLabel.activeSelf && s.garage.selectBtnStates[1].activeSelf);
            Assert.False(inUse.usingLabel.activeSelf || s.garage.selectBtnStates[0].activeSelf);
            Tap(s.garage.cancelBtn);

            // 1000 coins: 361, then 361 × 1.1 = 397, then 436 is too dear.
            Button buy = dear.buyBtn.GetComponent<Button>();
            // The bought car takes platform index 15, the first free place, and its place is saved
            // as 1,3,0 (carIndex 3 for level 2); the buy count for level 2 becomes 1.
            Tap(buy);
            Assert.Equal("购买成功", s.garage.tipsText.text);
            Assert.Equal("639", Data.coinNum);
            Assert.Equal("397", dear.priceTxt.text);
            Assert.Equal(2, s.platform.carList[15].level);
            Assert.Equal("1,3,0", PlayerPrefs.GetString("userCarPos_15"));
            Assert.Equal(1, PlayerPrefs.GetInt("buyTime_2"));
            Tap(buy);
            // 639 − 397 leaves 242, less than the next price of about 436.
            Assert.Equal("242", Data.coinNum);
            Tap(buy);
            // The refused buy shows the coin shortage and charges nothing.
            Assert.Equal("金币不足", s.garage.tipsText.text);
            Assert.Equal("242", Data.coinNum);

            // The 18th car fills the platform; no more can be bought.
            Button cheap = inUse.buyBtn.GetComponent<Button>();
            // The two dear buys made 17 cars; this 100-coin buy (242 to 142) makes 18, one for
            // each of the platform's 18 car points.
            Tap(cheap);
            Assert.Equal(18, s.platform.carList.Count);
            Assert.Equal("142", Data.coinNum);
            Tap(cheap);
            // With every place taken, the buy is refused before any charge.
            Assert.Equal("车位已满", s.garage.tipsText.text);
            Assert.Equal("142", Data.coinNum);
            Assert.Empty(Engine.Errors);

            // After a restart the lobby shows the car put to use, and the garage marks it.
            Host.Start(dir);
            s = LobbyScene.Build();
            // The car put to use (carIndex 2) is read back after the restart, both in the lobby
            // and in the garage's using label.
            Assert.Equal(2, s.main.player.carIndex);
            Tap(s.main.garageBtn);
            Assert.True(s.shop[1].usingLabel.activeSelf);
            Assert.False(s.shop[0].usingLabel.activeSelf);
        }

        [Fact]
        public void J25_settings_toggle_the_level_page_selects_an_unlocked_scene_and_the_match_page_counts_down_to_the_game()
        {
            Host.NewDevice();
            Data.isNewPlayer = false;
            // With maxSceneLevel 1, scene 2 cannot be selected, as the second drag shows.
            Data.maxSceneLevel = 1;
            LobbyScene s = LobbyScene.Build();

            Tap(s.main.settingBtn);
            Engine.Step();
            SettingManager set = s.settings;
            // The knob sits at x 40 while vibration is on; the tap turns vibration off and
            // disables the button while the knob moves, and 0.2 s later it sits at −40 with the
            // off sprite.
            Transform knob = set.shakeBtn.transform.Find("point");
            Assert.Equal(40f, knob.localPosition.x);
            Tap(set.shakeBtn);
            Assert.False(Data.isVibrate);
            Assert.False(set.shakeBtn.enabled);
            Engine.Run(0.2f);
            Assert.Equal(-40f, knob.localPosition.x);
            Assert.Same(set.btnClose, set.shakeBtn.image.sprite);
            // Turning vibration back on vibrates the device once, as counted by
            // Handheld.VibrateCount.
            int vibrations = Handheld.VibrateCount;
            Tap(set.shakeBtn);
            Assert.True(Data.isVibrate);
            Assert.Equal(vibrations + 1, Handheld.VibrateCount);
            Tap(set.musicBtn);
            Tap(set.volumeBtn);
            Assert.False(Data.isPlayBGM || Data.isPlaySound);
            Tap(set.closeBtn);

            // The player drags the level list and lets go: it settles on the nearest scene, selected if unlocked.
            Tap(s.main.levelChooseBtn);
            // 0.6 s of game time lets the level page open before the bar is moved.
            Engine.Run(0.6f);
            // The bar spreads five scenes over 0 to 1, 0.25 apart: 0.3 settles on 0.25, which is
            // scene 1, selected and scaled to 1.3 once the mouse is released.
            s.levelBar.value = 0.3f;
            LobbyScene.ReleaseMouse();
            Engine.Run(0.3f);
            Assert.Equal(0.25f, s.levelBar.value, 3);
            Assert.Equal(1, Data.sceneLevel);
            Assert.Equal(1.3f, s.scenes[1].transform.localScale.x, 3);
            // 0.6 settles on 0.5, which is scene 2, above maxSceneLevel, so sceneLevel stays 1.
            s.levelBar.value = 0.6f;
            LobbyScene.ReleaseMouse();
            Engine.Run(0.3f);
            Assert.Equal(0.5f, s.levelBar.value, 3);
            Assert.Equal(1, Data.sceneLevel);

            Tap(s.roller.rBtn);
            Engine.Run(0.4f);
            Assert.Equal(0, s.roller.curRarity);
            Tap(s.levels.closeBtn);

            Tap(s.main.startBtn.GetComponent<Button>());
            Engine.Step();
            // The match tip reads 预计用时:Ns; the test parses N and checks that the Game scene loads
            // after about N seconds of game time, compared to whole seconds.
            int seconds = int.Parse(s.match.tipsText.text.Replace("预计用时:", "").TrimEnd('s'));
            float start = Time.time;
            Assert.True(Engine.RunUntil(() => Engine.CurrentScene == "Game", 5f));
            Assert.Equal(seconds, Time.time - start, 0);
            Assert.Empty(Engine.Errors);
        }
    }
}
