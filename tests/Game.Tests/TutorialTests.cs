using System;
using System.IO;
using System.Linq;
using AI.FSM;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>Holds the stick toward a (moving) target until the condition holds; false if not within maxSeconds.</summary>
        static bool Steer(FirstGameScene t, Func<Vector3> target, Func<bool> until, float maxSeconds)
        {
            return Engine.RunUntil(() =>
            {
                Vector3 to = (target() - t.Field.Player.transform.position).normalized;
                t.Input.Move(new Vector2(to.x, to.z));
                return until();
            }, maxSeconds);
        }

        /// <summary>
        /// Where a player drives to fight the nearest AI car: low on HP, to the nearest HP buff; else to
        /// the buff the AI car is going for (to take it first or meet it there); else at its side a
        /// little ahead, never in its trail.
        /// </summary>
        static Vector3 Fight(FirstGameScene t)
        {
            CharacterStatus me = t.Field.Player;
            Vector3 p = me.transform.position;
            CharacterStatus e = t.Field.Enemies.AllEnemy.Where(c => !c.IsDie).OrderBy(c => (c.transform.position - p).sqrMagnitude).FirstOrDefault();
            if (e == null) return p + me.transform.forward;
            Buff heal = UnityEngine.Object.FindObjectsOfType<Buff>().Where(b => b.buffType == BuffType.HP).OrderBy(b => (b.transform.position - p).sqrMagnitude).FirstOrDefault();
            if (me.Hp < me.MaxHp * 0.4f && heal != null) return heal.transform.position;
            Vector3 q = e.transform.position;
            float d = (q - p).magnitude;
            Transform food = e.Fsm.FocusTarget;
            if (e.Fsm.currentSateId == FSMStateID.EatResource && food != null && food.gameObject.activeInHierarchy && food.GetComponent<Buff>() != null && d > 4)
                return food.position;
            Vector3 side = Vector3.Cross(Vector3.up, e.transform.forward);
            return q + e.transform.forward * Mathf.Min(6, d * 0.5f) + side * Math.Sign(Vector3.Dot(side, p - q)) * Mathf.Min(2, d * 0.3f);
        }

        static int[] ShownTips(FirstGameScene t)
        {
            return Enumerable.Range(0, t.UI.GuidTextTips.Length).Where(i => t.UI.GuidTextTips[i].gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void J35_tutorial_steps_through_moving_eating_and_fighting_then_returns_to_the_main_menu()
        {
            string device = Host.NewDevice();
            Host.Boot();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            Assert.Equal("GameFirst", Engine.CurrentScene);
            Assert.True(data.isNewPlayer);
            FirstGameScene t = FirstGameScene.Load();
            FirstGameGuid g = t.Guide;
            CharacterStatus p = t.Field.Player;
            ((RectTransform)t.Field.Global.CanvasTrans).sizeDelta = new Vector2(720, 1440); // a canvas unlike the screen
            Engine.Step();

            // The screen marker goes where the point shows on the canvas, each axis by its own scale.
            g.ShowToPoint(g.Point.position);
            Vector3 screen = Camera.main.WorldToScreenPoint(g.Point.position);
            Assert.Equal(new Vector3(screen.x * (720f / 1080), screen.y * (1440f / 1920), screen.z), t.UI.GetTargetGuidPoint().localPosition);

            // Tip 0 and the guide road from the car to the marker, a quarter of the gap long.
            Assert.True(t.Field.Global.IsFirstGame);
            Assert.Equal(new[] { 0 }, ShownTips(t));
            Vector3 gap = g.Point.position - p.transform.position;
            Assert.Equal(gap.magnitude / 4, t.Road.GetComponentInChildren<SpriteRenderer>().size.x, 3);
            Assert.False(t.UI.continueButton.gameObject.activeSelf);

            // Moving: the stick drives the car onto the marker (GuideToPointObj); the items of SceneConfig.txt row 0 appear.
            Engine.Run(0.6f); // the stick is live after 0.5 s
            t.Input.MoveBegin();
            Assert.True(t.Field.Global.IsStart);
            Assert.True(Steer(t, () => g.Point.position, () => g.Step == 1, 10));
            Assert.True(g.isArraid);
            Assert.False(t.Point.gameObject.activeSelf);
            Assert.Equal(new[] { 1 }, ShownTips(t));
            string[] row0 = File.ReadAllLines(Path.Combine(Application.dataPath, "assets", "SceneConfig.txt"))[0].Split(',');
            Assert.Equal(row0, t.Field.Items.objects.Select(o => o.name));

            // Eating: the road points at the nearest item; 4 more length ends the step and lays buffs around the car.
            int length = p.MaxLength;
            Assert.True(Steer(t, () => g.Point.position, () => g.Step == 2, 20));
            Assert.True(p.MaxLength - length >= 4);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Item>(), i => i.CompareTag("Item") && row0.Contains(i.name));
            Assert.Equal(new[] { 2 }, ShownTips(t));

            // A buff eaten: one AI car of the easiest level comes near the player.
            Assert.True(Steer(t, () => g.Point.position, () => g.Step == 3, 20));
            CharacterStatus first = t.Field.Enemies.AllEnemy.Single();
            Assert.InRange((first.transform.position - p.transform.position).magnitude, 13, 21);
            Assert.True(AiTests.Tuned(first.Fsm, 1));
            Assert.Equal(1, t.Field.Enemies.ToTalLeft);
            Assert.Equal(new[] { 3 }, ShownTips(t));

            // Fighting it to the end opens the dialog; the car holds still while it is open.
            Assert.True(Steer(t, () => Fight(t), () => g.Step == 4, 90));
            Assert.Empty(ShownTips(t));
            Assert.True(t.Tips.gameObject.activeSelf);
            Assert.False(t.Input.CanMove);
            Vector3 at = p.transform.position;
            Steer(t, () => at + Vector3.right, () => false, 0.2f);
            Assert.Equal(at, p.transform.position);

            // The dialog types its text, then "点击继续"; its close button goes on: two AI cars, the ring closes in.
            Assert.True(Engine.RunUntil(() => t.Tips.ContinueImg.activeSelf, 4));
            Assert.Equal("毒圈每30S缩小一次，远离毒区以避免受伤", t.Tips.GuidText.text);
            Assert.Equal("点击继续", t.Tips.ContinueText.text);
            t.TipsButton.onClick.Invoke();
            Assert.False(t.Tips.gameObject.activeSelf);
            Assert.Equal(5, g.Step);
            Assert.Equal(new[] { 5 }, ShownTips(t));
            Assert.True(t.Input.CanMove);
            Assert.Equal(2, t.Field.Enemies.ToTalLeft);
            Assert.Equal(2, t.Field.Enemies.AllEnemy.Count(e => !e.IsDie));
            Engine.Step();
            Assert.True(t.Field.Ring.DuQuan.localScale.x < GameTerrainConfig.Width);

            // Both fought to the end: the new-player flag is cleared and the result page shows; its button goes to "NewMain".
            Assert.True(Steer(t, () => Fight(t), () => g.Step == 6, 120));
            Assert.False(data.isNewPlayer);
            Assert.True(Engine.RunUntil(() => t.Field.Settlement.gameObject.activeSelf, 2));
            SettlementManager r = t.Field.Settlement;
            (r.win.activeSelf ? r.win : r.lose).transform.Find("Button01").GetComponent<Button>().onClick.Invoke();
            Assert.Equal("NewMain", Engine.CurrentScene);
            Assert.Empty(Engine.Errors);

            // The flag is saved: the next start of the program boots into the main menu.
            Host.Start(device);
            Host.Boot();
            Assert.Equal("NewMain", Engine.CurrentScene);
        }
    }
}
