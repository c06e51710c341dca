using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The tutorial scene "GameFirst" as Unity loads it for a new player, on the stand-in: the battle
    /// field's objects and prefabs of BattleScene (HUD, managers, camera, the player's car, the AI car
    /// prefab) on the new player's 75 x 75 field, the player's stick being CharacterFirstInput, and the
    /// scene's own start (LoadFirstGame) and guide: FirstGameGuid with its marker (GuideToPointObj) and
    /// guide road (GuidRoad), FirstGameUI with its step tips and end button, and the FirstGuidTips dialog
    /// with its close button. Use: Host.NewDevice(); Host.Boot(); (a new player boots into "GameFirst")
    /// var t = FirstGameScene.Load(); then step frames.
    /// </summary>
    public sealed class FirstGameScene
    {
        /// <summary>The battle field's objects: Global, EnemyManager, ItemManager, ring, HUD, result page, player.</summary>
        public BattleScene Field;
        public LoadFirstGame Loader;
        public FirstGameGuid Guide;
        public FirstGameUI UI;
        /// <summary>The dialog (hidden at load) and its close button, wired to CloseBtn as in the scene.</summary>
        public FirstGuidTips Tips;
        public Button TipsButton;
        /// <summary>The player's stick (Move/MoveBegin as the joystick calls them).</summary>
        public CharacterFirstInput Input;
        /// <summary>The marker the first step drives to, and the road that points at the guide's target.</summary>
        public GuideToPointObj Point;
        public GuidRoad Road;

        /// <summary>Builds the scene's objects (they wake now; Start runs at the next Engine.Step()).</summary>
        public static FirstGameScene Load()
        {
            if (Engine.CurrentScene != "GameFirst") SceneManager.LoadScene("GameFirst");
            BattleScene.RegisterModels();
            BattleScene.RegisterSceneItems(0); // the guide lays out the items of SceneConfig.txt row 0
            var t = new FirstGameScene();
            t.Field = BattleScene.Open("GameFirst", typeof(CharacterFirstInput), t.Build);
            return t;
        }

        void Build(BattleScene s)
        {
            float w = GameTerrainConfig.Width, h = GameTerrainConfig.Height;
            // The field's walls at the edges of this scene's field.
            s.Ring.UpBottomQuan[0].transform.position = new Vector3(w / 2, 0, h);
            s.Ring.UpBottomQuan[1].transform.position = new Vector3(w / 2, 0, 0);
            s.Ring.LeftRightQuan[0].transform.position = new Vector3(0, 0, h / 2);
            s.Ring.LeftRightQuan[1].transform.position = new Vector3(w, 0, h / 2);
            Transform borders = s.Ring.transform.parent.Find("Borders");
            Border(borders, "Left", -1, h / 2, new Vector3(2, 10, h + 4));
            Border(borders, "Right", w + 1, h / 2, new Vector3(2, 10, h + 4));
            Border(borders, "Bottom", w / 2, -1, new Vector3(w + 4, 10, 2));
            Border(borders, "Top", w / 2, h + 1, new Vector3(w + 4, 10, 2));
            s.Player.transform.position = new Vector3(w / 2, 0, 12);
            Input = (CharacterFirstInput)s.Input;
            s.Items.ItemMarginBorder = 15; // this scene's value: the default 40 leaves no room on a 75-wide field

            Point = s.Obj<GuideToPointObj>("GuidePoint", p =>
            {
                p.transform.position = new Vector3(w / 2, 0, 32);
                BoxCollider c = p.gameObject.AddComponent<BoxCollider>();
                c.size = new Vector3(3, 2, 3);
                c.isTrigger = true;
            });
            Road = s.Obj<GuidRoad>("GuidRoad", r => r.transform.Find("Arrow").gameObject.AddComponent<SpriteRenderer>());
            Tips = s.Obj<FirstGuidTips>("FirstGuidTips");
            Tips.gameObject.SetActive(false);
            TipsButton = Tips.transform.Find("CloseBtn").GetComponent<Button>();
            TipsButton.onClick.AddListener(Tips.CloseBtn);
            UI = s.Obj<FirstGameUI>("FirstGameUI", u =>
            {
                u.GuidTextTips = Enumerable.Range(0, 7).Select(i => u.transform.Find("Tips" + i)).ToArray();
                u.PlayerTrans = s.Player.transform;
                u.guidtips = Tips;
                u.continueButton.onClick.AddListener(u.EndStudy);
            });
            Guide = s.Obj<FirstGameGuid>("FirstGameGuid", g =>
            {
                g.Point = Point.transform;
                g.Player = s.Player.transform;
                g.GuiTips = Road.transform;
            });
            Loader = s.Obj<LoadFirstGame>("LoadFirstGame");
        }

        static void Border(Transform borders, string name, float x, float z, Vector3 size)
        {
            Transform b = borders.Find(name);
            b.position = new Vector3(x, 0, z);
            b.GetComponent<BoxCollider>().size = size;
        }
    }
}
