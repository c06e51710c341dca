using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Car part look-ups shared by the garage, the compose pages and the battle: part models and
/// icons from Resources, handbook entries, property rows of the body/weapon/wheel tables, skill
/// levels and whether a part can be levelled up.
/// </summary>
public class CarComponentManager : Singleton<CarComponentManager>
{
    // Model folders under Resources/CarComponent by part type; the type is the ID's
    // ten-thousands minus one (10001 body, 20001 weapon, 30001 wheel, 40001 UAV), as in LockItem.
    private static readonly string[] ModelFolders = { "Body", "Weapon", "Wheel", "UAV" };

    private Dictionary<int, GameObject> _models = new Dictionary<int, GameObject>();
    private Dictionary<int, Sprite> _sprites = new Dictionary<int, Sprite>();

    /// <summary>
    /// Loads the three property tables and the icons of every handbook part, so the garage lists
    /// and the car builder read them without loading.
    /// </summary>
    public void Init()
    {
        Singleton<GetCarBodyConfig>.Instance.Init();
        Singleton<GetWeaponConfig>.Instance.Init();
        Singleton<GetCarWhellConfig>.Instance.Init();
        foreach (int partId in Singleton<GlobaldataManager>.Instance.ParsHandBook.Keys)
        {
            GetPartSpriteRes(partId);
        }
    }

    /// <summary>
    /// True when some owned part with this PartID can be levelled up now: its table has a next
    /// level (CostCoin is not -1) and the coins cover the cost of its current level, the rule
    /// UnLockItem.ResetItem and PartDetailUI.ShowDetail enable the level-up button by.
    /// </summary>
    public bool CheckCanLevelUp(int partId)
    {
        long coins;
        long.TryParse(Singleton<GlobaldataManager>.Instance.coinNum, out coins);
        foreach (List<CarPartItem> parts in Singleton<GlobaldataManager>.Instance.ParsInfos)
        {
            foreach (CarPartItem part in parts)
            {
                if (part.PartID != partId)
                {
                    continue;
                }
                PartProperty property = GetPartProperty(part.PartType, part.Rarity, part.StarNum);
                if (property.CostCoin != -1 && coins >= property.GetCostCoin(part.StarNum))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Skill level of a part at this star level, CarComponent.GetSkillLevel (1 to 5). The skill
    /// tables are read at level - 1.
    /// </summary>
    public int CheckSkillLevel(int star)
    {
        return new Body().GetSkillLevel(star);
    }

    /// <summary>
    /// The part's model prefab, Resources/CarComponent/&lt;Body|Weapon|Wheel|UAV&gt;/&lt;PartID&gt;.
    /// </summary>
    public GameObject GetPartModelRes(int partId)
    {
        GameObject model;
        if (!_models.TryGetValue(partId, out model))
        {
            model = Resources.Load<GameObject>("CarComponent/" + ModelFolders[partId / 10000 - 1] + "/" + partId);
            _models.Add(partId, model);
        }
        return model;
    }

    /// <summary>
    /// The part's icon, Resources/CarComponent/Icon/&lt;PartID&gt;.
    /// </summary>
    public Sprite GetPartSpriteRes(int partId)
    {
        Sprite sprite;
        if (!_sprites.TryGetValue(partId, out sprite))
        {
            sprite = Resources.Load<Sprite>("CarComponent/Icon/" + partId);
            _sprites.Add(partId, sprite);
        }
        return sprite;
    }

    public CarPartHandBook GetPartHandBook(int partId)
    {
        return Singleton<GlobaldataManager>.Instance.GetHandBook(partId);
    }

    /// <summary>
    /// The row of the body (0), weapon (1) or wheel (any other type) property table for this
    /// rarity and star level.
    /// </summary>
    public PartProperty GetPartProperty(int partType, int rarity, int starNum)
    {
        return GetPropertyConfig.GetConfig(partType, rarity, starNum);
    }
}
