using System;
using System.Linq;
using System.Text.Json;
using AI.FSM;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AiTests
    {
        /// <summary>The shipped AIConfig table of a level: tuning name to value.</summary>
        static JsonElement[] Table(int level)
        {
            return JsonDocument.Parse(Resources.Load<TextAsset>("Config/AIConfig" + level).text).RootElement.EnumerateArray().ToArray();
        }

        /// <summary>True when every tuning field of the AI car holds its value in the level's table.</summary>
        internal static bool Tuned(BaseFSM fsm, int level)
        {
            return Table(level).All(r => (float)typeof(BaseFSM).GetField(r.GetProperty("ConfigName").GetString()).GetValue(fsm) == r.GetProperty("ConfigValue").GetSingle());
        }

        /// <summary>Steps frames until the condition holds; returns the path length the car drove meanwhile.</summary>
        static float Drive(Transform car, Func<bool> until, float maxSeconds)
        {
            float d = 0;
            Vector3 p = car.position;
            Assert.True(Engine.RunUntil(() => { d += (car.position - p).magnitude; p = car.position; return until(); }, maxSeconds));
            return d;
        }

        [Fact]
        public void J31_ai_car_patrols_hides_from_borders_attacks_the_player_and_eats_resources()
        {
            Host.NewDevice();
            Host.Boot();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            string[] names = JsonDocument.Parse(Resources.Load<TextAsset>("Config/AINameConfig").text).RootElement.EnumerateArray()
                .Select(n => n.GetProperty("name").GetString()).ToArray();
            data.playerName = names[0];
            BattleScene s = BattleScene.Load();
            s.Input.CancelInvoke("SetCanMove"); // the player's car holds still
            Assert.True(Engine.RunUntil(() => s.Enemies.AllNames != null, 2f));
            // One AI car, spawned as EnemyManager spawns them, on a field emptied of items and buffs.
            s.Loader.CancelInvoke("WakeUpEnemy");
            Engine.Run(1f);
            s.Items.StopAllCoroutines(); // no item placed or put back from here on
            SceneResource[] res = UnityEngine.Object.FindObjectsOfType<SceneResource>();
            foreach (SceneResource r in res) r.gameObject.SetActive(false);
            s.Player.transform.position = new Vector3(10, 0, 10);
            s.Enemies.CreateEnemy();
            CharacterStatus e = s.Enemies.AllEnemy.Single();
            BaseFSM fsm = e.Fsm;
            Transform car = e.transform;
            car.position = new Vector3(80, 0, 50);
            car.rotation = Quaternion.LookRotation(Vector3.right);

            // Names: distinct, from the name table, never the player's.
            Assert.Equal(s.Enemies.MaxEnemy + 1, s.Enemies.AllNames.Distinct().Count());
            Assert.DoesNotContain(names[0], s.Enemies.AllNames);
            Assert.Contains(e.PlayerName, s.Enemies.AllNames);
            Assert.Equal(names.Skip(1).OrderBy(n => n), Singleton<GetAINameCfg>.Instance.GetNames(names.Length - 1).OrderBy(n => n));

            // Tuned by the level mix (0 stars: level 1 or 2); patrols, turning to new headings.
            Assert.True(Tuned(fsm, 1) || Tuned(fsm, 2));
            Engine.Step();
            Assert.Equal(FSMStateID.Patrolling, fsm.currentSateId);
            Assert.Equal(s.Player.transform, fsm.TargetPlayer);
            Vector3 ahead = car.forward;
            Drive(car, () => fsm.currentSateId != FSMStateID.Patrolling || Vector3.Angle(ahead, car.forward) > 1, 6f);
            Assert.Equal(FSMStateID.Patrolling, fsm.currentSateId);

            // A border ahead within RoundInner: Hide turns it away; after HideDistance, FarEnough.
            car.position = new Vector3(80, 0, 100 - fsm.RoundInner + 2);
            car.rotation = Quaternion.LookRotation(Vector3.forward);
            Drive(car, () => fsm.currentSateId != FSMStateID.Patrolling, 0.2f);
            Assert.Equal(FSMStateID.Hide, fsm.currentSateId);
            Assert.Equal(12, fsm.FocusTarget.gameObject.layer);
            float d = Drive(car, () => fsm.currentSateId != FSMStateID.Hide, 3f);
            Assert.Equal(FSMStateID.Patrolling, fsm.currentSateId);
            Assert.InRange(d, fsm.HideDistance - 0.5f, fsm.HideDistance + 1);
            Assert.True(car.forward.z < 0);

            // The player within RoundMiddle: Attacking; after AttackDistance, MoveEnough.
            car.position = new Vector3(80, 0, 50);
            s.Player.transform.position = car.position + new Vector3(0, 0, fsm.RoundMiddle - 1);
            Drive(car, () => fsm.currentSateId != FSMStateID.Patrolling, 0.2f);
            Assert.Equal(FSMStateID.Attacking, fsm.currentSateId);
            s.Player.transform.position = new Vector3(10, 0, 10);
            d = Drive(car, () => fsm.currentSateId != FSMStateID.Attacking, 4f);
            Assert.Equal(FSMStateID.Patrolling, fsm.currentSateId);
            Assert.InRange(d, fsm.AttackDistance - 0.5f, fsm.AttackDistance + 1);

            // A resource (layer 13) beside it, inside the ring: EatResource drives to it and eats it; none left near, LessResource.
            Item item = res.Select(r => r.GetComponent<Item>()).First(i => i != null && i.CompareTag("Item"));
            car.position = new Vector3(80, 0, 50);
            item.transform.position = car.position + car.right * 5;
            item.gameObject.SetActive(true);
            int length = e.MaxLength;
            Drive(car, () => fsm.currentSateId != FSMStateID.Patrolling, 0.2f);
            Assert.Equal(FSMStateID.EatResource, fsm.currentSateId);
            Assert.Equal(item.transform, fsm.FocusTarget);
            Drive(car, () => fsm.currentSateId != FSMStateID.EatResource, 3f);
            Assert.Equal(FSMStateID.Patrolling, fsm.currentSateId);
            Assert.Equal(length + item.GivenLength, e.MaxLength);
            Assert.False(e.IsDie);

            // SetAiLevel takes each level's tuning from its table.
            for (int level = 1; level <= 3; level++)
            {
                fsm.SetAiLevel(level);
                Assert.True(Tuned(fsm, level), "level " + level);
            }
            Assert.Empty(Engine.Errors);
        }
    }
}
