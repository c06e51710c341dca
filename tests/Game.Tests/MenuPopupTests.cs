/*
 * Checks the menu's popups and the first-visit guide by driving their buttons on a prepared save.
 * It covers the map popup, settings toggles and their persistence over a restart, the GM panel's
 * changes and reset, the guide through main, garage, compose and shop, and the prize popup with
 * its diamond and coin fly-ins. Time advances in quarter-second frames through the local Seconds
 * helper. Visit goes through a battle's round trip: it starts one, sets the level while the Game
 * scene is loaded, reloads the menu and dismisses the rank-up and unlock popups. Visit returns a
 * new MenuScene, so callers replace their scene and fetch popups from it anew.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuPopupTests
    {
        /// <summary>Steps <paramref name="n"/> seconds of game time in quarter-second frames.</summary>
        static void Seconds(float n)
        {
            // The loop runs while t < n, so partial quarters round up: n = 1 gives four frames, n
            // = 0.3 gives two (0.5 s).
            for (float t = 0; t < n; t += 0.25f) Engine.Step(0.25f);
        }

        /// <summary>A battle that ends at <paramref name="level"/>; back in the menu the rank-up is taken and the unlock popup confirmed.</summary>
        static MenuScene Visit(MenuScene s, int level)
        {
            s.Main.startBtn.onClick.Invoke();
            Engine.Step();
            Assert.Equal("Game", Engine.CurrentScene);
            // The level is written while the Game scene is loaded, so the reloaded menu sees it as
            // the battle's result and offers the rank-up.
            Singleton<GlobaldataManager>.Instance.level = level;
            // The old MenuScene is replaced here, which is why callers must keep the returned one.
            s = MenuScene.Load();
            // Waits 2.5 s for the rank-up popup before taking it, then 0.5 s before the unlock
            // popup is confirmed.
            Seconds(2.5f);
            s.LevelUp.getBtn.onClick.Invoke();
            Seconds(0.5f);
            s.Unlock.confirmBtn.onClick.Invoke();
            Seconds(1f);
            return s;
        }

        [Fact]
        public void J17_map_popup_lists_the_maps_with_their_lock_state_and_the_highest_unlocked_is_the_scene_level()
        {
            GlobaldataManager data = Host.Player(15, Seen.Main);
            MenuScene s = MenuScene.Load();
            Seconds(1f);
            // sceneLevel counts from 0 while map labels count from 1: sceneLevel 1 is map 2.
            Assert.Equal(1, data.sceneLevel);
            Assert.Equal("2.菜鸟森林", s.Main.dituBtn.GetComponentInChildren<Text>().text);

            DituPopup ditu = s.Ditu;
            s.Main.dituBtn.onClick.Invoke();
            Seconds(1f);
            Assert.Equal("2.菜鸟森林", ditu.titleText.text);
            Assert.Equal("已解锁", ditu.lockText.text);
            // With map 2 on show the strip of maps sits at x -720.
            Assert.Equal(-720f, ditu.dituRoot.localPosition.x, 3);
            ditu.rightBtn.onClick.Invoke();
            Seconds(1f);
            Assert.Equal("3.青青草原", ditu.titleText.text);
            Assert.Equal("黄金1解锁", ditu.lockText.text);
            // dituItems counts from 0, so index 2 is the third map's item; its first child is
            // shown.
            Assert.True(ditu.dituItems[2].GetChild(0).gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J18_settings_toggles_are_saved_over_a_restart_and_the_gm_buttons_change_what_they_name()
        {
            GlobaldataManager data = Host.Player(5, Seen.Main);
            MenuScene s = MenuScene.Load();
            Seconds(1f);
            Assert.True(s.Sound.bgAS.isPlaying);
            s.Manager.settingsBtn.onClick.Invoke();
            Seconds(0.5f);
            SettingsPopup p = s.Settings;
            // The lambda reads p when called, so after p is reassigned it reports the new popup's
            // labels.
            Func<string[]> labels = () => new[] { p.shakeBtn, p.musicBtn, p.volumeBtn }.Select(b => b.GetComponentInChildren<Text>().text).ToArray();
            Assert.Equal(new[] { "开启", "开启", "开启" }, labels());
            foreach (Button b in new[] { p.shakeBtn, p.musicBtn, p.volumeBtn }) b.onClick.Invoke();
            Assert.Equal(new[] { "关闭", "关闭", "关闭" }, labels());
            // The shake button uses its own off sprite, btnClose_1, while music uses btnClose.
            Assert.Same(p.btnClose_1, p.shakeBtn.GetComponent<Image>().sprite);
            Assert.Same(p.btnClose, p.musicBtn.GetComponent<Image>().sprite);
            Assert.False(s.Sound.bgAS.isPlaying);

            // A restart keeps all three off: the menu starts silent and the popup shows them off.
            Host.Start(Application.persistentDataPath);
            Host.Boot();
            data = Singleton<GlobaldataManager>.Instance;
            Assert.False(data.isVibrate || data.isPlayBGM || data.isPlaySound);
            s = MenuScene.Load();
            Seconds(1f);
            Assert.False(s.Sound.bgAS.isPlaying);
            s.Manager.settingsBtn.onClick.Invoke();
            Seconds(0.5f);
            p = s.Settings;
            Assert.Equal(new[] { "关闭", "关闭", "关闭" }, labels());
            // Turning music back on starts the background audio at once.
            p.musicBtn.onClick.Invoke();
            Assert.True(data.isPlayBGM);
            Assert.True(s.Sound.bgAS.isPlaying);

            // The GM panel, behind the settings popup's hidden button.
            p.OnOpenGmClick();
            Assert.True(p.GmBtn.activeSelf);
            GMPopup gm = s.GM;
            gm.Show();
            data.level = 60; // the first level of the seven-star ranks
            data.starNum = 300;
            string coins = data.coinNum;
            int diamonds = data.DiamondNum;
            // Coins and diamonds each rise by 10,000; the stamina button leaves the bar at 95.
            gm.OnCoinBtnClick();
            gm.OnDiamondBtnClick();
            gm.OnTiliBtnClick();
            Assert.Equal((ulong.Parse(coins) + 10000).ToString(), data.coinNum);
            Assert.Equal(diamonds + 10000, data.DiamondNum);
            Assert.Equal((diamonds + 10000).ToString(), s.Manager.diamondText.text);
            Assert.Equal(95, data.Tili);
            Assert.Equal("95/100", s.Manager.tiliText.text);
            // One level up from 60 adds seven stars, 300 to 307, matching the seven-star ranks.
            gm.OnLevelBtnClick();
            Assert.Equal((61, 307, "王者2", "0星"), (data.level, data.starNum, gm.levelText.text, gm.starText.text));
            // Two steps down take 7 then 5 stars: 307 to 300 to 295, which is 59 × 5.
            gm.OnSubtractLevelBtnClick();
            gm.OnSubtractLevelBtnClick();
            Assert.Equal((59, 295, "星耀10", "0星"), (data.level, data.starNum, gm.levelText.text, gm.starText.text));

            // Wipe and reload: the boot scene starts over on a blank save.
            gm.OnResetBtnClick();
            gm.OnConfirmBtnClick();
            Engine.Step();
            Assert.Equal("Loading", Engine.CurrentScene);
            Assert.Equal(0, data.level);
            Assert.Equal("1000", data.coinNum);
            Assert.True(data.isPlaySound);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J20_first_visit_guide_steps_through_main_refit_compose_and_shop_and_gives_its_parts()
        {
            // A level-0 player who has seen no screen, so the guide starts on the main page.
            GlobaldataManager data = Host.Player(0, Seen.None);
            data.AddBox(0); // the tutorial's chest
            MenuScene s = MenuScene.Load();
            GuideManager guide = s.Guide;
            // Checks that the guide is shown on the expected step, highlighting rects[rect] and
            // showing the tip text; rect indices and tip numbers differ from step to step.
            Action<Step, int, string> at = (step, rect, text) =>
            {
                Assert.True(guide.gameObject.activeSelf);
                Assert.Equal(step, guide.curStep);
                Assert.Same(guide.rects[rect], guide.outMask.target);
                Assert.Equal(text, guide.tips.text);
            };
            Seconds(1.5f);
            at(Step.mainStep_0, 0, "guide 0");
            guide.ShowMainGuide_1(); // the overlay's tap, bound in the scene
            Seconds(1.5f);
            at(Step.mainStep_1, 1, "guide 1");

            // The first chest gives the guide's parts and, once its effect closes, the next hint.
            var owned = data.ParsInfos.SelectMany(l => l).ToList();
            s.Manager.boxBtn.onClick.Invoke();
            Assert.Equal(new[] { "10001x2", "10002x5" }, data.ParsInfos.SelectMany(l => l).Except(owned).Select(p => p.PartID + "x" + p.Num));
            Assert.False(guide.gameObject.activeSelf);
            Assert.False(data.isFirstOpenMain);
            // Eight seconds lets the chest effect close before the next hint appears.
            Seconds(8f);
            at(Step.mainStep_2, 7, "guide 2");
            // The map button stays disabled until the guide reaches step 3.
            Assert.False(s.Main.dituBtn.enabled);
            Input.MouseUp[0] = true;
            // A mouse release advances the guide; finally clears it so later frames see no tap.
            try { Engine.Step(); } finally { Input.MouseUp[0] = false; }
            Seconds(1f);
            at(Step.mainStep_3, 2, "guide 3");
            Assert.True(s.Main.dituBtn.enabled);

            // Level 1 opens the garage: pick a part, level it up, equip it.
            s = Visit(s, 1);
            // The new scene has its own GuideManager, so guide is fetched again.
            guide = s.Guide;
            at(Step.refitStep_0, 4, "guide 5");
            s.Garage.ChooseUIs[0].UnLockItems[0].GetComponent<Button>().onClick.Invoke();
            Seconds(1f);
            at(Step.refitStep_1, 5, "guide 6");
            s.Garage.DetailUI.LeveUpBtnClick(); // the detail's buttons are bound in the scene
            Seconds(1f);
            at(Step.refitStep_2, 6, "guide 7");
            s.Garage.DetailUI.UseBtnClick();
            Assert.False(guide.gameObject.activeSelf);
            Assert.False(data.isFirstOpenRefit);

            // Level 2 opens compose with the guide's five parts; merging them ends the guide.
            data.AddCoin(5000); // battle earnings
            s = Visit(s, 2);
            guide = s.Guide;
            at(Step.composeStep_1, 9, "guide 8");
            // The save holds five 10001 parts, and the compose page lists five slots to merge.
            Assert.Equal(new[] { 10001, 10001, 10001, 10001, 10001 }, data.carPartList.Select(p => p.PartID));
            Assert.Equal(5, s.NormalCompose.ComBoItemList.Count);
            s.NormalCompose.QuickCompose(); // bound in the scene
            Assert.False(guide.gameObject.activeSelf);
            Assert.False(data.isFirstOpenCompose);

            // Level 3 opens the shop; its first chest, the free one on show, ends the guide.
            s = Visit(s, 3);
            guide = s.Guide;
            at(Step.shopStep, 3, "guide 4");
            s.Shop.free_boxBtn_0.OnPointerClick(null); // a tap: it clicks only if shown
            Assert.False(guide.gameObject.activeSelf);
            Assert.False(data.isFirstOpenShop);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J21_prize_popup_shows_the_part_granted_and_the_fly_ins_show_the_diamonds_and_coins()
        {
            GlobaldataManager data = Host.Player(5, Seen.Main);
            data.DiamondNum = 0;
            MenuScene s = MenuScene.Load();
            Seconds(1f);
            var owned = data.ParsInfos.SelectMany(l => l).ToList();

            s.Shop.propBtn.onClick.Invoke();
            // Single requires the prop button to add exactly one new part entry.
            CarPartItem part = data.ParsInfos.SelectMany(l => l).Single(p => !owned.Contains(p));
            GetPrizePopup popup = s.GetPrize;
            Assert.True(popup.gameObject.activeSelf);
            Assert.True(popup.prop.gameObject.activeSelf);
            Assert.False(popup.diamond.gameObject.activeSelf);
            Assert.Equal(data.ParsHandBook[part.PartID].Name, popup.propNameText.text);
            Assert.Equal("x" + part.Num, popup.propNumText.text);
            Seconds(1.5f);
            // After 1.5 s the glow is on and the part's grow-in has reached full scale.
            Assert.True(popup.effect.activeSelf);
            Assert.Equal(Vector2.one, (Vector2)popup.prop.localScale);
            popup.confirmBtn.onClick.Invoke();
            Assert.False(popup.gameObject.activeSelf);

            // Diamonds by ad: the effect flies in and the count changes as it lands.
            s.Shop.diamondBtn.onClick.Invoke();
            int got = data.DiamondNum;
            // The ad gives 30 to 100 diamonds, counted into the data at once.
            Assert.InRange(got, 30, 100);
            Assert.Equal("获得钻石x" + got, s.Tips.txt.text);
            Assert.True(s.Manager.diamondEffect.activeSelf);
            // The header still reads 0 while the effect flies; it updates when the effect lands
            // about two seconds later.
            Assert.Equal("0", s.Manager.diamondText.text);
            Seconds(2f);
            Assert.False(s.Manager.diamondEffect.activeSelf);
            Assert.Equal(got.ToString(), s.Manager.diamondText.text);

            // Coins by ad: the same with the coin effect.
            string shown = s.Manager.coinText.text;
            s.Shop.coinBtn.onClick.Invoke();
            Assert.True(s.Manager.coinEffect.activeSelf);
            Assert.Equal(shown, s.Manager.coinText.text);
            Seconds(2f);
            Assert.False(s.Manager.coinEffect.activeSelf);
            // The header formats coins with ExchangeNumber, so the raw coinNum string goes through
            // it before comparing.
            Assert.Equal(ExchangeNumber.GetCoinNum_RestOneSmallNum(data.coinNum), s.Manager.coinText.text);
            Assert.NotEqual(shown, s.Manager.coinText.text);
            Assert.Empty(Engine.Errors);
        }
    }
}
