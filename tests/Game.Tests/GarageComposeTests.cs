using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GarageComposeTests
    {
        /// <summary>The parts saved in the player's database, as the game reads them back.</summary>
        static List<CarPartItem> Saved() { return Singleton<OperatDB>.Instance.LoadPartInfos().SelectMany(l => l).ToList(); }

        static void Tap(Component c) { c.GetComponentInChildren<Button>().OnPointerClick(null); }

        [Fact]
        public void J14_garage_lists_parts_shows_details_equips_and_levels_up_for_coins_or_by_ad()
        {
            GlobaldataManager data = Host.Player(5, Seen.Main | Seen.Refit | Seen.Compose);
            data.coinNum = "100000";
            data.GetParts(10002, 1, false, 49); // a rare body (row ID 2) one level below the gated level 50
            MenuScene s = MenuScene.Load();
            Engine.Steps(2); // the garage's Start fills the lists, then the cards' Start binds their taps
            ChangePartUI g = s.Garage;
            PartDetailUI d = g.DetailUI;
            CharacterCarBuilder car = g.GetComponentInChildren<CharacterCarBuilder>();

            // Owned / locked by type: the got body left the locked list; the equipped part shows first.
            Assert.Equal(new[] { "2/5", "1/6", "1/6" }, g.ChooseUIs.Select(c => c.UnLockItems.Count + "/" + c.LockItems.Count));
            UnLockItem card = g.ChooseUIs[0].UnLockItems.Single(u => u.PartID == 10002);
            Assert.True(g.ChooseUIs[0].UnLockItems[0].UsedTips.activeSelf);
            Assert.Equal("100", g.HpText.text);
            Assert.Equal("1.4K", g.SwordText.text);

            Tap(card);
            Assert.True(d.gameObject.activeSelf);
            Assert.Equal("钢板车身(稀有)", d.NameText.text);
            Assert.Equal("826 <color=#45ff3cff>+14</color>", d.PropertyText1.text); // 140 + 49 × 14, next level +14
            Assert.Equal("49级", d.LevelText.text);
            Assert.True(d.UseBtn.gameObject.activeSelf);

            // Equip (UseBtn, bound in the inspector): T_Player, the preview car, its stats and power score.
            d.UseBtnClick();
            Engine.Run(1.1f);
            Singleton<OperatDB>.Instance.LoadPlayerEquipment(); // read back from T_Player
            Assert.Equal(2, data.PlayerBodyConfig.ID);
            Assert.Equal(10002, car.BodyPartID);
            Assert.Equal("140", g.HpText.text);
            Assert.Equal("4.6K", g.SwordText.text);
            Assert.Equal("4652", g._SwordShower.SwordText.text);
            Assert.Equal("+3.1K", g._SwordShower.ChangeText.text);
            Assert.Same(card, g.ChooseUIs[0].UnLockItems[0]);
            Assert.True(card.UsedTips.activeSelf);

            // Level up for coins: pays this level's cost, (300 + 49 × 75) / 2, and saves the level.
            Tap(card);
            Assert.False(d.UseBtn.gameObject.activeSelf);
            d.LeveUpBtnClick();
            Assert.Equal("98013", data.coinNum);
            Assert.Equal(50, Saved().Single(p => p.PartType == 0 && p.ID == 2).StarNum);
            // Level 50 is gated for an hour: only the ad levels the part up, free.
            Assert.False(d.LevelUpBtn.gameObject.activeSelf);
            Assert.True(d.AdLevelUpBtn.gameObject.activeSelf);
            Assert.True(card.AdRoot.activeSelf);
            d.ADLevelUp();
            Assert.Equal(51, Saved().Single(p => p.PartType == 0 && p.ID == 2).StarNum);
            Assert.Equal("98013", data.coinNum);
            Assert.Equal("51级", card.LevelText.text);
            g.ShowPropertyBox();
            Assert.Equal("854", g.propertyBox.HpText.text); // 140 + 51 × 14

            // Short of coins the level-up buttons are off; the weapon tab's card too.
            data.coinNum = "100";
            Tap(card);
            Assert.False(d.LevelUpBtn.enabled);
            Assert.True(d.LevelUpDisableImage.activeSelf);
            g.transform.Find("1").GetComponent<Toggle>().isOn = true;
            UnLockItem weapon = g.ChooseUIs[1].UnLockItems[0];
            Assert.False(weapon.SwordRoot.GetComponentInChildren<Button>().enabled);
            // With enough, the card's own upgrade (bound in the inspector) pays (200 + 50) / 2.
            data.coinNum = "1000";
            weapon.OnUpgradeBtnClick();
            Assert.Equal(2, Saved().Single(p => p.PartType == 1 && p.ID == 1).StarNum);
            Assert.Equal("875", data.coinNum);
            Assert.Equal("2级", weapon.LevelText.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J15_compose_merges_five_parts_into_the_target_rarity_quick_or_picked_and_the_ad_refills_energy()
        {
            GlobaldataManager data = Host.Player(20, Seen.Main | Seen.Refit | Seen.Compose);
            data.coinNum = "10000";
            data.DiamondNum = 150;
            data.NComposePower = 1;
            // Six spare common parts (the weapon, level 7, the highest) and five spare legendary ones.
            foreach (var (id, level) in new[] { (10001, 3), (10001, 1), (20001, 7), (30001, 2), (30001, 1), (30001, 1) })
                data.GetParts(id, 1, false, level);
            foreach (int id in new[] { 10004, 10004, 20004, 30004, 30004 }) data.GetParts(id, 1, false);
            MenuScene s = MenuScene.Load();
            Engine.Steps(2);
            ComposeUI c = s.NormalCompose;
            Assert.Equal("合成稀有零件", c.TargetText.text);
            Assert.Equal(6, c.ComBoItemList.Count);
            Assert.False(c.ComposeButton.enabled);

            foreach (ComBoItem item in c.ComBoItemList.Take(5).ToList()) Tap(item);
            Assert.Equal(5, c.SelectedObject.Count(o => o.gameObject.activeSelf));
            Assert.True(c.ComposeButton.enabled);

            c.Compose(true); // ComposeButton, bound in the inspector
            Assert.Equal("8000", data.coinNum);
            Assert.Equal(4, Saved().Count(p => p.Rarity == 0)); // the three equipped and the one not picked
            Assert.Single(c.ComBoItemList);
            Assert.Equal("能量0/3", c.PowerText.text);
            Assert.True(c.AdButton.gameObject.activeSelf);
            // The merge animation's end event shows the result: a rare part of the highest part's type and level.
            Assert.True(c.HeChengAnimator.GetBool("hecheng"));
            c.HeChengAnimator.GetComponent<ComposeAnimController>().ShowResult();
            Assert.True(c.ComposeResultUI.gameObject.activeSelf);
            Assert.Equal("钢钻头", c.ComposeResultUI.NameText.text);
            Assert.Equal("7级", c.ComposeResultUI.LevelText.text);
            Assert.Single(Saved(), p => p.PartID == 20002 && p.StarNum == 7);
            Assert.Contains(s.Garage.ChooseUIs[1].UnLockItems, u => u.PartID == 20002);

            c.AdClick();
            Assert.Equal("能量3/3", c.PowerText.text);
            Assert.False(c.AdButton.gameObject.activeSelf);

            // The third target of the normal station: epic from five rare parts, for diamonds.
            Tap(c.TargetRarityItem[2]);
            Assert.Equal("合成传奇零件", c.TargetText.text);
            Assert.Equal("选择5个史诗零件进行熔炼", c.ComposeDesText.text);
            Assert.Equal("50", c.CostText.text);
            Assert.Same(c.CostImageRes[1], c.CostImage.sprite);

            // Elite station: no merge without energy; after the ad refill, quick compose picks the
            // five legendary parts itself, whatever is picked already, and pays 100 diamonds.
            ComposeUI e = s.EliteCompose;
            Assert.Equal(5, e.ComBoItemList.Count);
            data.EComposePower = 0;
            e.QuickCompose();
            Assert.Equal("能量不足", s.Tips.txt.text);
            Assert.Equal(150, data.DiamondNum);
            e.AdClick();
            e.QuickCompose();
            Assert.Equal(50, data.DiamondNum);
            Assert.Equal("能量2/3", e.PowerText.text);
            Assert.DoesNotContain(Saved(), p => p.Rarity == 3);
            e.HeChengAnimator.GetComponent<ComposeAnimController>().ShowResult();
            Assert.Single(Saved(), p => p.Rarity == 4);
            Assert.Empty(Engine.Errors);
        }
    }
}
