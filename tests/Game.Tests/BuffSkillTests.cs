using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BuffSkillTests
    {
        /// <summary>
        /// A match on a returning player's device, with the given parts equipped (0 keeps the saved one); the buff pickups
        /// LoadGame lays are handed out and taken off the field before the car moves; the stick is taken.
        /// </summary>
        static BattleScene Match(out Buff[] pickups, int body = 0, int weapon = 0, int wheel = 0)
        {
            Host.NewDevice();
            Host.Boot();
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            Func<int, int, CarPartModel> part = (id, type) => new CarPartModel { ID = 1, PartID = id, Rarity = CarComponentManager.Instance.GetPartHandBook(id).Rarity, StarNum = 1, PartType = type };
            if (body != 0) data.PlayerBodyConfig = part(body, 0);
            if (weapon != 0) data.PlayerWeaponConfig = part(weapon, 1);
            if (wheel != 0) data.PlayerWheelConfig = part(wheel, 2);
            BattleScene s = BattleScene.Load();
            Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Buff>().Length > 0, 0.4f));
            pickups = UnityEngine.Object.FindObjectsOfType<Buff>();
            HidePickups();
            Engine.Run(0.6f); // the controller enables itself after 0.5 s
            s.Input.MoveBegin();
            return s;
        }

        /// <summary>Holds the stick toward the field's centre (the car circles there, off the borders) for the given time.</summary>
        static void Drive(BattleScene s, float seconds)
        {
            float end = Time.time + seconds;
            do
            {
                Vector3 to = (new Vector3(80, 0, 50) - s.Player.transform.position).normalized;
                s.Input.Move(new Vector2(to.x, to.z));
                Engine.Step();
            } while (Time.time < end - 1e-4f);
        }

        static void HidePickups()
        {
            foreach (Buff b in UnityEngine.Object.FindObjectsOfType<Buff>()) b.gameObject.SetActive(false);
        }

        /// <summary>
        /// The AI cars wake (3 s in) and are stopped and parked along the top edge, out of the way; buff pickups are cleared off
        /// the field and the player's car is put on a straight run along +x. Returns a parked car with no skill of its own (body
        /// below 10006, no shock wheels, no throwing weapon) to serve as the target.
        /// </summary>
        static CharacterStatus Target(BattleScene s)
        {
            HidePickups();
            Line(s);
            Assert.True(Engine.RunUntil(() => s.Enemies.AllEnemy.Count == s.Enemies.MaxEnemy, 4f));
            for (int i = 0; i < s.Enemies.AllEnemy.Count; i++)
            {
                s.Enemies.AllEnemy[i].StopFSM();
                s.Enemies.AllEnemy[i].transform.position = new Vector3(10 + 15 * i, 0, 92);
            }
            HidePickups();
            Line(s);
            return s.Enemies.AllEnemy.First(c => !c.IsDie && c.chBuilder.BodyPartID < 10006 && c.chBuilder.WheelPartID != 30004 && c.chBuilder.WeaponPartID < 20005);
        }

        static void Line(BattleScene s)
        {
            s.Player.transform.position = s.Player.ChMotor.nowPoint = new Vector3(45, 0, 50);
            s.Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        }

        /// <summary>Steps frames (the player's car runs straight on) with <paramref name="e"/> kept <paramref name="ahead"/> m in front of it, until <paramref name="until"/> or the time is up.</summary>
        static bool Chase(BattleScene s, CharacterStatus e, float ahead, float seconds, Func<bool> until = null)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f)
            {
                if (ahead > 0) { e.transform.position = s.Player.transform.position + s.Player.transform.forward * ahead; e.transform.rotation = s.Player.transform.rotation; }
                Engine.Step();
                if (until != null && until()) return true;
            }
            return until == null;
        }

        [Fact]
        public void J29_buff_pickups_and_timed_buffs_take_effect_with_their_countdown_icon_and_end()
        {
            BattleScene s = Match(out Buff[] pickups);
            CharacterStatus p = s.Player;
            CharacterBuff buff = p.ChBuff;

            // LoadGame lays 4 attack, 4 HP and 2 speed pickups on the field.
            Assert.Equal(new[] { 4, 4, 2 }, new[] { BuffType.Attack, BuffType.HP, BuffType.SpeedUp }.Select(t => pickups.Count(b => b.buffType == t)));
            Buff hpPickup = pickups.First(b => b.buffType == BuffType.HP), attackPickup = pickups.First(b => b.buffType == BuffType.Attack),
                speedPickup = pickups.First(b => b.buffType == BuffType.SpeedUp);
            Target(s);

            // HP: max HP +10% of the default, half the new max healed (capped); attack: +10% of the default.
            p.Hp = p.MaxHp / 4;
            int hp = p.Hp, maxHp = p.MaxHp, attack = p.Attack;
            foreach (Buff b in new[] { hpPickup, attackPickup }) { b.gameObject.SetActive(true); b.transform.position = p.transform.position; }
            Engine.Step();
            Assert.Equal(maxHp + (int)(p.DefaultMaxHp * 0.1f), p.MaxHp);
            Assert.Equal(hp + (int)(p.MaxHp * 0.5f), p.Hp);
            Assert.Equal(attack + (int)(p.DefaultAttack * 0.1f), p.Attack);
            Assert.False(hpPickup.gameObject.activeSelf);
            float eaten = Time.time; // eaten pickups come back on the field 0.5 s later
            Assert.True(Engine.RunUntil(() => hpPickup.gameObject.activeSelf && attackPickup.gameObject.activeSelf, 1));
            Assert.Equal(0.5f, Time.time - eaten, 1);
            HidePickups();

            // Speed: +20% of the default speed for 3 s, with the "Speed" countdown icon over the car.
            float speed = p.ChMotor.moveSpeed;
            speedPickup.gameObject.SetActive(true);
            speedPickup.transform.position = p.transform.position + p.transform.forward;
            Engine.Step();
            Assert.Equal(speed + 0.2f * p.ChMotor.DefaultSpeed, p.ChMotor.moveSpeed, 3);
            Assert.True(buff.SpeedUpBuff.activeSelf);
            BuffCutDown icon = p.BuffCutDownRoot.GetComponentsInChildren<BuffCutDown>().Single();
            Assert.Equal(ResourceManager.instance.GetBuffCutDownIcon("Speed"), icon.IconImage.sprite);
            Assert.True(Engine.RunUntil(() => speedPickup.gameObject.activeSelf, 1));
            HidePickups();
            Drive(s, 1);
            Assert.Equal(icon.LeftTime / 3, icon.RemainImage.fillAmount, 3);
            Assert.InRange(icon.RemainImage.fillAmount, 0.4f, 0.55f);
            Drive(s, 1.6f);
            Assert.Equal(speed, p.ChMotor.moveSpeed, 3);
            Assert.False(buff.SpeedUpBuff.activeSelf);
            Assert.False(icon.gameObject.activeSelf);

            // The timed states below have no pickup or caller in the game yet; they are entered as CharacterBuff offers them.
            // Double crit (the one-kill mode shares its timer and icon): the "Crit" icon counts down, at its end the mode and icon go.
            buff.EnterDoubleCrit(2, true);
            BuffCutDown crit = buff.BuffCutDownIcon.GetComponent<BuffCutDown>();
            Assert.True(buff.IsInDoubleCrit && crit.gameObject.activeInHierarchy && crit.transform.IsChildOf(p.BuffCutDownRoot));
            Assert.Equal(ResourceManager.instance.GetBuffCutDownIcon("Crit"), crit.IconImage.sprite);
            Drive(s, 1.8f);
            Assert.True(buff.IsInDoubleCrit && crit.gameObject.activeSelf);
            Drive(s, 0.4f);
            Assert.False(buff.IsInDoubleCrit || buff.IsInOneKill);
            Assert.False(crit.gameObject.activeSelf);
            Assert.Null(buff.BuffCutDownIcon);
            // Switching modes keeps the one countdown: one-kill for 3 s entered 0.5 s into double crit ends on its whole seconds, 2.5 s later.
            buff.EnterDoubleCrit(3);
            Drive(s, 0.5f);
            buff.EnterOneKill(3);
            Drive(s, 2.3f);
            Assert.True(buff.IsInOneKill && !buff.IsInDoubleCrit);
            Drive(s, 0.4f);
            Assert.False(buff.IsInOneKill);
            buff.EnterOneKill(1, true);
            Assert.True(buff.IsInOneKill);
            Assert.Equal(ResourceManager.instance.GetBuffCutDownIcon("OneKill"), buff.BuffCutDownIcon.GetComponent<BuffCutDown>().IconImage.sprite);

            // God: its shield shows for the given seconds.
            buff.EnterGod(2);
            Assert.True(p.IsInGod && buff.GoodeBuff.activeSelf);
            Drive(s, 2.2f);
            Assert.False(p.IsInGod || buff.GoodeBuff.activeSelf || buff.IsInOneKill);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J30_part_skills_fire_on_their_cooldowns_and_hit_their_targets()
        {
            // Invincible armour (10007), missile launcher (20007), turbo wheels (30005), each at 1 star (skill level 1).
            BattleScene s = Match(out _, 10007, 20007, 30005);
            CharacterStatus p = s.Player;
            SkillUI ui = s.UI.SkillUI;

            // The parts' own skills, one HUD button each (god, banana, speed-up), all ready.
            Assert.Equal(new[] { typeof(GodSkill), typeof(BananaSkill), typeof(SpeedUpSkill) }, p.GetComponent<CharacterSkill>().Skills.Select(k => k.GetType()));
            Assert.All(ui.SkillBtns, b => Assert.True(b.gameObject.activeSelf && b.interactable));
            // Turbo wheels: +20% speed for 3 s from the start.
            float speed = p.ChMotor.DefaultSpeed;
            Assert.Equal(1.2f * speed, p.ChMotor.moveSpeed, 3);
            Assert.True(p.ChBuff.SpeedUpBuff.activeSelf);
            CharacterStatus e = Target(s);

            // Missile launcher: a missile at the car ahead slows it to 70% for 2 s, with the frost effect; none again within its 20 s cooldown.
            Assert.True(Chase(s, e, 15, 2, () => e.ChBuff.BingshuangdanDebuff.activeSelf));
            Assert.Equal(2, e.FreezeTime);
            Assert.Equal(speed, p.ChMotor.moveSpeed, 3); // the turbo's 3 s are over
            Assert.True(e.ChBuff.SpeedDownBuff.activeSelf);
            Vector3 at = e.transform.position;
            e.ChMotor.MoveForward();
            Assert.Equal(0.7f * e.ChMotor.moveSpeed * Time.deltaTime, (e.transform.position - at).magnitude, 0.001);
            Chase(s, e, 15, 2.1f);
            Assert.False(e.ChBuff.BingshuangdanDebuff.activeSelf || e.ChBuff.SpeedDownBuff.activeSelf);
            at = e.transform.position;
            e.ChMotor.MoveForward();
            Assert.Equal(e.ChMotor.moveSpeed * Time.deltaTime, (e.transform.position - at).magnitude, 0.001);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Missile>(), m => m.gameObject.activeSelf);

            // Banana button: a banana homes onto the car ahead, which spins out of control for 2 s; the button waits out its 15 s cooldown.
            Line(s);
            Chase(s, e, 12, 0.05f);
            ui.SkillBtns[1].onClick.Invoke();
            Assert.False(ui.SkillBtns[1].interactable);
            Assert.Equal("15", ui.CoolDownTexts[1].text);
            Assert.Equal(1, ui.CoolDownMasks[1].fillAmount);
            Assert.True(Chase(s, e, 12, 1.5f, () => e.ChBuff.LostControllDebuff.activeSelf));
            Assert.InRange(e.LostControllTime, 1.9f, 2f);
            Assert.True(e.GetComponentInChildren<Animator>().GetBool("zhuan"));
            Chase(s, e, 12, 2.1f);
            Assert.False(e.ChBuff.LostControllDebuff.activeSelf);
            Assert.Equal(0, ui.CoolDownMasks[0].fillAmount);

            // God button: no harm from car hits for 3 s, with the "God" countdown icon; speed-up button: +20% for 3 s.
            ui.SkillBtns[0].onClick.Invoke();
            ui.SkillBtns[2].onClick.Invoke();
            Assert.True(p.IsInSkillGod);
            Assert.Equal(1.2f * speed, p.ChMotor.moveSpeed, 3);
            BuffCutDown god = p.BuffCutDownRoot.GetComponentsInChildren<BuffCutDown>().First(i => i.IconImage.sprite == ResourceManager.instance.GetBuffCutDownIcon("God"));
            int hp = p.Hp;
            Chase(s, e, 0.5f, 1);
            Assert.True(p.Hp >= hp); // (it still heals)
            Chase(s, e, 0, 2.2f);
            Assert.False(p.IsInSkillGod || god.gameObject.activeSelf);
            Assert.Equal(speed, p.ChMotor.moveSpeed, 3);
            Assert.Equal(new[] { "27", "22" }, new[] { ui.CoolDownTexts[0].text, ui.CoolDownTexts[2].text });
            Assert.DoesNotContain(ui.SkillBtns, b => b.interactable);

            // Invincible armour: the first hit taken makes the car invincible for 2 s (then 40 s cooldown).
            Line(s);
            e = s.Enemies.AllEnemy.First(c => c != e && !c.IsDie);
            Assert.True(Chase(s, e, 0.5f, 1, () => p.ChBuff.GodBuff.activeSelf));
            Assert.True(p.IsInSkillGod);
            hp = p.Hp;
            Chase(s, e, 0.5f, 1.5f);
            Assert.True(p.Hp >= hp);
            Chase(s, e, 0, 0.6f);
            Assert.False(p.IsInSkillGod || p.ChBuff.GodBuff.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void J30_spike_launcher_throws_a_spike_ahead_that_wounds_the_car_that_runs_over_it()
        {
            BattleScene s = Match(out _, weapon: 20005);
            CharacterStatus p = s.Player;
            // Thrown as the car is built; its damage is 1.5 times the thrower's attack.
            Dici spike = UnityEngine.Object.FindObjectsOfType<Dici>().Single();
            Assert.Equal(p, spike.Owner);
            Assert.Equal((int)(p.Attack * 1.5f), spike.Attack);
            spike.transform.position = new Vector3(120, 0, -50); // off the field while the AI cars spawn and drive
            CharacterStatus e = Target(s);
            Assert.True(spike.gameObject.activeSelf);
            spike.transform.position = new Vector3(120, 0, 20);
            // A first-level AI car (50 HP, no defence) does not survive it: the kill goes to the thrower.
            Assert.True(spike.Attack >= e.Hp);
            e.transform.position = spike.transform.position;
            Chase(s, e, 0, 0.1f);
            Assert.False(spike.gameObject.activeSelf);
            Assert.True(e.IsDie);
            Assert.True(e.ChBuff.BaotaiDebuff.activeSelf);
            Assert.Equal(1, p.KillNum);
            Assert.Equal("10%", s.UI.KillText.text);
            Chase(s, e, 0, 1.1f);
            Assert.False(e.ChBuff.BaotaiDebuff.activeSelf);
            // No other spike within the 20 s cooldown.
            Chase(s, e, 0, 3);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Dici>(), d => d.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }
    }
}
