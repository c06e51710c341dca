using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The legacy lobby scene as it would hold MainManager, MyGameManager and their pages: the pages
    /// start hidden, the platform holds one car prefab per car level (carIndex level + 1, skin 0;
    /// the saved car in use, 1/0, is the level-0 car), the garage lists one ShopItem per level of
    /// <see cref="ShopLevels"/>, the daily login page its seven days, the level page five scenes
    /// under a scroll view and a roller.
    /// </summary>
    public sealed class LobbyScene
    {
        public const int CarLevels = 42, Scenes = 5;
        public const float ItemWidth = 400f;
        public static readonly int[] ShopLevels = { 0, 1, 2 };

        public MyGameManager game;
        public MainManager main;
        public DailyLoginManager login;
        public GarageManager garage;
        public LevelManager levels;
        public SettingManager settings;
        public TipsPageManager tips;
        public MatchPageManager match;
        public PlatformManager platform;
        public Roller roller;
        public Scrollbar levelBar;
        public readonly List<ShopItem> shop = new List<ShopItem>();
        public readonly List<LoginPrizeItem> days = new List<LoginPrizeItem>();
        public readonly List<Leveltem> scenes = new List<Leveltem>();

        /// <summary>Creates the scene's objects, wakes them and runs their Start (one frame).</summary>
        public static LobbyScene Build()
        {
            var s = new LobbyScene();
            Host.Sound();
            Engine.CreateSceneObject<AdvertManager>();
            Transform canvas = new GameObject("Canvas").transform;
            s.platform = Page<PlatformManager>(null, p =>
            {
                p.carPrefabList = new List<Car>();
                for (int level = 0; level < CarLevels; level++)
                {
                    GameObject prefab = Engine.CreatePrefab("Cars/car_" + level, typeof(Car));
                    Car car = prefab.GetComponent<Car>();
                    car.level = level;
                    car.carIndex = level + 1;
                    car.anim = prefab.GetComponent<Animator>();
                    p.carPrefabList.Add(car);
                }
                p.carPoints = new Transform[18];
                for (int i = 0; i < 18; i++) p.carPoints[i] = p.transform.Find("point" + i);
            });
            s.login = Page<DailyLoginManager>(canvas, d =>
            {
                d.lpiList = new List<LoginPrizeItem>();
                for (int i = 0; i < 7; i++)
                {
                    int day = i;
                    d.lpiList.Add(Engine.CreateSceneObject<LoginPrizeItem>("day" + i, l => l.index = day, d.transform));
                }
                s.days.AddRange(d.lpiList);
            });
            s.garage = Page<GarageManager>(canvas, g =>
            {
                g.BgModel = s.platform.gameObject;
                g.selectBtnStates = new[] { g.chooseBtns.transform.Find("notUsing").gameObject, g.chooseBtns.transform.Find("using").gameObject };
                g.useBtn.transform.SetParent(g.selectBtnStates[0].transform, false);
                foreach (int level in ShopLevels)
                    s.shop.Add(Engine.CreateSceneObject<ShopItem>("car" + level, i => { i.level = level; i.carIndex = level + 1; }, g.transform));
            });
            s.levels = Page<LevelManager>(canvas, l =>
            {
                l.scrollTemplate = Engine.CreateSceneObject<ScrollTemplate>("ScrollTemplate", t => s.BuildLevelList(t), l.transform);
                s.roller = Engine.CreateSceneObject<Roller>("Roller", r =>
                {
                    r.cards = new Transform[3];
                    for (int i = 0; i < 3; i++) r.cards[i] = r.transform.Find("card" + i + "/icon").parent;
                    r.tempCard.Find("icon");
                }, l.transform);
            });
            s.settings = Page<SettingManager>(canvas);
            s.tips = Page<TipsPageManager>(canvas);
            s.match = Page<MatchPageManager>(canvas);
            NoNetTips noNet = Page<NoNetTips>(canvas);
            s.main = Engine.CreateSceneObject<MainManager>("Main", null, canvas);
            s.game = Engine.CreateSceneObject<MyGameManager>("GameManager", g =>
            {
                g.mainMgr = s.main; g.mpMgr = s.match; g.dlMgr = s.login; g.gMgr = s.garage; g.lMgr = s.levels;
                g.sMgr = s.settings; g.tpMgr = s.tips; g.pMgr = s.platform; g.noNetTips = noNet;
            });
            Engine.Step();
            return s;
        }

        /// <summary>
        /// The level list: one Leveltem with its image per scene, ItemWidth apart, under the scroll
        /// view's content; the content slides with the scrollbar as the scene's ScrollRect makes it,
        /// so that the scene at the bar's value stands at the screen centre.
        /// </summary>
        void BuildLevelList(ScrollTemplate t)
        {
            t.isChooseLevel = true;
            t.gra = t.gameObject.AddComponent<GraphicRaycaster>();
            t.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Transform content = t.transform.Find("ScrollRect/ScorllView/Content");
            levelBar = t.transform.Find("Scrollbar").GetComponent<Scrollbar>();
            levelBar.onValueChanged.AddListener(v => content.localPosition = new Vector3(-v * (Scenes - 1) * ItemWidth, 0, 0));
            for (int i = 0; i < Scenes; i++)
            {
                int level = i;
                Leveltem item = Engine.CreateSceneObject<Leveltem>("scene" + i, l => l.level = level, content);
                item.transform.localPosition = new Vector3(i * ItemWidth, 0, 0);
                item.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(ItemWidth * 0.75f, ItemWidth * 0.75f);
                scenes.Add(item);
            }
        }

        /// <summary>A scene object that the scene holds inactive: it wakes when it is first shown.</summary>
        public static T Page<T>(Transform parent, Action<T> setup = null) where T : MonoBehaviour
        {
            var holder = new GameObject("inactive");
            holder.SetActive(false);
            T page = Engine.CreateSceneObject(typeof(T).Name, setup, holder.transform);
            page.gameObject.SetActive(false);
            page.transform.SetParent(parent, false);
            UnityEngine.Object.DestroyImmediate(holder);
            return page;
        }

        /// <summary>The player lets go of a drag: one frame with the mouse button released.</summary>
        public static void ReleaseMouse()
        {
            Input.MouseUp[0] = true;
            try { Engine.Step(); }
            finally { Input.MouseUp[0] = false; }
        }
    }
}
