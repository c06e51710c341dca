/*
 * Tests drive the game's services through a simulated engine: rewarded ads gated on network
 * reachability, analytics calls forwarded to an Android bridge and captured in Engine.Log, and
 * sound and vibration switched by the settings popup. They also cover the scheduler, cooldowns and
 * the number and time formatters. Each test sets up a device or player through Host, builds or
 * loads scene objects through Engine, and advances simulated time with Engine.Run or Step. Each
 * one then checks the resulting state and, in most tests, that Engine.Errors stayed empty.
 */
using System;
using System.Linq;
using Fishtail.PlayTheBall.Vibration;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// Prefixes of the bridge calls as they appear in Engine.Log; J37 appends each method name
        /// and its argument list to them.
        /// </summary>
        const string JuLiang = "com.fenvano.fenvanosdk.JuLiangAD.Instance.";
        const string ALi = "com.fenvano.fenvanosdk.ALislsAD.Instance.";

        /// <summary>The scene's SoundManager with the clips its inspector lists.</summary>
        static SoundManager SoundScene(AudioClip bgm1 = null, AudioClip click = null)
        {
            // A null clip leaves its list as an empty array, so SoundScene() builds a manager with
            // no clips at all.
            return Engine.CreateSceneObject<SoundManager>(setup: s =>
            {
                s.soundClips = bgm1 == null ? new SoundManager.BGSoundClip[0]
                    : new[] { new SoundManager.BGSoundClip { type = SoundManager.BGSound.bgm1, clip = bgm1 } };
                s.otherSoundClips = click == null ? new SoundManager.OtherSoundClip[0]
                    : new[] { new SoundManager.OtherSoundClip { type = SoundManager.OtherSound.click, clip = click } };
            });
        }

        [Fact]
        public void J36_Rewarded_ads_play_and_call_back_and_without_network_show_the_tip_and_grant_nothing()
        {
            // The super chest opens by ad: the one caller that leaves the network check to the ad manager.
            GlobaldataManager data = Host.Player(5, Seen.Main);
            // The player starts with two chests and no coins; the later asserts count from here,
            // with boxNum going to 1 before the ad succeeds and to 0 after, and coins going from 0
            // to 10500.
            data.AddBox(2);
            data.coinNum = "0";
            MenuScene s = MenuScene.Load();
            Engine.Run(1f);
            s.Manager.boxBtn.onClick.Invoke();
            // Reachability is cut only after the chest popup is open, so just the ad button's path
            // sees no network.
            Application.internetReachability = NetworkReachability.NotReachable;
            s.BoxPopup.adBtn.onClick.Invoke();
            Assert.Equal("广告加载中...", s.Tips.txt.text);
            // Comparing a tuple checks the chest count and the coins together; neither may change
            // while the ad fails.
            Assert.Equal((1, "0"), (data.boxNum, data.coinNum));

            // With network the video is watched, then the chest opens and pays.
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            s.BoxPopup.adBtn.onClick.Invoke();
            // The successful ad both consumes the chest and pays, in the same click.
            Assert.Equal((0, "10500"), (data.boxNum, data.coinNum));
            Assert.True(s.OpenBox.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J37_Analytics_are_created_at_start_up_kept_across_scenes_and_reach_the_Android_bridge()
        {
            Host.NewDevice();
            JuLiangUN juLiang = JuLiangUN.Instance;
            ALislsUN ali = ALislsUN.Instance;
            // Reading each Instance logs its Android class name, so both wrappers exist right
            // after start-up.
            Assert.Contains("com.fenvano.fenvanosdk.JuLiangAD.Instance", Engine.Log);
            Assert.Contains("com.fenvano.fenvanosdk.ALislsAD.Instance", Engine.Log);
            SceneManager.LoadScene("NewMain");
            // The references taken before the scene load must still be live after it.
            Assert.True(juLiang != null && ali != null);

            juLiang.SendStartPlay("putong", "1");
            juLiang.SendEndPlay("putong", "1", "win", 180, 1, 5, 5, 120, 0, "500");
            juLiang.SendLevelUp("100", 3, 4, "shengji");
            ali.SendFightInfo("putong", "win", "1", "5", "5", "1700000000", "1700000100", "3", "2", "2", "2", "1500", "45");
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            data.level = 4;
            data.coinNum = "2300";
            data.starNum = 45;
            // SendInitInfo reads level, coins and stars from GlobaldataManager, so the values set
            // just above must show up in its logged call.
            Engine.CreateSceneObject<AdCall>().SendInitInfo(""); // the Java side asks for it by UnitySendMessage

            // Filtering on ".Instance.Send" keeps only the bridge calls, in call order. The
            // expected lines show arguments the test never passed: an empty trailing one on
            // SendStartPlay and "0, " plus an empty one on SendEndPlay.
            Assert.Equal(new[]
            {
                JuLiang + "SendStartPlay(putong, 1, )",
                JuLiang + "SendEndPlay(putong, 1, win, 180, 1, 5, 5, 120, 0, 500, 0, )",
                JuLiang + "SendLevelUp(100, 3, 4, shengji)",
                ALi + "SendFightInfo(putong, win, 1, 5, 5, 1700000000, 1700000100, 3, 2, 2, 2, 1500, 45)",
                JuLiang + "SendInitInfo(4, 2300, 45, level_4)",
            }, Engine.Log.Where(l => l.Contains(".Instance.Send")).ToArray());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J38_Sound_and_vibration_follow_the_settings()
        {
            Host.NewDevice();
            // The click clip lasts 0.2 s, so the 0.3 s run below outlasts the one-shot.
            AudioClip bgm = new AudioClip { name = "bgm1", length = 60f }, click = new AudioClip { name = "click", length = 0.2f };
            SoundManager sound = SoundScene(bgm, click);
            Engine.CreateSceneObject<AdvertManager>(); // the revive button's ad objects
            Engine.CreateSceneObject<AdvertUI>();
            SettingsPopup settings = Engine.CreateSceneObject<SettingsPopup>(setup: p =>
            {
                // Each toggle button gets a child Text before the popup starts.
                foreach (Button b in new[] { p.shakeBtn, p.musicBtn, p.volumeBtn }) Engine.CreateSceneObject<Text>(parent: b.transform);
            });
            ReBirthUI revive = Engine.CreateSceneObject<ReBirthUI>();
            Engine.Step();
            // With no network, pressing revive plays its click without going on to an ad.
            Application.internetReachability = NetworkReachability.NotReachable; // the revive button only clicks
            // Counts live AudioSources that have played the click clip; a finished one-shot no
            // longer counts.
            Func<int> clicks = () => UnityEngine.Object.FindObjectsOfType<AudioSource>().Count(a => a.Played.Contains(click));

            // Music: the lobby starts bgm1; the settings switch stops it; asked for while off, it stays off.
            sound.PlayBGSound(SoundManager.BGSound.bgm1);
            Assert.Same(bgm, sound.bgAS.clip);
            Assert.True(sound.bgAS.isPlaying && sound.bgAS.loop);
            settings.musicBtn.onClick.Invoke();
            Assert.False(sound.bgAS.isPlaying);
            // Asking for music while the switch is off must not restart it.
            sound.PlayBGSound(SoundManager.BGSound.bgm1);
            Assert.False(sound.bgAS.isPlaying);
            settings.musicBtn.onClick.Invoke();
            Assert.True(sound.bgAS.isPlaying);
            Engine.Run(0.5f);

            // Effects: the revive button's click (once AudioManager's) plays as a one-shot gone after
            // the clip, and not once sound is switched off.
            revive.RebuidBtnClick();
            Assert.Equal(1, clicks());
            Engine.Run(0.3f);
            // After 0.3 s, longer than the 0.2 s clip, the one-shot source is gone.
            Assert.Equal(0, clicks());
            settings.volumeBtn.onClick.Invoke();
            revive.RebuidBtnClick();
            Assert.Equal(0, clicks());

            // Vibration: switching it on buzzes once, switching it off does not; the controller buzzes only when on.
            int buzz = Handheld.VibrateCount;
            // Vibration starts on, so this first press switches it off and must not buzz; the
            // second press switches it back on and buzzes once.
            settings.shakeBtn.onClick.Invoke();
            Assert.Equal(buzz, Handheld.VibrateCount);
            settings.shakeBtn.onClick.Invoke();
            Assert.Equal(buzz + 1, Handheld.VibrateCount);
            // A new controller does not buzz until its vibrate flag is set.
            VibrationController vibration = Engine.CreateSceneObject<VibrationController>();
            vibration.Impact();
            Assert.Equal(buzz + 1, Handheld.VibrateCount);
            vibration.vibrate = true;
            vibration.Impact();
            Assert.Equal(buzz + 2, Handheld.VibrateCount);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J39_Timers_count_and_numbers_and_times_are_formatted_as_the_UI_shows_them()
        {
            // The device directory is kept so the program can be restarted on the same save below.
            string dir = Host.NewDevice();
            Host.Boot();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            data.level = 3;
            EverydayRefreshData refresh = Singleton<EverydayRefreshData>.Instance;
            // Two seconds short of a day ago, so the first free chest reaches zero within the 4.5
            // s run before the check at 158.
            refresh.FreeNormalBoxTime = DateTime.Now.AddSeconds(2 - 24 * 3600);
            // 48 hours minus the 1 hour elapsed minus about a second gives 46:59:59 or 46:59:58;
            // the character class allows for timing.
            refresh.FreeHigherBoxTime = DateTime.Now.AddHours(-1);
            // 72 hours minus 2 hours gives the 69:59:5x countdown.
            refresh.FreeSuperBoxTime = DateTime.Now.AddHours(-2);

            // The shop's free chests count down each second on the Scheduler and stop at zero.
            ShopPage shop = MenuScene.Load().Shop;
            Engine.Run(0.5f);
            Assert.Matches("^距离下次免费：46:59:5[89]$", shop.free_boxText_1.text);
            Assert.Matches("^距离下次免费：69:59:5[89]$", shop.free_boxText_2.text);
            Engine.Run(1f);
            Assert.Matches("^距离下次免费：46:59:5[78]$", shop.free_boxText_1.text);
            Engine.Run(3f);
            Assert.Equal("距离下次免费：00:00:00", shop.free_boxText_0.text);
            Assert.True(shop.free_boxBtn_0.gameObject.activeSelf);
            // At zero the free button shows and the paid button is disabled; re-enabling it and
            // running 1.5 s proves the countdown no longer writes to it.
            Assert.False(shop.boxBtn_0.enabled);
            shop.boxBtn_0.enabled = true;
            Engine.Run(1.5f);
            Assert.True(shop.boxBtn_0.enabled); // its countdown was unscheduled

            Scheduler scheduler = Util.MonoSingleton<Scheduler>.Instance;
            int once = 0, ticks = 0;
            scheduler.RunOnce(() => once++, 0.5f);
            scheduler.Run(() => ticks++, 1f, 0.5f);
            Engine.Run(0.25f);
            // By 0.25 s nothing has fired; by 0.75 s only the one-shot has; by 1.75 s the
            // repeating call has ticked twice.
            Assert.Equal((0, 0), (once, ticks));
            Engine.Run(0.5f);
            Assert.Equal((1, 0), (once, ticks));
            Engine.Run(1f);
            Assert.Equal((1, 2), (once, ticks));
            scheduler.UnscheduleAll();
            Engine.Run(1f);
            // After UnscheduleAll neither counter moves.
            Assert.Equal((1, 2), (once, ticks));
            Assert.Empty(Engine.Errors);

            // Cooldowns count seconds from their first use, across a restart.
            Assert.InRange(Singleton<CDManager>.Instance.GetCDStartTime("superBox"), 0, 1);
            Singleton<CDManager>.Instance.SetCDStartTime("superBox", DateTime.Now.AddSeconds(-90).ToString());
            Host.Start(dir);
            // After a restart on the saved directory, the start time written 90 s back still
            // holds, and a second read does not reset it.
            Assert.InRange(Singleton<CDManager>.Instance.GetCDStartTime("superBox"), 90, 92);
            Assert.InRange(Singleton<CDManager>.Instance.GetCDStartTime("superBox"), 90, 92);

            // 3700 s is 61 minutes 40 seconds, so the whole minutes are 61 and the whole hours are
            // 1.
            int start = MyTimer.GetCurTickCount_Second() - 3700;
            Assert.InRange(MyTimer.GetCurSpendTime_Second(start), 3700, 3701);
            Assert.Equal(61, MyTimer.GetCurSpendTime_Minute(start));
            Assert.Equal(1, MyTimer.GetCurSpendTime_Hour(start));

            Assert.Equal("1.000K", Singleton<GlobaldataManager>.Instance.GetCoinNum());
            Assert.Equal("999", ExchangeNumber.GetCoinNum("999"));
            // 123456 shows as 123.5K, rounded to one decimal.
            Assert.Equal("123.5K", ExchangeNumber.GetCoinNum("123456"));
            // 1599 gives 1.5K, so this variant cuts the second digit off rather than rounding it.
            Assert.Equal("1.5K", ExchangeNumber.GetCoinNum_RestOneSmallNum("1599"));
            Assert.Equal("12.3M", ExchangeNumber.GetCoinNum_RestOneSmallNum("12345678"));
            Assert.Equal("05:00", ExchangeNumber.ChangeTimeFormatInMinute(300));
            // 1999 shows as 1.9K, also cut off; below 1000, as at 199, the number shows unchanged.
            Assert.Equal("1.9K", Utility.GetNumString(1999));
            Assert.Equal("850", Utility.GetNumString(850));
        }
    }
}
