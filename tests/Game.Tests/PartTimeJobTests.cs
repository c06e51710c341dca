using System;
using System.Collections.Generic;
using PartTimeJob;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Host;

namespace Game.Tests
{
    /// <summary>The part-time jobs page (job J19): its seven job rows, the page and its popup.</summary>
    public class PartTimeJobTests
    {
        static partTimeJobManager BuildPage()
        {
            var rows = new List<JobItem>();
            for (int i = 0; i < 7; i++)
            {
                int index = i;
                rows.Add(Engine.CreateSceneObject<JobItem>("job" + i, j => j.index = index));
            }
            // The popup's brick count stands in its own row, which coin-only jobs hide.
            var popup = LobbyScene.Page<PartTimeJob.PopupManager>(null, p => p.brickText.transform.SetParent(p.transform.Find("brickRow"), false));
            partTimeJobManager page = Engine.CreateSceneObject<partTimeJobManager>("PartTimeJob", m => { m.jList = rows; m.popup = popup; });
            Engine.Step();
            return page;
        }

        /// <summary>Minutes pass on the page, in one-second frames.</summary>
        static bool WaitUntil(Func<bool> condition, float maxSeconds)
        {
            float frame = Engine.FrameTime;
            Engine.FrameTime = 1f;
            try { return Engine.RunUntil(condition, maxSeconds); }
            finally { Engine.FrameTime = frame; }
        }

        [Fact]
        public void J19_a_job_runs_in_a_free_slot_and_pays_the_platform_cars_profit_doubled_by_the_x2_buttons_until_a_new_day()
        {
            // The player's platform earns 5 coins a second: a level-0 car bought in the lobby.
            string dir = Host.NewDevice();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            data.isNewPlayer = false;
            data.level = 8;
            LobbyScene lobby = LobbyScene.Build();
            lobby.main.garageBtn.onClick.Invoke();
            Tap(lobby.shop[0].buyBtn.GetComponent<Button>());
            Assert.Equal("900", data.coinNum);

            Host.Start(dir);
            data = Singleton<GlobaldataManager>.Instance;
            partTimeJobManager page = BuildPage();
            List<JobItem> rows = page.jList;
            Assert.Equal(new[] { true, true, true, false, false, false, false }, rows.ConvertAll(r => r.gameObject.activeSelf));
            Assert.Equal("剩余3次", page.restAdTimeText.text);

            Tap(rows[0].getBtn);
            Tap(rows[1].getBtn);
            Assert.Equal(JobItemBtnState.waiting, rows[0].btnState);
            Assert.Equal("5", PlayerPrefs.GetString("JobProfit_0"));
            Assert.True((DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("JobStartTime_1"))).TotalSeconds < 5);
            Assert.Equal("x1.50K", rows[1].prizeCoinNum.text);

            // 2 and 5 minutes later both can be collected: 5 × 120 s at once, 5 × 300 s through the popup, ×2 by its ad button.
            Assert.True(WaitUntil(() => rows[1].btnState == JobItemBtnState.standBy, 301f));
            Tap(rows[0].getBtn);
            Assert.Equal("1500", data.coinNum);
            Assert.Equal(JobItemBtnState.waiting, rows[0].btnState);
            Tap(rows[1].getBtn);
            Assert.Equal("x1.50K", page.popup.coinText.text);
            Tap(page.popup.getAdBtn);
            Assert.Equal("4500", data.coinNum);

            // The page's ad button doubles one open job a day each, for 12 hours.
            for (int i = 0; i < 3; i++)
            {
                Tap(page.adBtn);
                Assert.Equal("今日剩余" + (3 - i) + "次观看机会", page.popup.restAdTime.text);
                Tap(page.popup.doubleAdBtn);
            }
            Assert.Equal("剩余0次", page.restAdTimeText.text);
            Assert.True(rows[0].isDoubleGet && rows[2].doubleGetTips.activeSelf);
            Assert.True(WaitUntil(() => rows[0].btnState == JobItemBtnState.standBy, 121f));
            Tap(rows[0].getBtn);
            Assert.Equal("5700", data.coinNum);

            // The next day (the saved doubling dates a day old) the doublings are over and offered again.
            for (int i = 0; i < 3; i++)
            {
                string saved = PlayerPrefs.GetString("doubleGet_" + i);
                Assert.StartsWith("1,1,", saved);
                PlayerPrefs.SetString("doubleGet_" + i, "1,1," + Convert.ToDateTime(saved.Substring(4)).AddDays(-1));
            }
            Host.Start(dir);
            page = BuildPage();
            Assert.Equal("剩余3次", page.restAdTimeText.text);
            Assert.False(page.jList[0].isDoubleGet);
            Assert.StartsWith("0,0,", PlayerPrefs.GetString("doubleGet_0"));
            Assert.Equal(JobItemBtnState.waiting, page.jList[0].btnState);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J19_only_shown_jobs_can_be_doubled_and_a_collect_pays_the_profit_the_job_began_with_and_the_coins_shown()
        {
            string dir = Host.NewDevice();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            data.isNewPlayer = false;
            data.level = 7;
            Assert.Equal("剩余0次", BuildPage().restAdTimeText.text);

            // Level 8 shows three jobs; the first was doubled earlier today. It began 3 minutes ago at
            // 5 coins a second, the third (a brick job) half an hour ago; the platform now earns 10.
            data.level = 8;
            data.coinNum = "0";
            data.curProfit = "10";
            PlayerPrefs.SetString("doubleGet_0", "1,0," + DateTime.Now);
            foreach (var (slot, minutes) in new[] { (0, 3), (2, 30) })
            {
                PlayerPrefs.SetString("JobStartTime_" + slot, DateTime.Now.AddMinutes(-minutes).ToString());
                PlayerPrefs.SetString("JobProfit_" + slot, "5");
            }
            Host.Start(dir);
            data = Singleton<GlobaldataManager>.Instance;
            partTimeJobManager page = BuildPage();
            Engine.Step();
            Assert.Equal("剩余2次", page.restAdTimeText.text);

            Tap(page.jList[0].getBtn);
            Assert.Equal("600", data.coinNum);

            // Collected early, the brick job pays the coins of its seconds so far and no brick.
            Tap(page.jList[2].getBtn);
            Assert.Equal("x0", page.popup.brickText.text);
            string shown = page.popup.coinText.text;
            Tap(page.popup.getBtn);
            ulong paid = ulong.Parse(data.coinNum) - 600;
            Assert.InRange(paid, 5UL * 1800, 5UL * 1830);
            Assert.Equal("x" + ExchangeNumber.GetCoinNum_RestThreeNum(paid.ToString()), shown);
            Assert.Equal(0, data.BrickNum);
            Assert.Empty(Engine.Errors);
        }
    }
}
