using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        static BattleScene Match()
        {
            Host.NewDevice();
            Host.Boot();
            return BattleScene.Load();
        }

        /// <summary>Holds the stick toward the field's centre for the given time, as a player keeps off the borders.</summary>
        static void DriveToCentre(BattleScene s, float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                Vector3 to = new Vector3(80, 0, 50) - s.Player.transform.position;
                to = to.normalized;
                s.Input.Move(new Vector2(to.x, to.z));
                Engine.Step();
            }
        }

        [Fact]
        public void J26_start_a_match_spawns_scene_items_builds_the_cars_and_shows_the_HUD()
        {
            BattleScene s = Match();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            Engine.Step();

            // The player's car: the equipped parts, with the stats of their property-table rows.
            CharacterStatus p = s.Player;
            Assert.Equal(new[] { data.PlayerBodyConfig.PartID, data.PlayerWeaponConfig.PartID, data.PlayerWheelConfig.PartID },
                new[] { p.chBuilder.BodyPartID, p.chBuilder.WeaponPartID, p.chBuilder.WheelPartID });
            CarBodyProperty body = Singleton<GetCarBodyConfig>.Instance.GetConfig(data.PlayerBodyConfig.Rarity, data.PlayerBodyConfig.StarNum);
            WeaponProperty weapon = Singleton<GetWeaponConfig>.Instance.GetConfig(data.PlayerWeaponConfig.Rarity, data.PlayerWeaponConfig.StarNum);
            Assert.Equal(body.Hp + body.HpUp * data.PlayerBodyConfig.StarNum, p.MaxHp);
            Assert.Equal(p.MaxHp, p.Hp);
            Assert.Equal(weapon.Attack + weapon.AttackUp * data.PlayerWeaponConfig.StarNum, p.Attack);
            Assert.Equal(data.playerName, p.PlayerName);
            Assert.Equal(p.MaxHp.ToString(), p.UIFollow.GetComponentInChildren<HpSlider>().HpText.text);

            // AI cars wake after 3 s: MaxEnemy of the level, named from the name table, tuned by the level mix.
            Assert.True(Engine.RunUntil(() => s.Enemies.AllEnemy.Count == 9, 4f));
            Assert.Equal(9, s.Enemies.ToTalLeft);
            string[] names = Singleton<GetAINameCfg>.Instance._aiNameCfg.Select(n => n.name).ToArray();
            Assert.Equal(9, s.Enemies.AllEnemy.Select(e => e.PlayerName).Distinct().Count());
            Assert.All(s.Enemies.AllEnemy, e => Assert.Contains(e.PlayerName, names));
            // 0 stars: 8 of 10 slots easy (level 1) and 2 medium (level 2), none hard.
            Assert.All(s.Enemies.AllEnemy, e => Assert.Contains(e.Fsm.RoundMiddle, new[] { 15f, 18f }));
            Assert.All(s.Enemies.AllEnemy, e => Assert.True(e.gameObject.activeSelf && e.Fsm.enabled));

            // Scene items: the SceneConfig.txt row of the level, 8 to 11 of each (MinNum..MaxNum x 0.4, a few just eaten), inside the item margin.
            Assert.Equal(new[] { "Brick", "Cone", "WoodBox", "Barrel" }, s.Items.objects.Select(o => o.name));
            Item[] items = UnityEngine.Object.FindObjectsOfType<Item>().Where(i => i.CompareTag("Item")).ToArray();
            Assert.Equal(4, items.Select(i => i.name).Distinct().Count());
            Assert.InRange(items.Length, 4 * 8 - 6, 4 * 11);
            Assert.All(items, i => Assert.InRange(i.transform.position.x, 40, GameTerrainConfig.Width - 40));

            // HUD: cars left, time left, the rank board by power score with the player's row.
            Engine.Step();
            Assert.Equal("10/10", s.Info.restNum.text);
            float left = s.Global.MaxTime - Time.timeSinceLevelLoad;
            Assert.Equal(((int)left / 60).ToString("00") + ":" + ((int)left % 60).ToString("00"), s.Info.TimeLabel.text);
            CharacterStatus best = s.Global.AllCarSt.OrderByDescending(c => c.Sword).First();
            Assert.Equal(best.PlayerName, s.Info.riList[0].rankName.text);
            Assert.Contains(s.Info.riList, r => r.rankName.text == p.PlayerName && r.rank.text == p.Rank.ToString());

            // The first stick move starts the match and closes the guide tip.
            s.Input.MoveBegin();
            Assert.True(s.Global.IsStart);
            Assert.False(s.Info.tips.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J27_drive_turns_and_moves_the_car_the_camera_follows_and_the_trail_is_laid_and_trimmed()
        {
            BattleScene s = Match();
            Engine.Run(0.6f); // the controller enables itself after 0.5 s
            CharacterStatus p = s.Player;
            s.Input.MoveBegin();

            // No stick: straight ahead at the motor's speed.
            Vector3 from = p.transform.position, ahead = p.transform.forward;
            Engine.Steps(6);
            Vector3 moved = p.transform.position - from;
            Assert.Equal(p.ChMotor.moveSpeed * 6 * Engine.FrameTime, moved.magnitude, 2);
            Assert.True(Vector3.Angle(ahead, moved) < 1);

            // The stick inside its dead zone does not steer; held to one side it turns the car there.
            s.Input.Move(new Vector2(0.1f, -0.1f));
            Assert.Equal(ahead, p.transform.forward);
            Vector3 side = Vector3.Cross(Vector3.up, ahead);
            for (int i = 0; i < 20; i++) { s.Input.Move(new Vector2(side.x, side.z)); Engine.Step(); }
            Assert.True(Vector3.Angle(side, p.transform.forward) < 10, "heading " + p.transform.forward);
            from = p.transform.position;
            Engine.Steps(3);
            Assert.True(Vector3.Angle(side, p.transform.position - from) < 10);

            // The camera keeps its offset to the car (scaled with the car's size).
            Vector3 offset = new Vector3(0, 30, -20) * p.transform.localScale.x;
            Assert.True((s.Camera.transform.position - p.transform.position - offset).magnitude < 4f);

            // The trail (the car has driven about 17 m): pieces behind the car, owned by it, none older than the road length.
            PathPoint[] trail = p.GetComponent<CharacterDrawPath>().GetDurPathPoints(1000);
            Assert.InRange(trail.Length, 3, 30);
            Assert.All(trail, t => Assert.True(t.gameObject.activeSelf && t.Owner == p.transform && t.CompareTag("Player")));
            Assert.All(trail, t => Assert.True(t.nowDistance <= p.RoadLength * p.LengthScale));
            Assert.All(trail, t => Assert.True((t.transform.position - p.transform.position).magnitude < p.RoadLength * p.LengthScale + 3));

            // A longer car is followed from further back as the start placed the camera: 1 + (scale - 1) / 2.5 times the offset.
            Item item = UnityEngine.Object.FindObjectsOfType<Item>().First(i => i.CompareTag("Item"));
            item.GivenLength = 150;
            item.transform.position = p.transform.position;
            DriveToCentre(s, 1.5f);
            Assert.True(p.transform.localScale.x > 1.2f);
            // The camera eases there; the eaten item comes back elsewhere and may be eaten again on the way.
            Assert.True(Engine.RunUntil(() => Math.Abs(30 * (1 + (p.transform.localScale.x - 1) / 2.5f) - (s.Camera.transform.position.y - p.transform.position.y)) < 0.05f, 2f));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J28_collisions_eat_items_and_parts_hit_cars_with_crits_kill_and_rank()
        {
            BattleScene s = Match();
            CharacterStatus p = s.Player;
            Assert.True(Engine.RunUntil(() => s.Enemies.AllEnemy.Count == 9, 4f));
            s.Input.MoveBegin();
            DriveToCentre(s, 0.3f);

            // A scene item under the car: eaten, length grows by the item's length, the item goes away.
            Item item = UnityEngine.Object.FindObjectsOfType<Item>().First(i => i.CompareTag("Item"));
            int length = p.MaxLength;
            float road = p.RoadLength;
            item.transform.position = p.transform.position;
            Engine.Step();
            Assert.False(item.gameObject.activeSelf);
            Assert.Equal(length + item.GivenLength, p.MaxLength);
            Assert.Equal(road + item.GivenLength, p.RoadLength);

            // A dropped pair of parts under the car: one gives attack, the other HP; each adds 2 to the length.
            GameObject[] parts = s.Items.CreateParts(p.transform.position, 0, 2);
            int attack = p.Attack;
            length = p.MaxLength;
            foreach (GameObject part in parts) part.transform.position = p.transform.position;
            Engine.Step();
            Assert.All(parts, part => Assert.False(part.activeSelf));
            Assert.Equal(attack + Math.Max(1, (int)(p.DefaultAttack * 0.02f)), p.Attack);
            Assert.Equal(length + 4, p.MaxLength);

            // Body hit under the double-crit buff: the AI car loses twice the player's attack, less half its defence.
            p.ChBuff.EnterDoubleCrit(10);
            CharacterStatus e = s.Enemies.AllEnemy.First(c => !c.IsDie && !c.ChBuff.IsInBodyGod && !c.IsInSkillGod && c.chBuilder.WheelPartID != 30004 && c.chBuilder.BodyPartID < 10006);
            int hp = e.Hp, playerHp = p.Hp;
            int damage = Math.Max((int)(2 * p.Attack - e.Defence / 2), (int)(e.MaxHp * 0.08f));
            e.transform.position = p.transform.position + p.transform.forward;
            Engine.Step();
            Assert.Equal(hp - damage, e.Hp);
            Assert.True(p.Hp < playerHp);
            Assert.Contains(s.UI.TipsRoot.Cast<Transform>(), t => t.name == "CritHurtTips" && t.gameObject.activeSelf && t.GetComponent<Text>().text == "-" + damage);

            int left = s.Enemies.ToTalLeft;
            var others = s.Enemies.AllEnemy.Where(c => c != e && !c.IsDie).ToList(); // AI cars may also crash meanwhile

            // Kept in contact past the player's 1 s shield: the player is hit again and sees one tip, the HP lost.
            var shown = s.UI.TipsRoot.Cast<Transform>().ToHashSet();
            playerHp = p.Hp;
            Assert.True(Engine.RunUntil(() =>
            {
                if (p.Hp < playerHp) return true;
                playerHp = p.Hp; // HP regained meanwhile
                e.transform.position = p.transform.position + p.transform.forward;
                return false;
            }, 2f));
            var tips = s.UI.TipsRoot.Cast<Transform>().Where(t => !shown.Contains(t) && t.name.EndsWith("HurtTips") && (t.localPosition - p.GetTipsShowPoint()).magnitude < 1f);
            Assert.Equal(new[] { "-" + (playerHp - p.Hp) }, tips.Select(t => t.GetComponent<Text>().text));

            // Hit until 0 HP: the car dies, the kill is counted, announced and ranked.
            Assert.True(Engine.RunUntil(() =>
            {
                if (!e.IsDie) e.transform.position = p.transform.position + p.transform.forward;
                return e.IsDie;
            }, 6f));
            Assert.Equal(0, e.Hp);
            Animator anim = e.GetComponentInChildren<Animator>(true);
            Assert.True(anim.GetBool("die1") || anim.GetBool("die2"));
            Assert.Equal(1, p.KillNum);
            Assert.Equal(left - 1 - others.Count(c => c.IsDie || !s.Enemies.AllEnemy.Contains(c)), s.Enemies.ToTalLeft);
            Assert.Equal(s.Enemies.ToTalLeft + 1 + "/10", s.Info.restNum.text);
            Assert.Equal("<color=#FFE616>" + p.PlayerName + "</color> 击杀了 <color=#F1351B>" + e.PlayerName + "</color>", s.Info.killTips.text);
            Assert.Equal(s.Info.FirstKill, s.Info.KillImageTips.sprite);
            Assert.Equal("10%", s.UI.KillText.text);
            Engine.Step();
            Assert.Equal(s.Global.AllCarSt.IndexOf(p) + 1, p.Rank);
            Assert.Contains(s.Info.riList, r => r.gameObject.activeSelf && r.rankName.text == p.PlayerName && r.rank.text == p.Rank.ToString());

            // The wreck's death clip ends (DieEnd): it leaves the field for the pool 3.5 s later.
            DriveToCentre(s, 4.6f);
            Assert.DoesNotContain(e, s.Enemies.AllEnemy);
            Assert.False(e.gameObject.activeSelf);

            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J28_a_hit_holds_healing_off_and_kill_streaks_are_announced_and_run_out()
        {
            BattleScene s = Match();
            CharacterStatus p = s.Player;
            Assert.True(Engine.RunUntil(() => s.Enemies.AllEnemy.Count == 9, 4f));
            // The car circles where it is; the AI cars stop and park out of the way, all trails but one car's cleared off the field.
            Vector3 home = p.transform.position;
            var shown = new System.Collections.Generic.List<Sprite>(); // the kill tips' images, as they change
            Action<CharacterStatus> frame = target =>
            {
                if (target != null && !target.IsDie) target.transform.position = p.transform.position + p.transform.forward;
                Vector3 to = (home - p.transform.position).normalized;
                s.Input.Move(new Vector2(to.x, to.z));
                Engine.Step();
                if (s.Info.killTipsObj.activeSelf && shown.LastOrDefault() != s.Info.KillImageTips.sprite) shown.Add(s.Info.KillImageTips.sprite);
            };
            s.Input.MoveBegin();
            for (int i = 0; i < 9; i++)
            {
                s.Enemies.AllEnemy[i].StopFSM();
                s.Enemies.AllEnemy[i].transform.position = new Vector3(20 + 15 * i, 0, 90);
            }
            Transform piece = UnityEngine.Object.FindObjectsOfType<PathPoint>().First(t => t.CompareTag("Enemy") && t.gameObject.activeSelf).transform;
            CharacterStatus owner = piece.GetComponent<PathPoint>().Owner.GetComponent<CharacterStatus>();
            s.Enemies.AllEnemy.Where(c => c != owner).ToList().ForEach(c => c.GetComponent<CharacterDrawPath>().ClearPoints());

            // Run onto an AI car's trail: hurt, the car heals HpResumNum 5 s later, then every 8 s unless hurt again.
            for (int hit = 0; hit < 2; hit++)
            {
                int hp = p.Hp;
                piece.position = p.transform.position + p.transform.forward;
                frame(null);
                piece.position = owner.transform.position;
                Assert.True(p.Hp < hp);
                float at = Time.time;
                hp = p.Hp;
                while (p.Hp == hp && Time.time < at + 9) frame(null);
                Assert.Equal(hp + (int)p.HpResumNum, p.Hp);
                Assert.Equal(5f, Time.time - at, 0.1);
                while (Time.time < at + 12) frame(null); // the next hit comes 7 s after this heal
            }
            owner.GetComponent<CharacterDrawPath>().ClearPoints();

            // Eight cars rammed to wrecks beside the last (double crit; the god skill keeps the player unhurt): six within 15 s, the streak
            // runs out, two more. Tips: first blood, streaks of 2 to 5 and more, totals of 3 to 6 and more, a new streak of 2.
            p.ChBuff.EnterDoubleCrit(60);
            p.IsInSkillGod = true;
            var cars = s.Enemies.AllEnemy.OrderBy(c => c.chBuilder.BodyPartID >= 10006 || c.chBuilder.WheelPartID == 30004).ThenBy(c => c.MaxHp).ToList();
            float first = 0;
            for (int i = 0; i < 8; i++)
            {
                while (i == 6 && Time.time < first + 15.5f) frame(null);
                CharacterStatus e = cars[i];
                for (float end = Time.time + 4; !e.IsDie && Time.time < end; ) frame(e);
                Assert.Equal(i + 1, p.KillNum);
                if (i == 0) first = Time.time;
                frame(null);
            }
            Assert.Equal(2, p.KillingNum);
            while (s.Info.killTipsObj.activeSelf && Time.time < first + 40) frame(null);
            Sprite[] streak = s.Info.ContinueKill, total = s.Info.TotalKilll;
            Assert.Equal(new[] { s.Info.FirstKill, streak[0], streak[1], total[0], streak[2], total[1], streak[3], total[2], streak[3], total[3],
                total[4], streak[0], total[4] }, shown);
            Assert.Empty(Engine.Errors);
        }
    }
}
