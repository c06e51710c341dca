using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Game.Tests.Host;

namespace Game.Tests
{
    /// <summary>
    /// The "NewMain" scene as Unity loads it, built on the stand-in: NewGameManager and every page,
    /// popup and scene singleton the menu code finds, with the project-type fields wired as the
    /// scene holds them. Use: Host.NewDevice(); Host.Boot(); set saved values; var s = MenuScene.Load();
    /// then step frames (Start runs at the first step). Pages sit under NewGameManager.pageRoot,
    /// 720 apart, the shown one at x 0. Button events that the scene binds in the inspector (public
    /// methods no code adds as a listener) are not bound: call those methods. Scene data that is not
    /// shipped is blank: sprites named after their list, guide texts "guide 0".."guide 8".
    /// </summary>
    public sealed class MenuScene
    {
        /// <summary>The menu controller (stamina, coins, page moves, red points).</summary>
        public NewGameManager Manager;
        /// <summary>The page bar buttons, index 0 shop, 1 garage, 2 home, 3 compose, 4 elite compose.</summary>
        public List<BtnItem> Bar;
        /// <summary>The home page (rank, prize markers, map and Start buttons).</summary>
        public MainPage Main;
        /// <summary>The shop page with its six cards (simList: diamond ad, part ad, chest ad, 60 and 120 diamond coins, coin ad), each card's btn the page's button; card red points start hidden.</summary>
        public ShopPage Shop;
        /// <summary>The garage page (three part lists, detail popup, preview car).</summary>
        public ChangePartUI Garage;
        /// <summary>The front for the two compose stations.</summary>
        public ComposeManager Compose;
        /// <summary>The normal compose station (NewGameManager.compose_0, IsNormal).</summary>
        public ComposeUI NormalCompose;
        /// <summary>The elite compose station (NewGameManager.compose_1).</summary>
        public ComposeUI EliteCompose;
        /// <summary>The first-visit guide overlay (hides itself in Awake).</summary>
        public GuideManager Guide;
        /// <summary>The chest open effect (hides itself in Awake).</summary>
        public OpenBoxEffect OpenBox;
        /// <summary>The short tip line (hides itself in Start).</summary>
        public ShowTips Tips;
        /// <summary>Music and sound effects; one clip per sound, named after it.</summary>
        public SoundManager Sound;
        /// <summary>Rewarded videos.</summary>
        public AdvertManager Ads;
        /// <summary>The pool the compose lists take their cards from.</summary>
        public GameObjectPool Pool;
        /// <summary>The chest bar on the home page (its object carries NewGameManager.boxBtn).</summary>
        public BoxItem BoxBar;
        /// <summary>The chest popup (NewGameManager.bPopup), hidden.</summary>
        public BoxPopUp BoxPopup;
        /// <summary>The rank-up popup (NewGameManager.lPopup), hidden.</summary>
        public LevelUpPopup LevelUp;
        /// <summary>The feature-unlock popup (hides itself in Awake).</summary>
        public UnlockPopup Unlock;
        /// <summary>The offline prize popup (NewGameManager.opPopup), hidden.</summary>
        public OffLinePrizePopup OffLine;
        /// <summary>The daily login popup with its seven days (hides itself in Start).</summary>
        public LoginPopup Login;
        /// <summary>The settings popup (NewGameManager.sPopup), hidden.</summary>
        public SettingsPopup Settings;
        /// <summary>The stamina shop (MainPage.btPopup), hidden.</summary>
        public BuyTiliPopup BuyTili;
        /// <summary>The map chooser with its five maps (MainPage.dPopup), hidden.</summary>
        public DituPopup Ditu;
        /// <summary>The player name popup (NewGameManager.pPopup), hidden.</summary>
        public PlayerPopUp Player;
        /// <summary>The prize popup for diamonds or a part (hides itself in Awake).</summary>
        public GetPrizePopup GetPrize;
        /// <summary>The developer panel (hides itself in Start); its buttons are bound in the inspector: call its On*Click methods.</summary>
        public GMPopup GM;

        /// <summary>
        /// Loads "NewMain" (if it is not the current scene) and builds its objects; they wake now,
        /// Start runs at the next Engine.Step(). Needs the boot data (Host.Boot()).
        /// </summary>
        public static MenuScene Load()
        {
            if (Engine.CurrentScene != "NewMain") SceneManager.LoadScene("NewMain");
            var s = new MenuScene();
            RegisterCarModels();

            s.Ads = Obj<AdvertManager>("AdvertManager");
            s.Pool = Obj<GameObjectPool>("GameObjectPool");
            s.Sound = Host.Sound();
            s.Tips = Obj<ShowTips>("ShowTips");
            s.Compose = Obj<ComposeManager>("ComposeManager");

            // The red points of the bar and the home page start hidden: the game lights those that apply.
            s.Bar = Enumerable.Range(0, 5).Select(i => Obj<BtnItem>("BtnItem" + i, b => { b.index = i; b.redPoint.SetActive(false); })).ToList();
            s.BoxBar = Obj<BoxItem>("BoxItem");

            // Popups: those that hide themselves start active, the others are hidden in the scene.
            s.BoxPopup = Hidden(Obj<BoxPopUp>("BoxPopUp", p =>
            {
                p.prizeImages = Parts<Image>(p, "prizeImage", 3);
                p.prizeNames = Parts<Text>(p, "prizeName", 3);
                p.prizeSprs = Sprites("prize", 4);
                p.boxGo = Gos(p, "box", 4);
                InPanel(p.timeText, p, "timePanel");
            }));
            s.Unlock = Obj<UnlockPopup>("UnlockPopup");
            s.LevelUp = Hidden(Obj<LevelUpPopup>("LevelUpPopup", p => Part<Text>(p.prizeGo_1, "Text")));
            s.OffLine = Hidden(Obj<OffLinePrizePopup>("OffLinePrizePopup"));
            s.Login = Obj<LoginPopup>("LoginPopup", p =>
                p.liList = Enumerable.Range(0, 7).Select(i => Obj<LoginItem>("LoginItem" + i, null, p.transform)).ToList());
            s.Settings = Hidden(Obj<SettingsPopup>("SettingsPopup", p =>
            {
                foreach (Button b in new[] { p.shakeBtn, p.musicBtn, p.volumeBtn }) Part<Text>(b, "Text");
            }));
            s.BuyTili = Hidden(Obj<BuyTiliPopup>("BuyTiliPopup"));
            s.Ditu = Hidden(Obj<DituPopup>("DituPopup", p =>
            {
                p.dituItems = Parts<Transform>(p, "ditu", 5);
                foreach (Transform t in p.dituItems) t.Find("lock");
            }));
            s.Player = Hidden(Obj<PlayerPopUp>("PlayerPopUp"));
            s.GetPrize = Obj<GetPrizePopup>("GetPrizePopup", p =>
            {
                p.frameSprs = Sprites("frame", 4);
                p.fillBarSprs = Sprites("fillBar", 4);
            });
            s.GM = Obj<GMPopup>("GMPopup");
            s.OpenBox = Obj<OpenBoxEffect>("OpenBoxEffect", e =>
            {
                e.skeletonGraphics = Parts<Spine.Unity.SkeletonGraphic>(e, "box", 4);
                e.prizes = Parts<Transform>(e, "prize", 3);
                e.frameSprs = Sprites("frame", 4);
                e.fillBarSprs = Sprites("fillBar", 4);
            });

            s.Main = Obj<MainPage>("MainPage", m =>
            {
                m.curRankLevelList = Parts<Image>(m, "rankStep", 10).ToList();
                m.rankIconSpriteList = Sprites("rank", 8).ToList();
                m.dituSpriteList = Sprites("ditu", 4).ToList();
                m.prizeSprList = Sprites("step", 3).ToList();
                m.starList = Parts<Image>(m, "star", 7).ToList();
                m.prize_0 = Obj<LevelPrizeTips>("prize_0", null, m.transform);
                m.prize_1 = Obj<LevelPrizeTips>("prize_1", null, m.transform);
                m.prize_2 = Obj<LevelPrizeTips>("prize_2", null, m.transform);
                m.dPopup = s.Ditu;
                m.btPopup = s.BuyTili;
                m.redPoints = Gos(m, "redPoint", 3);
                foreach (GameObject r in m.redPoints) r.SetActive(false);
                Part<Text>(m.dituBtn, "Text");
                InPanel(m.superBoxBtn, m, "superBoxPanel");
            });
            s.Shop = Obj<ShopPage>("ShopPage", p =>
            {
                var kinds = new[] { ShopCategory.Diamond, ShopCategory.Prop, ShopCategory.box, ShopCategory.Coin_1, ShopCategory.Coin_2, ShopCategory.Coin };
                // The ad cards' red points start hidden; the two diamond cards have none.
                p.simList = kinds.Select((k, i) => Obj<ShopItemMgr>("ShopItem" + i, c =>
                {
                    c.category = k;
                    if (i == 3 || i == 4) c.redPoint = null; else c.redPoint.SetActive(false);
                }, p.transform)).ToList();
                // Each card's button is the page's button of that kind.
                p.diamondBtn = p.simList[0].btn; p.propBtn = p.simList[1].btn; p.boxBtn_0 = p.simList[2].btn;
                p.coinBtn_1 = p.simList[3].btn; p.coinBtn_2 = p.simList[4].btn; p.coinBtn = p.simList[5].btn;
            });
            s.Garage = Obj<ChangePartUI>("ChangePartUI", g =>
            {
                g.ChooseUIs = new PartChooseUI[3];
                g.UIRoots = new Transform[3];
                g.ToggleRedPoints = Gos(g, "toggleRedPoint", 3);
                for (int i = 0; i < 3; i++)
                {
                    Obj<Toggle>(i.ToString(), null, g.transform).isOn = i == 0;
                    g.ChooseUIs[i] = Obj<PartChooseUI>("PartChooseUI" + i, c =>
                    {
                        c.UnLockItem = UnLockItemPrefab();
                        c.LockItem = LockItemPrefab();
                        c.ReflashRect = Parts<RectTransform>(c, "rect", 3);
                    }, g.transform);
                    g.UIRoots[i] = g.ChooseUIs[i].transform;
                }
                CharacterCarBuilder builder = Obj<CharacterCarBuilder>("CarBuilder", null, g.CarRoot);
                g.RotateCarBtn = Obj<PressButton>("RotateCarBtn", null, g.transform);
                g._SwordShower = Obj<SwordShower>("SwordShower", null, g.transform);
                g.DetailUI = Hidden(Obj<PartDetailUI>("PartDetailUI", d =>
                {
                    d._SwordShower = Obj<SwordShower>("SwordShower", null, d.transform);
                    d.LevelUpEffect = Gos(d, "levelUpEffect", 1);
                    d.LevelUpEffects = Gos(d, "levelUpEffects", 4);
                    d.Stars = Gos(d, "star", 3);
                    d.LockObject = Gos(d, "lock", 2);
                }, g.transform));
                g.propertyBox = Hidden(Obj<PropertyBox>("PropertyBox", b => b.Builder = builder, g.transform));
            });
            s.NormalCompose = Station("ComposeUI_0", true, 2);
            s.EliteCompose = Station("ComposeUI_1", false, 20);
            s.Guide = Obj<GuideManager>("GuideManager", g =>
            {
                g.outMask = Obj<HollowOutMask>("outMask", null, g.transform);
                g.tipsText = Enumerable.Range(0, 9).Select(i => "guide " + i).ToArray();
                g.arrows = Gos(g, "arrow", 5);
                foreach (GameObject a in g.arrows) InPanel(a.transform, g, "arrows");
                g.rects = Parts<RectTransform>(g, "rect", 10);
                g.arrowPos = new Vector2[9];
                g.tipsFramePos = new Vector2[10];
                g.arrowAngle = new Vector3[9];
            });

            s.Manager = Obj<NewGameManager>("NewGameManager", m =>
            {
                m.bPopup = s.BoxPopup;
                m.lPopup = s.LevelUp;
                m.opPopup = s.OffLine;
                m.bItem = s.BoxBar;
                m.boxBtn = s.BoxBar.GetComponent<Button>();
                m.pPopup = s.Player;
                m.loginPopup = s.Login;
                m.sPopup = s.Settings;
                m.bList = s.Bar;
                m.curSelectBtn = s.Bar[2];
                m.redPoints = s.Bar.Select(b => b.redPoint).ToArray();
                m.boxSpriteList = Sprites("box", 5).ToList();
                m.compose_0 = s.NormalCompose;
                m.compose_1 = s.EliteCompose;
                // The pages sit side by side under the page root, the home page in the middle.
                Component[] pages = { s.Shop, s.Garage, s.Main, s.NormalCompose, s.EliteCompose };
                for (int i = 0; i < pages.Length; i++)
                {
                    pages[i].transform.SetParent(m.pageRoot, false);
                    pages[i].transform.localPosition = new Vector3(720 * (i - 2), 0, 0);
                }
            });
            return s;
        }

        static ComposeUI Station(string name, bool normal, int unlockLevel)
        {
            return Obj<ComposeUI>(name, c =>
            {
                c.IsNormal = normal;
                c.UnlockLevel = unlockLevel;
                c.CurTarRarity = normal ? 1 : 4;
                c.ComBoItemPrefab = Engine.CreatePrefab("UI/ComBoItem", typeof(ComBoItem));
                c.ComBoItemPrefab.GetComponent<Button>();
                c.SelectedObject = Enumerable.Range(0, 5).Select(i =>
                {
                    ComBoItem item = Obj<ComBoItem>("selected" + i, null, c.transform);
                    item.GetComponent<Button>();
                    return item;
                }).ToArray();
                c.TargetRarityItem = Enumerable.Range(0, 3).Select(i => Obj<HeChengCarItem>("target" + i, h =>
                {
                    h.Index = i;
                    h.Rarity = (normal ? 1 : 4) + i;
                    h.Stars = Gos(h, "star", 3);
                    h.BgSprite = Sprites("bg", 3);
                    h.CarSprite = Sprites("car", 3);
                    h.UpdateEffect = Enumerable.Range(0, 3).Select(k => Engine.CreatePrefab("Effect/HeCheng" + k)).ToArray();
                }, c.transform)).ToArray();
                c.Tips = Hidden(Obj<HeChengTipsUI>("Tips", t => t.ComposeUI = c, c.transform));
                c.ComposeResultUI = Hidden(Obj<ComposeResultUI>("ComposeResultUI", r =>
                {
                    r.FangKuang = Sprites("frame", 4);
                    r.Car = Sprites("car", 3);
                }, c.transform));
                c.CostImageRes = Sprites("cost", 2);
                c.PowerTips = Gos(c, "power", 4);
                c.HeChengEffectList = Gos(c, "effect", 3);
                // The merge animation: its clip events call ComposeAnimController.Show/ShowResult (call them).
                c.HeChengAnimator = Obj<ComposeAnimController>("HeChengAnim", a => a.composeUI = c, c.transform).GetComponent<Animator>();
            });
        }

        static GameObject UnLockItemPrefab()
        {
            GameObject prefab = Engine.CreatePrefab("UI/UnLockItem", typeof(UnLockItem));
            prefab.GetComponent<Button>();
            UnLockItem item = prefab.GetComponent<UnLockItem>();
            item.UpDownTips = Gos(item, "upDown", 2);
            item.StarsObj = Gos(item, "star", 3);
            item.effectPrefabList = Enumerable.Range(0, 4).Select(k => Engine.CreatePrefab("Effect/Upgrade" + k)).ToArray();
            Part<Button>(item.SwordRoot.transform, "Button");
            return prefab;
        }

        static GameObject LockItemPrefab()
        {
            GameObject prefab = Engine.CreatePrefab("UI/LockItem", typeof(LockItem));
            prefab.GetComponent<Button>();
            prefab.GetComponent<Image>();
            LockItem item = prefab.GetComponent<LockItem>();
            item.StarsObj = Gos(item, "star", 3);
            return prefab;
        }

        /// <summary>Part models under Resources/CarComponent: bodies carry their mount points, weapons their WeaponState.</summary>
        static void RegisterCarModels()
        {
            foreach (int id in Singleton<GlobaldataManager>.Instance.ParsHandBook.Keys)
            {
                if (id / 10000 == 1)
                {
                    BodyLink link = Engine.CreatePrefab("CarComponent/Body/" + id, typeof(BodyLink)).GetComponent<BodyLink>();
                    link.WheelPoints = Parts<Transform>(link, "wheel", 4);
                }
                else if (id / 10000 == 2) Engine.CreatePrefab("CarComponent/Weapon/" + id, typeof(WeaponState));
            }
        }

        // ---- scene-building helpers -------------------------------------------------------------

        /// <summary>Moves <paramref name="c"/> into a panel of <paramref name="owner"/>, for code that shows or hides c's parent.</summary>
        static void InPanel(Component c, Component owner, string panel) { c.transform.SetParent(owner.transform.Find(panel), false); }
        /// <summary>A child of <paramref name="owner"/> holding engine component T (a blank placeholder).</summary>
        static T Part<T>(Component owner, string name) where T : Component
        {
            return owner.transform.Find(name).GetComponent<T>();
        }
        static T[] Parts<T>(Component owner, string name, int n) where T : Component
        {
            return Enumerable.Range(0, n).Select(i => Part<T>(owner, name + i)).ToArray();
        }
        static GameObject[] Gos(Component owner, string name, int n)
        {
            return Parts<Transform>(owner, name, n).Select(t => t.gameObject).ToArray();
        }
        static Sprite[] Sprites(string name, int n)
        {
            return Enumerable.Range(0, n).Select(i => new Sprite { name = name + i }).ToArray();
        }
    }
}
