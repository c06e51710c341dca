using System;
using System.Collections.Generic;
using System.Linq;
using AI.FSM;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Game.Tests.Host;

namespace Game.Tests
{
    /// <summary>
    /// The battle scene "Game" as Unity loads it, built on the stand-in: LoadGame and the scene
    /// singletons it and the cars call, the HUD and its pages, the camera and the player's car, with
    /// project-type fields wired as the scene holds them, and the prefabs the battle code loads or
    /// spawns (AI car, trail pieces, scene items, parts, buffs, skill props, car part models) carrying
    /// their project components, tags and layers. Art is blank. Use: Host.NewDevice(); Host.Boot();
    /// var s = BattleScene.Load(); then step frames (LoadGame.Start runs at the first step, AI cars
    /// spawn from 3 s on).
    /// Tags and layers as the code's masks and CompareTag calls expect: cars "PlayerBody"/"EnemyBody"
    /// on layer 18, trail pieces "Player"/"Enemy" on 11, borders "Border" and the ring "DuQi" on 12,
    /// scene items "Item" and buffs "Buff" on 13, parts "Part" on 9.
    /// </summary>
    public sealed class BattleScene
    {
        /// <summary>The scene's start (LoadGame.Start; StartGame when the stick is first moved).</summary>
        public LoadGame Loader;
        /// <summary>Match state: timer, ranks, end.</summary>
        public Global Global;
        /// <summary>The HUD root: tips, name/HP labels, countdowns, pages, kill notice (KillText).</summary>
        public UIManager UI;
        /// <summary>The HUD: cars left, time, kill feed, rank board (riList).</summary>
        public GameInfoManager Info;
        /// <summary>AI cars: AllEnemy, ToTalLeft, MaxEnemy.</summary>
        public EnemyManager Enemies;
        /// <summary>Scene items, parts, buffs and skill props.</summary>
        public ItemManager Items;
        /// <summary>The poison ring (DuQuan) and its four walls.</summary>
        public DuQuanManager Ring;
        /// <summary>The scene's object pool (collected objects wait under it).</summary>
        public GameObjectPool Pool;
        /// <summary>Sounds: one clip per sound, named after it.</summary>
        public SoundManager Sound;
        /// <summary>Rewarded videos (the ad SDK stand-in).</summary>
        public AdvertManager Ads;
        /// <summary>The "广告加载中..." tip without network.</summary>
        public AdvertUI AdTips;
        /// <summary>The main camera's follow script.</summary>
        public CameraFollow Camera;
        /// <summary>The player's car (scene object "Player").</summary>
        public CharacterStatus Player;
        /// <summary>The player's stick input (Move/MoveBegin as the joystick calls them).</summary>
        public CharacterInputController Input;
        /// <summary>The timed revive page, hidden at load like the pages below.</summary>
        public ReBirthUI ReBirth;
        /// <summary>The no-time-limit revive page.</summary>
        public ReBirthUINoLimit ReBirthNoLimit;
        /// <summary>The quit prompt (UIManager.QuitNode).</summary>
        public QuitUI Quit;
        /// <summary>The result page (UIManager.Result).</summary>
        public SettlementManager Settlement;

        Transform root;

        /// <summary>
        /// As a returning player (tutorial done) enters a match of the given scene level (0-4; null: the
        /// saved choice): loads "Game" if it is not loaded and builds its objects; they wake now, Start
        /// runs at the next Engine.Step().
        /// </summary>
        public static BattleScene Load(int? sceneLevel = 0)
        {
            GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
            if (data.isNewPlayer) data.isNewPlayer = false;
            if (sceneLevel != null) data.sceneLevel = sceneLevel.Value;
            if (Engine.CurrentScene != "Game") SceneManager.LoadScene("Game");
            RegisterModels();
            RegisterSceneItems(data.sceneLevel);
            return Open("Game", typeof(CharacterInputController), s => s.Loader = s.Obj<LoadGame>("LoadGame"));
        }

        /// <summary>
        /// Builds the battle field's objects under a root named <paramref name="scene"/>, the player's car
        /// with the given stick input, then <paramref name="start"/> adds the scene's own start; all wake
        /// together (the tutorial scene reuses this, see FirstGameScene).
        /// </summary>
        internal static BattleScene Open(string scene, Type input, Action<BattleScene> start)
        {
            var s = new BattleScene { root = new GameObject(scene).transform };
            s.root.gameObject.SetActive(false); // everything is in place before anything wakes, as in Unity
            s.Build(input);
            start(s);
            s.root.gameObject.SetActive(true);
            return s;
        }

        void Build(Type input)
        {
            Camera = Obj<CameraFollow>("Main Camera", c =>
            {
                c.tag = "MainCamera";
                c.gameObject.AddComponent<Camera>();
                c.gameObject.AddComponent<CameraController>().cam = c.GetComponent<Camera>();
                c.transform.position = new Vector3(80, 30, 30);
                c.transform.rotation = Quaternion.LookRotation(new Vector3(0, -30, 20));
            });
            Pool = Obj<GameObjectPool>("GameObjectPool");
            Obj<PoolManager>("PoolManager", p => p.bulletPrefabs = new List<Transform>());
            Sound = Host.Sound(root);
            Ads = Obj<AdvertManager>("AdvertManager", a => a.rewardCodeId = "reward");
            AdTips = Obj<AdvertUI>("AdvertUI");
            Obj<EffectManager>("EffectManager");
            Obj<ResourceManager>("ResourceManager", r =>
            {
                r.CarModels = Enumerable.Range(0, 12).Select(i => Engine.CreatePrefab("CarModel/" + i)).ToList();
                r.CarBoomModeds = Enumerable.Range(0, 12).Select(i => Engine.CreatePrefab("CarBoom/" + i)).ToList();
                r.PathPointMats = Enumerable.Range(0, 6).Select(i => new Material { name = "Path" + i }).ToList();
            });
            Ring = Obj<DuQuanManager>("DuQuanManager", d =>
            {
                d.DuQuan.localScale = new Vector3(GameTerrainConfig.Width, GameTerrainConfig.Height, 1);
                d.UpBottomQuan = new[] { Wall(d, "Up", "DuQi", 80, 100), Wall(d, "Bottom", "DuQi", 80, 0) };
                d.LeftRightQuan = new[] { Wall(d, "Left", "DuQi", 0, 50), Wall(d, "Right", "DuQi", 160, 50) };
            });
            var borders = new GameObject("Borders").transform;
            borders.SetParent(root, false);
            Wall(borders, "Left", "Border", -1, 50).size = new Vector3(2, 10, 104);
            Wall(borders, "Right", "Border", 161, 50).size = new Vector3(2, 10, 104);
            Wall(borders, "Bottom", "Border", 80, -1).size = new Vector3(164, 10, 2);
            Wall(borders, "Top", "Border", 80, 101).size = new Vector3(164, 10, 2);
            Items = Obj<ItemManager>("ItemManager", m =>
            {
                m.PartPrefabs = Enumerable.Range(0, 6).Select(i =>
                {
                    GameObject p = Pickup("Part/Part" + i, "Part", 9, typeof(Item));
                    p.GetComponent<Item>().GiveAttack = i % 2 == 1;
                    return p;
                }).ToList();
                m.AttackBuff = BuffPickup("AttackBuff", BuffType.Attack);
                m.HpBuff = BuffPickup("HpBuff", BuffType.HP);
                m.SpeedBuff = BuffPickup("SpeedBuff", BuffType.SpeedUp);
                m.BananaPrefab = Prop("Banana", typeof(Banana));
                m.GreenBananaPrefab = Prop("GreenBanana", typeof(Banana));
                m.MyDiciPrefab = Prop("Dici_Green", typeof(Dici));
                m.EnemyDiciPrefab = Prop("Dici_Red", typeof(Dici));
                m.DaodanPrefab = Prop("Daodan", typeof(Missile));
            });

            Settlement = Hidden(Obj<SettlementManager>("Result", r =>
            {
                r.noNetTips = Hidden(Obj<NoNetTips>("NoNetTips", null, r.transform));
                r.loseStarList = Enumerable.Range(0, 5).Select(i => r.transform.Find("star" + i).gameObject).ToList();
                foreach (GameObject page in new[] { r.win, r.lose }) // each page's collect (01) and ad (02) buttons carry a label
                    foreach (string b in new[] { "Button01", "Button02" }) page.transform.Find(b + "/Text").GetComponent<Text>();
            }));
            Info = Obj<GameInfoManager>("GameInfo", g =>
            {
                g.riList = Enumerable.Range(0, 4).Select(i => Obj<RankItem>("RankItem" + i, null, g.transform)).ToList();
                g.ContinueKill = Enumerable.Range(0, 4).Select(i => new Sprite { name = "ContinueKill" + i }).ToArray();
                g.TotalKilll = Enumerable.Range(0, 5).Select(i => new Sprite { name = "TotalKill" + i }).ToArray();
            });
            ReBirth = Hidden(Obj<ReBirthUI>("ReBirthUI"));
            ReBirthNoLimit = Hidden(Obj<ReBirthUINoLimit>("ReBirthUINoLimit", p => p.CarModelRoot.gameObject.AddComponent<CharacterCarBuilder>()));
            Quit = Hidden(Obj<QuitUI>("QuitUI"));
            SkillUI skills = Obj<SkillUI>("SkillUI", k =>
            {
                k.SkillBtns = Enumerable.Range(0, 3).Select(i => k.transform.Find("Skill" + i).GetComponent<Button>()).ToArray();
                k.CoolDownMasks = Enumerable.Range(0, 3).Select(i => k.transform.Find("Mask" + i).GetComponent<Image>()).ToArray();
                k.CoolDownTexts = Enumerable.Range(0, 3).Select(i => k.transform.Find("Cd" + i).GetComponent<Text>()).ToArray();
            });
            UI = Obj<UIManager>("UIManager", u =>
            {
                u.HurtTips = Engine.CreatePrefab("UI/HurtTips", typeof(Text));
                u.CritHurtTips = Engine.CreatePrefab("UI/CritHurtTips", typeof(Text));
                u.HpUpTips = Engine.CreatePrefab("UI/HpUpTips", typeof(Text));
                u.TipsLabel = Engine.CreatePrefab("UI/TipsLabel", typeof(Text));
                u.EnemyTarPoint = Engine.CreatePrefab("UI/EnemyTarPoint", typeof(Image));
                u.EnemyTarPoint.transform.Find("Rank").gameObject.AddComponent<Text>();
                u.BuffCutDownPrefab = Engine.CreatePrefab("UI/BuffCutDown", typeof(BuffCutDown));
                u.UIFollowPrefab = Engine.CreatePrefab("UI/UIFollow", typeof(UIFollow)).transform;
                u.HpSliderPrefab = Engine.CreatePrefab("UI/HpSlider", typeof(HpSlider)).transform;
                u.AttackPrefab = Engine.CreatePrefab("UI/AttackInfo", typeof(AttackInfo)).transform;
                u.Result = Settlement.gameObject;
                u.GameInfo = Info;
                u.RebirthNode = ReBirth.gameObject;
                u.ReBirthNoLimitNode = ReBirthNoLimit.gameObject;
                u.QuitNode = Quit.gameObject;
                u.SkillUI = skills;
            });

            GameObject enemy = Car("Enemy", "EnemyBody", typeof(EnemyCrash), typeof(BaseFSM));
            Player = UnityEngine.Object.Instantiate(Car("Player", "PlayerBody", typeof(PlayerCrash), input, typeof(PlayerInit)), root).GetComponent<CharacterStatus>();
            Player.name = "Player";
            Player.isPlayer = true;
            Player.transform.position = new Vector3(80, 0, 50);
            Input = Player.GetComponent<CharacterInputController>();
            Camera.FollowTarget = Player.transform;
            ReBirth.CharacterStatus = Player;
            ReBirthNoLimit.CharacterStatus = Player;

            Global = Obj<Global>("Global", g =>
            {
                g.Player = Player;
                g.AllCarSt = new List<CharacterStatus>();
                ((RectTransform)g.CanvasTrans).sizeDelta = new Vector2(Screen.width, Screen.height);
            });
            Enemies = Obj<EnemyManager>("EnemyManager", m =>
            {
                m.PlayerTransForm = Player.transform;
                m.EnemyPrefab = enemy;
            });
        }

        // ---- prefabs ------------------------------------------------------------------------------

        /// <summary>
        /// A car prefab: status, motor, buffs, trail, skills, builder and the given crash/input/AI
        /// parts; a trigger body on layer 18 and an eat range (EatCheck) that draws parts in.
        /// </summary>
        static GameObject Car(string name, string tag, params Type[] extra)
        {
            GameObject car = Engine.CreatePrefab("Game/" + name, new[] { typeof(CharacterStatus), typeof(CharacterMotor), typeof(CharacterBuff),
                typeof(CharacterDrawPath), typeof(CharacterSkill), typeof(CharacterCarBuilder) }.Concat(extra).ToArray());
            car.tag = tag;
            car.layer = 18;
            Trigger(car, new Vector3(1.6f, 1, 2.6f));
            GameObject eat = car.transform.Find("EatCheck").gameObject;
            eat.AddComponent<SphereCollider>().radius = 6;
            eat.GetComponent<SphereCollider>().isTrigger = true;
            eat.AddComponent<EatCheck>().st = car.GetComponent<CharacterStatus>();
            car.GetComponent<CharacterStatus>().BuffCutDownRoot = null;
            car.GetComponent<CharacterBuff>().BuffCutDownIcon = null;
            // The buff and debuff effects under the car are hidden until a buff shows them.
            foreach (var f in typeof(CharacterBuff).GetFields().Where(f => f.FieldType == typeof(GameObject)))
                ((GameObject)f.GetValue(car.GetComponent<CharacterBuff>()))?.SetActive(false);
            CharacterMotor motor = car.GetComponent<CharacterMotor>();
            motor.RotationSpeed = 5;
            motor.CenterPoint.localPosition = new Vector3(0, 0, -1.5f);
            CharacterDrawPath path = car.GetComponent<CharacterDrawPath>();
            string trail = tag == "PlayerBody" ? "Player" : "Enemy";
            path.PathPointPrefab = PathPiece(trail + "Path", trail);
            path.PathPointNoRock = PathPiece(trail + "PathNoRock", trail);
            if (car.GetComponent<CharacterInputController>() != null) car.GetComponent<CharacterInputController>().enabled = false;
            return car;
        }

        static GameObject PathPiece(string name, string tag)
        {
            GameObject p = Engine.CreatePrefab("Game/" + name, typeof(PathPoint));
            p.tag = tag;
            p.layer = 11;
            p.transform.Find("Road").gameObject.AddComponent<SpriteRenderer>();
            p.GetComponent<PathPoint>().rocks = new[] { p.transform.Find("Rock0").gameObject, p.transform.Find("Rock1").gameObject };
            Trigger(p, new Vector3(0.72f, 1, 0.72f));
            return p;
        }

        static GameObject Pickup(string path, string tag, int layer, params Type[] types)
        {
            GameObject p = Engine.CreatePrefab(path, types.Concat(new[] { typeof(SceneResource) }).ToArray());
            p.tag = tag;
            p.layer = layer;
            Trigger(p, Vector3.one);
            return p;
        }

        static GameObject BuffPickup(string name, BuffType type)
        {
            GameObject b = Pickup("Buff/" + name, "Buff", 13, typeof(Buff));
            b.GetComponent<Buff>().buffType = type;
            return b;
        }

        static GameObject Prop(string name, Type type)
        {
            GameObject p = Engine.CreatePrefab("Skill/" + name, type);
            Trigger(p, Vector3.one);
            return p;
        }

        static void Trigger(GameObject go, Vector3 size)
        {
            BoxCollider c = go.AddComponent<BoxCollider>();
            c.size = size;
            c.isTrigger = true;
        }

        /// <summary>The scene items SceneConfig.txt names for the level: Item, SceneResource, a trigger, tag "Item", layer 13.</summary>
        internal static void RegisterSceneItems(int sceneLevel)
        {
            string text = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.dataPath, "assets", "SceneConfig.txt"));
            foreach (string name in ConfigLoader.BuildList(text)[sceneLevel])
            {
                Item item = Pickup("ScenePrefab/" + ItemConfig.ItemDicNum[sceneLevel] + "/" + name, "Item", 13, typeof(Item)).GetComponent<Item>();
                item.GivenLength = 2;
                item.MinNum = 20;
                item.MaxNum = 30;
            }
        }

        /// <summary>
        /// Car part models (Resources/CarComponent/...) for every handbook part: a body carries its
        /// mount points (BodyLink), the animated model (CharacterEvent; an Animator whose die clips call
        /// DieEnd after 1 s) and a mesh; a weapon its WeaponState. Models registered by another scene
        /// helper are completed, not replaced.
        /// </summary>
        public static void RegisterModels()
        {
            foreach (int id in Singleton<GlobaldataManager>.Instance.ParsHandBook.Keys)
            {
                if (id / 10000 == 2) Need<WeaponState>(Resources.Load<GameObject>("CarComponent/Weapon/" + id));
                if (id / 10000 != 1) continue;
                GameObject body = Resources.Load<GameObject>("CarComponent/Body/" + id);
                BodyLink link = Need<BodyLink>(body);
                link.WeaponPoint_Forward = link.WeaponPoint_Forward ?? body.transform.Find("WeaponForward");
                link.WeaponPoint_Backward = link.WeaponPoint_Backward ?? body.transform.Find("WeaponBackward");
                link.UAVRoot = link.UAVRoot ?? body.transform.Find("UAVRoot");
                if (link.WheelPoints == null || link.WheelPoints.Length == 0)
                    link.WheelPoints = Enumerable.Range(0, 4).Select(i => body.transform.Find("wheel" + i)).ToArray();
                Need<CharacterEvent>(body);
                Animator anim = Need<Animator>(body);
                anim.Events["die1"] = anim.Events["die2"] = new KeyValuePair<float, string>(1f, "DieEnd");
                Need<MeshRenderer>(body);
            }
        }

        static T Need<T>(GameObject go) where T : Component
        {
            return go.GetComponents<T>().FirstOrDefault() ?? go.AddComponent<T>();
        }

        // ---- scene objects ------------------------------------------------------------------------

        /// <summary>Host.Obj, under this scene's root unless <paramref name="parent"/> is given.</summary>
        internal T Obj<T>(string name, Action<T> setup = null, Transform parent = null) where T : MonoBehaviour
        {
            return Host.Obj(name, setup, parent ?? root);
        }

        /// <summary>A box wall under <paramref name="owner"/> at (x, 0, z) on layer 12, as thin as the ring's walls start.</summary>
        static BoxCollider Wall(Component owner, string name, string tag, float x, float z)
        {
            var go = new GameObject(name) { tag = tag, layer = 12 };
            go.transform.SetParent(owner.transform, false);
            go.transform.position = new Vector3(x, 0, z);
            BoxCollider c = go.AddComponent<BoxCollider>();
            bool side = name == "Left" || name == "Right";
            c.size = new Vector3(side ? 0 : GameTerrainConfig.Width, 5, side ? GameTerrainConfig.Height : 0);
            return c;
        }
    }
}
