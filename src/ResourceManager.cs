/*
 * Central store for car and wreck models, path and skin materials, skin colors, a speed effect
 * prefab and buff countdown icons. Icons are loaded from Resources in Awake. Skin materials are
 * loaded and instantiated on first request, then cached by level and skin index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResourceManager : MonoSingleton_OnlyGM<ResourceManager>
{
    public  List<GameObject> CarModels;
    public  List<GameObject> CarBoomModeds;
    public List<Material> PathPointMats;
    public GameObject SpeedFx;

    /// <summary>
    /// Colors for skin indices 0 to 3; GetSkinColor indexes this array directly, so any other index
    /// throws.
    /// </summary>
    private Color[] SkinColors = new Color[] { new Color(55f/255f, 155f / 255f, 0), new Color(245f / 255f, 196f / 255f, 0), new Color(232f / 255f, 44f / 255f, 31f / 255f),
                                        new Color(0, 147f / 255f, 243f / 255f)};

    /// <summary>
    /// Holds one material instance per level-and-skin key, filled lazily by GetSkinMat and shared
    /// by every caller that asks for that pair.
    /// </summary>
    public Dictionary<string, Material> CarMatsDic = new Dictionary<string, Material>();

    Dictionary<string, Sprite> BuffCutDownIcon = new Dictionary<string, Sprite>();

    public void Awake() {
        InitRes();
    }

    public GameObject GetSpeedFx(Transform parent) {
        return Instantiate(SpeedFx, parent, false);
    }

    /// <summary>
    /// 返回BuffIcon
    /// </summary>
    /// <param name="icon_name"></param>
    /// <returns></returns>
    public Sprite GetBuffCutDownIcon(string icon_name) {
        // Returns null both for unknown names and for names whose sprite failed to load in
        // InitRes.
        if (BuffCutDownIcon.ContainsKey(icon_name))
            return BuffCutDownIcon[icon_name];
        return null;
    }

    /// <summary>
    /// 初始化原始数据
    /// </summary>
    void InitRes() {
        // Dictionary.Add throws on a repeated key, so this must run only once per instance.
        BuffCutDownIcon.Add("God", Resources.Load("SkillIcon/God", typeof(Sprite)) as Sprite);
        BuffCutDownIcon.Add("Magnet", Resources.Load("UI/CutDownIcon/magnet", typeof(Sprite)) as Sprite);
        BuffCutDownIcon.Add("OneKill", Resources.Load("UI/CutDownIcon/OneKill", typeof(Sprite)) as Sprite);
        BuffCutDownIcon.Add("Crit", Resources.Load("UI/CutDownIcon/Crit", typeof(Sprite)) as Sprite);
        BuffCutDownIcon.Add("Speed", Resources.Load("SkillIcon/Speed", typeof(Sprite)) as Sprite);
        BuffCutDownIcon.Add("Recover", Resources.Load("SkillIcon/bodySkill_3", typeof(Sprite)) as Sprite);
        BuffCutDownIcon.Add("SpeedUp_1", Resources.Load("SkillIcon/wheelSkill_2", typeof(Sprite)) as Sprite);
        BuffCutDownIcon.Add("SpeedUp_2", Resources.Load("SkillIcon/wheelSkill_3", typeof(Sprite)) as Sprite);
    }

    /// <summary>
    /// 取出
    /// </summary>
    /// <param name="level">模型等级</param>
    /// <returns></returns>
    public GameObject GetModelInLevel(int level) {
        // Level must be non-negative. A level past the end of the list yields a new empty
        // GameObject named NullCarModel, and each such call creates another one.
        if (CarModels.Count > level)
            return CarModels[level];
        else
            return new GameObject("NullCarModel");
    }

    /// <summary>
    /// 取出死亡后的模型
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public GameObject GetBoomModelInLeve(int level) {
        if (CarBoomModeds.Count > level)
            return CarBoomModeds[level];
        else
            return new GameObject("NullBoomModel");
    }

    public GameObject GetRanDomModel() {
        return CarModels[Random.Range(0, CarModels.Count)];
    }

    public Material GetSkinMat(int carLevel, int skinIndex) {
        Material skinMat;
        // The key joins the two numbers as text. Level 1 with skin 2 gives key "12" and loads
        // CarSkin/Mat/2/3, since the resource folders count from one.
        string ResName = string.Format("{0:G}{1:G}", carLevel, skinIndex);
        if (CarMatsDic.ContainsKey(ResName)) {
            skinMat = CarMatsDic[ResName];
        }
        else {
            skinMat = Instantiate(Resources.Load(string.Format("CarSkin/Mat/{0:0}/{1:0}", carLevel + 1, skinIndex + 1))) as Material;
            CarMatsDic.Add(ResName, skinMat);
        }
        return skinMat;
    }

    public Color GetSkinColor(int skinIndex) {
        return SkinColors[skinIndex];
    }

    public Material GetPathMat(int skinIndex) {
        return PathPointMats[skinIndex];
    }
}
