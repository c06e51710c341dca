/*
 * Holds the player's game state in one singleton. In memory it keeps owned parts grouped by type,
 * a per-part handbook, red-point flags and the equipped body, weapon, wheel and UAV configs. Many
 * PlayerPrefs-backed properties cover currency, levels, settings, first-run flags, timers and
 * boxes, and most getters write a default the first time a key is missing. Parts enter through
 * GetParts, which unlocks the handbook entry, inserts a row through OperatDB and appends it to
 * ParsInfos; ReflashRedPointHandBook then derives upgrade hints from CarComponentManager. Box
 * counts live in a cached dictionary that is saved by assigning it back, and AddBox and SubBox
 * pick the highest level that still has boxes as the one being unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GameMode
{
    //喷气模式
    JetEngine,
    //默认模式
    DefaultMode,
    Steering,
    //无尽模式
    wujin
}
public class GlobaldataManager : Singleton<GlobaldataManager>
{
    /////////PlayerPrefs///////
    public GameMode gameMode { get; set; }
    /// <summary>
    /// The outer index is a part type: GetParts and RemovePartItem both index it with PartType. The
    /// outer list therefore needs one inner list for every type that can occur.
    /// </summary>
    public List<List<CarPartItem>> ParsInfos { get; set; }
    public int[] GameBox { get; set; }
    public CarPartModel PlayerBodyConfig { get; set; }
    public CarPartModel PlayerWeaponConfig { get; set; }
    public CarPartModel PlayerWheelConfig { get; set; }
    public CarPartModel PlayerUAVConfig { get; set; }
    /// <summary>
    /// Set to true when the object is created. Nothing in this class reads or changes it.
    /// </summary>
    public bool IsStartEnter = true;
    /// <summary>
    /// Keyed by PartID. Entries are created only by ReflashRedPointHandBook, so the two setters
    /// below do nothing for parts that have not yet been through a refresh.
    /// </summary>
    public Dictionary<int, RedPointContent> RedPointHandBook = new Dictionary<int, RedPointContent>();
    /// <summary>
    /// Written by GetParts: true when that call unlocked the part for the first time, false
    /// otherwise. It holds only the result of the latest GetParts call.
    /// </summary>
    public bool NeedRemove = false;
    /// <summary>
    /// ID of the CarPartItem returned by the latest OperatDB.InsertPart call made in GetParts.
    /// </summary>
    public int LastInsertId;
    /// <summary>
    /// Keyed by part ID. It must be filled before GetHandBook, CheckIsNew or GetParts runs, because
    /// each of these uses the indexer and throws KeyNotFoundException for an unknown ID. An UnLock
    /// value of 0 marks a part never obtained.
    /// </summary>
    public Dictionary<int, CarPartHandBook> ParsHandBook;
    public CarPartHandBook GetHandBook(int PartID)
    {
        return ParsHandBook[PartID];
    }
    /// <summary>
    /// Type 0 compares against the body config and type 1 against the weapon config. Every other
    /// value falls to the wheel config. The matching config must be non-null, or reading .ID
    /// throws.
    /// </summary>
    public bool CheckIsUse(int partType,int id)
    {
        if (partType==0)
        {
            return id == PlayerBodyConfig.ID;
        }
        else if (partType == 1)
        {
            return id == PlayerWeaponConfig.ID;
        }
        else
        {
            return id == PlayerWheelConfig.ID;
        }
    }
    public void RemovePartItem(CarPartItem carPartItem)
    {
        // Removes the first matching item from the list for that item's PartType. If the item is
        // not in that list, nothing happens.
        ParsInfos[carPartItem.PartType].Remove(carPartItem);
    }

    public void SetRedPointShow(int PartID,bool show)
    {
        if (RedPointHandBook.ContainsKey(PartID))
        {
            // Changes only the display flag. Enough is left as it was, so a later refresh still
            // sees the earlier affordability state.
            RedPointHandBook[PartID].Show = show;
        }
    }
    public void SetRedPointCanShow(int PartID)
    {
        if (RedPointHandBook.ContainsKey(PartID))
        {
             // Recomputes Enough only. Show keeps its current value, so a hint that was already
             // hidden stays hidden until ReflashRedPointHandBook sees a false-to-true change.
             RedPointHandBook[PartID].Enough = CarComponentManager.Instance.CheckCanLevelUp(PartID);
        }
    }
    public  void ReflashRedPointHandBook()
    {  
        // Walks every owned item in every type list. Because the map is keyed by PartID, two owned
        // copies of the same part share one entry, and the second copy only re-checks it.
        for (int i = 0; i < ParsInfos.Count; i++)
        {
            for (int a = 0; a < ParsInfos[i].Count; a++)
            {
                bool isEnough = CarComponentManager.Instance.CheckCanLevelUp(ParsInfos[i][a].PartID);
                if (RedPointHandBook.ContainsKey(ParsInfos[i][a].PartID))
                {
                    var red = RedPointHandBook[ParsInfos[i][a].PartID];
                    // Show changes only when Enough flips. For example, if Enough is false and the
                    // part can now level up, both become true. If Enough stays true, a Show the
                    // player cleared stays false.
                    if (red.Enough == false && isEnough == true)
                    {
                        red.Enough = true;
                        red.Show = true;
                    }
                    else if (red.Enough == true && isEnough == false)
                    {
                        red.Enough = false;
                        red.Show = false;
                    }
                }
                else
                {
                    // The first sighting of a part creates its entry with Show equal to Enough, so
                    // an affordable part gets its hint straight away.
                    RedPointHandBook.Add(ParsInfos[i][a].PartID,new RedPointContent(isEnough,isEnough));
                }
            }
        }
    }
    public bool CheckIsNew(int partID)
    {
        // A part counts as new while its handbook UnLock is 0; GetParts sets UnLock to 1 the first
        // time the part is obtained.
        return ParsHandBook[partID].UnLock == 0;
    }
    /// <summary>
    /// Adds num of a part at the given level to the database and to the in-memory list. The isNew
    /// argument is not read; newness comes from the handbook's UnLock value instead.
    /// </summary>
    public CarPartItem GetParts(int partID,int num,bool isNew,int level=1)
    {
        var part = ParsHandBook[partID];
        int partType = part.PartType;

        // The unlock flag changes in the in-memory handbook entry only. NeedRemove tells the
        // caller whether this call was the first unlock.
        if (part.UnLock == 0)
        {
            part.UnLock = 1;
            NeedRemove = true;
        }
        else{
            NeedRemove = false;
        }
        // Takes the type and rarity from the handbook, so the caller supplies only the ID, level
        // and count.
        CarPartItem carPartItem = OperatDB.Instance.InsertPart(partType,partID,part.Rarity,level,num);
        LastInsertId = carPartItem.ID;
        // The returned item is appended to the list for its type, which keeps ParsInfos in step
        // with the database insert.
        GlobaldataManager.Instance.ParsInfos[partType].Add(carPartItem);
        return carPartItem;
    }
    public void SetPartLvUpTime(string PartID,DateTime datetime)
    {
        // Stored under the part ID string itself, in DateTime's default text form for the current
        // culture.
        PlayerPrefs.SetString(PartID,datetime.ToString());
    }
    public DateTime GetPartLvUpTime(string PartID)
    {
        // On the first request for a part, now is stored, so the first call returns roughly the
        // current time instead of throwing.
        if (!PlayerPrefs.HasKey(PartID))
        {
            PlayerPrefs.SetString(PartID,DateTime.Now.ToString());
        }
        // Parsed back with Convert.ToDateTime, which reads the culture-formatted text written by
        // SetPartLvUpTime or by the default above.
        return Convert.ToDateTime(PlayerPrefs.GetString(PartID));
    }


    /// <summary>
    /// 普通体力值
    /// </summary>
    public int NComposePower
    {
        get
        {
            // Defaults to 3 on the first read. The elite counterpart below uses the same default.
            if (!PlayerPrefs.HasKey("NComposePower"))
            {
                PlayerPrefs.SetInt("NComposePower", 3);
            }
            return PlayerPrefs.GetInt("NComposePower");
        }
        set
        {
            PlayerPrefs.SetInt("NComposePower", value);
        }
    }
    /// <summary>
    /// 精英体力值
    /// </summary>
    public int EComposePower
    {
        get
        {
            if (!PlayerPrefs.HasKey("EComposePower"))
            {
                PlayerPrefs.SetInt("EComposePower", 3);
            }
            return PlayerPrefs.GetInt("EComposePower");
        }
        set
        {
            PlayerPrefs.SetInt("EComposePower", value);
        }
    }
    /// <summary>
    /// 普通体力值恢复开始时间
    /// </summary>
    public string resumeNEnergyStartTime
    {
        get
        {
            // The first read stores now, so a recovery timer starts the first time anything asks
            // for it.
            if (!PlayerPrefs.HasKey("resumeNEnergyStartTime"))
            {
                PlayerPrefs.SetString("resumeNEnergyStartTime", DateTime.Now.ToString());
            }
            return PlayerPrefs.GetString("resumeNEnergyStartTime");
        }
        set
        {
            PlayerPrefs.SetString("resumeNEnergyStartTime", value);
        }
    }
    /// <summary>
    /// 精英体力值恢复开始时间
    /// </summary>
    public string resumeEEnergyStartTime
    {
        get
        {
            if (!PlayerPrefs.HasKey("resumeEEnergyStartTime"))
            {
                PlayerPrefs.SetString("resumeEEnergyStartTime", DateTime.Now.ToString());
            }
            return PlayerPrefs.GetString("resumeEEnergyStartTime");
        }
        set
        {
            PlayerPrefs.SetString("resumeEEnergyStartTime", value);
        }
    }
    /// <summary>
    /// 记录签到天数
    /// </summary>
    public int loginDay
    {
        get
        {
            // No default is written. PlayerPrefs.GetInt returns 0 when the key is missing.
            return PlayerPrefs.GetInt("LoginDay");
        }
        set
        {
            PlayerPrefs.SetInt("LoginDay", value);
        }
    }
    /// <summary>
    /// 今天是否已经领取奖励
    /// </summary>
    public bool todayHasGotPrize { get; set; }
    /// <summary>
    /// 是否是新手玩家
    /// </summary>
    public bool isNewPlayer
    {
        get
        {
            // Stored inverted: 0 means true (still a new player) and 1 means false. A missing key
            // is written as 0 and reported as true.
            if (!PlayerPrefs.HasKey("isNewPlayer"))
            {
                PlayerPrefs.SetInt("isNewPlayer", 0);
                return true;
            }
            return PlayerPrefs.GetInt("isNewPlayer") == 0;
        }
        set
        {
            // The new value goes to GameTerrainConfig.SetTerrainSize before it is persisted.
            GameTerrainConfig.SetTerrainSize(value);
            PlayerPrefs.SetInt("isNewPlayer", value ? 0 : 1);
        }
    }
    /// <summary>
    /// 是否是第一次打开游戏
    /// </summary>
    public int isFirstOpen
    {
        get
        {
            // The first read ever returns 1 but stores 0, so each later read returns 0 unless
            // something writes 1. Init depends on this and runs its first-run block only when it
            // is the first reader.
            if (!PlayerPrefs.HasKey("isFirstOpen"))
            {
                PlayerPrefs.SetInt("isFirstOpen", 0);
                return 1;
            }
            return PlayerPrefs.GetInt("isFirstOpen");
        }
        set
        {
            PlayerPrefs.SetInt("isFirstOpen", value);
        }
    }
   
    /// <summary>
    /// 是否是第一次打开主场景
    /// </summary>
    public bool isFirstOpenMain {
        get
        {
            // Uses the same inverted encoding as isNewPlayer: a stored 0 means true. The shop,
            // refit, compose and speed-up flags below follow the same pattern.
            if (!PlayerPrefs.HasKey("isFirstOpenMain"))
            {
                PlayerPrefs.SetInt("isFirstOpenMain", 0);
                return true;
            }
            return PlayerPrefs.GetInt("isFirstOpenMain") == 0;
        }
        set
        {
            PlayerPrefs.SetInt("isFirstOpenMain", value ? 0 : 1);
        }
    }
    /// <summary>
    /// 是否是第一次进入商店
    /// </summary>
    public bool isFirstOpenShop {
        get
        {
            if (!PlayerPrefs.HasKey("isFirstOpenShop"))
            {
                PlayerPrefs.SetInt("isFirstOpenShop", 0);
                return true;
            }
            return PlayerPrefs.GetInt("isFirstOpenShop") == 0;
        }
        set
        {
            PlayerPrefs.SetInt("isFirstOpenShop", value ? 0 : 1);
        }
    }
    /// <summary>
    /// 是否是第一次进入改装
    /// </summary>
    public bool isFirstOpenRefit {
        get
        {
            if (!PlayerPrefs.HasKey("isFirstOpenRefit"))
            {
                PlayerPrefs.SetInt("isFirstOpenRefit", 0);
                return true;
            }
            return PlayerPrefs.GetInt("isFirstOpenRefit") == 0;
        }
        set
        {
            PlayerPrefs.SetInt("isFirstOpenRefit", value ? 0 : 1);
        }
    }
    /// <summary>
    /// 是否是第一次进入合成
    /// </summary>
    public bool isFirstOpenCompose {
        get
        {
            if (!PlayerPrefs.HasKey("isFirstOpenCompose"))
            {
                PlayerPrefs.SetInt("isFirstOpenCompose", 0);
                return true;
            }
            return PlayerPrefs.GetInt("isFirstOpenCompose") == 0;
        }
        set
        {
            PlayerPrefs.SetInt("isFirstOpenCompose", value ? 0 : 1);
        }
    }
    /// <summary>
    /// 首次执行此游戏日期
    /// </summary>
    public string firstLoginDay
    {
        get
        {
            if (!PlayerPrefs.HasKey("firstLoginDay"))
            {
                // The default is stored as an empty string. Init fills it with currentTimeStamp on
                // the first run.
                PlayerPrefs.SetString("firstLoginDay", "");
            }
            return PlayerPrefs.GetString("firstLoginDay");
        }
        set
        {
            PlayerPrefs.SetString("firstLoginDay", value);
        }
    }
    public string currentTimeStamp
    {
        get
        {
            // Gives Unix seconds in UTC as a decimal string. DateTime ticks are 100 ns each and
            // 621355968000000000 is the tick count at 1970-01-01 UTC, so subtracting it and
            // dividing by 10,000,000 yields whole seconds since that epoch.
            var currentTime = DateTime.Now;
            currentTime = currentTime.ToUniversalTime();
            long time = (currentTime.Ticks - 621355968000000000) / 10000000;
            return time.ToString();
        }
    }
    /// <summary>
    /// 玩家碰撞NPC的次数
    /// </summary>
    public int playerGameCount
    {
        get
        {
            if (!PlayerPrefs.HasKey("playerGameCount"))
            {
                PlayerPrefs.SetInt("playerGameCount", 0);
            }
            return PlayerPrefs.GetInt("playerGameCount");
        }
        set
        {
            PlayerPrefs.SetInt("playerGameCount", value);
        }
    }
    /// <summary>
    /// 是否是玩家第一次使用加速器
    /// </summary>
    public bool isFirstUseSpeedUp
    {
        get
        {
            // The key name here is "isFirstUseSpeed", not the property name, so any other code
            // reading this flag must use that key.
            if (!PlayerPrefs.HasKey("isFirstUseSpeed"))
            {
                PlayerPrefs.SetInt("isFirstUseSpeed", 0);
                return true;
            }
            return PlayerPrefs.GetInt("isFirstUseSpeed") == 0;
        }
        set
        {
            PlayerPrefs.SetInt("isFirstUseSpeed", value ? 0 : 1);
        }
    }
    /// <summary>
    /// 是否 播放音频
    /// </summary>
    public bool isPlayBGM
    {
        get
        {
            // Unlike the first-run flags, the audio and vibration settings store 1 for true and
            // default to on.
            if (!PlayerPrefs.HasKey("isPlayBGM"))
            {
                PlayerPrefs.SetInt("isPlayBGM", 1);
                return true;
            }
            return PlayerPrefs.GetInt("isPlayBGM") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isPlayBGM", value ? 1 : 0);
        }
    }
    /// <summary>
    /// 是否 播放声音
    /// </summary>
    public bool isPlaySound
    {
        get
        {
            if (!PlayerPrefs.HasKey("isPlaySound"))
            {
                PlayerPrefs.SetInt("isPlaySound", 1);
                return true;
            }
            return PlayerPrefs.GetInt("isPlaySound") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isPlaySound", value ? 1 : 0);
        }
    }
    /// <summary>
    /// 是否 震动
    /// </summary>
    public bool isVibrate
    {
        get
        {
            if (!PlayerPrefs.HasKey("isVibrate"))
            {
                PlayerPrefs.SetInt("isVibrate", 1);
                return true;
            }
            return PlayerPrefs.GetInt("isVibrate") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isVibrate", value ? 1 : 0);
        }
    }
    /// <summary>
    /// 保存上次登陆日期
    /// </summary>
    public string lastLoginDay{
        get
        {
            return PlayerPrefs.GetString("lastLoginDay");
        }
        set
        {
            PlayerPrefs.SetString("lastLoginDay", value);
        } 
    }
     /// <summary>
     /// 使用加速器存储进入时间
     /// </summary>
    public string lastSpeedUpBeginTime
    {
        get
        {
            // Returns null rather than a default when never set, and the read does not write the
            // key, so callers must test for null before parsing.
            if (!PlayerPrefs.HasKey("lastSpeedUpBeginTime"))
            {
                return null;
            }
            return PlayerPrefs.GetString("lastSpeedUpBeginTime");
        } set
        {
            PlayerPrefs.SetString("lastSpeedUpBeginTime", value);
        }
    }
    /// <summary>
    /// 记录上次等级
    /// </summary>
    public int oldLevel
    {
        get
        {
            if (!PlayerPrefs.HasKey("oldLevel"))
            {
                PlayerPrefs.SetInt("oldLevel", 0);
            }
            return PlayerPrefs.GetInt("oldLevel");
        }
        set
        {
            PlayerPrefs.SetInt("oldLevel", value);
        }
    }
    /// <summary>
    /// 当前游戏等级
    /// </summary>
    public int level
    {
        get
        {
            // The stored key is "Level", while oldLevel uses "oldLevel". Both default to 0.
            if (!PlayerPrefs.HasKey("Level")) {
                 PlayerPrefs.SetInt("Level", 0);
            }
            return PlayerPrefs.GetInt("Level");
        }
        set
        {
            PlayerPrefs.SetInt("Level", value);
        }
    }
    /// <summary>
    /// 场景等级，规划场景配置不够，循环
    /// </summary>
    public int sceneLevel
    {
        get
        {
            if (!PlayerPrefs.HasKey("SceneLevel")) {
                PlayerPrefs.SetInt("SceneLevel", 0);
                return 0;
            }
            return PlayerPrefs.GetInt("SceneLevel");
        }
        set
        {
            PlayerPrefs.SetInt("SceneLevel", value);
        }
    }
    /// <summary>
    /// 金币数量
    /// </summary>
    public string coinNum
    {
        get
        {
            if (!PlayerPrefs.HasKey("CoinNum")) {
                // Kept as a string so the balance is not capped at int range. The first read seeds
                // 1000. AddCoin and SubCoin parse it, do the arithmetic and write it back.
                PlayerPrefs.SetString("CoinNum", "1000");
                return PlayerPrefs.GetString("CoinNum");
            }
            return PlayerPrefs.GetString("CoinNum");
        }
        set
        {
            PlayerPrefs.SetString("CoinNum", value);
        }
    }
    /// <summary>
    /// 星星数量
    /// </summary>
    public int starNum
    {
        get
        {
            if (!PlayerPrefs.HasKey("StarNum")) {
                 PlayerPrefs.SetInt("StarNum", 0);
                return 0;
            }
            return PlayerPrefs.GetInt("StarNum");
        }
        set
        {
            PlayerPrefs.SetInt("StarNum", value);
        }
    }
    /// <summary>
    /// 砖头数量
    /// </summary>
    public int BrickNum {
        get {
            if (!PlayerPrefs.HasKey ("BrickNum")) {
                PlayerPrefs.SetInt ("BrickNum", 0);
                return 0;
            }
            return PlayerPrefs.GetInt ("BrickNum");
        }
        set {
            PlayerPrefs.SetInt ("BrickNum", value);
        }
    }

    /// <summary>
    /// 最大长度
    /// </summary>
    public int maxLength
    {
        get
        {
            if (!PlayerPrefs.HasKey("maxLength")) {
                 PlayerPrefs.SetInt("maxLength", 0);
                    return 0;
            }
            return PlayerPrefs.GetInt("maxLength");
        }
        set
        {
            PlayerPrefs.SetInt("maxLength", value);
        }
    }
    /// <summary>
    /// 最大长度缔造者
    /// </summary>
    public string maxLenKeeper
    {
        get
        {
            if (!PlayerPrefs.HasKey("maxLenKeeper")) {
                // The first read seeds this with the first name returned by
                // GetAINameCfg.GetNames(1) and stores it.
                PlayerPrefs.SetString("maxLenKeeper", Singleton<GetAINameCfg>.Instance.GetNames(1)[0]);
            }
            return PlayerPrefs.GetString("maxLenKeeper");
        }
        set
        {
            PlayerPrefs.SetString("maxLenKeeper", value);
        }
    }   
    /// <summary>
    /// 当前解锁到的场景等级
    /// </summary>
    public int maxSceneLevel
    {
        get
        {
            if (!PlayerPrefs.HasKey("maxSceneLevel")) {
                PlayerPrefs.SetInt("maxSceneLevel", 0);
                return 0;
            }
            return PlayerPrefs.GetInt("maxSceneLevel");
        }
        set
        {
            PlayerPrefs.SetInt("maxSceneLevel", value);
        }
    }
    /// <summary>
    /// 玩家ID
    /// </summary>
    public string playerName
    {
        get
        {
            // Returns a fixed default name when unset but does not store it, so
            // HasKey("PlayerName") stays false until the setter runs.
            if (!PlayerPrefs.HasKey("PlayerName")) {
                return "掘地求胜";
            }
            return PlayerPrefs.GetString("PlayerName");
        }
        set
        {
            PlayerPrefs.SetString("PlayerName", value);
        }
    }
    /// <summary>
    /// 当前使用的小车的id
    /// </summary>
    public int curCarIndex
    {
        get
        {
            if (!PlayerPrefs.HasKey("curCarIndex")) {
                 // Unlike most indices here, the car index defaults to 1, not 0.
                 PlayerPrefs.SetInt("curCarIndex", 1);
                return 1;
            }
            return PlayerPrefs.GetInt("curCarIndex");
        }
        set
        {
            PlayerPrefs.SetInt("curCarIndex", value);
        }
    }
    /// <summary>
    /// 当前皮肤索引
    /// </summary>
    public int curSkinIndex
    {
        get
        {
            if (!PlayerPrefs.HasKey("curSkinIndex")) {
                 PlayerPrefs.SetInt("curSkinIndex",0);
                return 0;
            }
            return PlayerPrefs.GetInt("curSkinIndex");
        }
        set
        {
            PlayerPrefs.SetInt("curSkinIndex", value);
        }
    }
    /// <summary>
    /// 当前小车的等级
    /// </summary>
    public int carLevelIndex
    {
        get
        {
            if (!PlayerPrefs.HasKey("carLevelIndex")) {
                 PlayerPrefs.SetInt("carLevelIndex", 0);
                return 0;
            }
            return PlayerPrefs.GetInt("carLevelIndex");
        }
        set
        {
            PlayerPrefs.SetInt("carLevelIndex", value);
        }
    }
    /// <summary>
    /// 当前收益
    /// </summary>
    public string curProfit
    {
        get
        {
            if (!PlayerPrefs.HasKey("curProfit")) {
                PlayerPrefs.SetString("curProfit", "0");
                return PlayerPrefs.GetString("curProfit");
            }
            return PlayerPrefs.GetString("curProfit");
        }
        set
        {
            PlayerPrefs.SetString("curProfit", value);
        }
    }
    /// <summary>
    /// 是否获得STAR小车
    /// </summary>
    public bool isGetSpecialCar_1
    {
        get
        {
            if (!PlayerPrefs.HasKey("isGetSpecialCar_1")) {
                 PlayerPrefs.SetInt("isGetSpecialCar_1", 0);
                 return false;
            }
            else {
                // Only a stored 1 counts as owned. Any other stored value reads as false.
                if (PlayerPrefs.GetInt ("isGetSpecialCar_1") == 1)
                    return true;
                else
                    return false;
            }
        }
        set
        {
            PlayerPrefs.SetInt("isGetSpecialCar_1", value ? 1 : 0);
        }
    }
    /// <summary>
    /// 是否获得UUZ小车
    /// </summary>
    public bool isGetSpecialCar_2
    {
        get
        {
            if (!PlayerPrefs.HasKey("isGetSpecialCar_2")) {
                 PlayerPrefs.SetInt("isGetSpecialCar_2", 0);
                return false;
            }
            else {
                if (PlayerPrefs.GetInt ("isGetSpecialCar_2") == 1)
                    return true;
                else
                    return false;
            }
        }
        set
        {
            PlayerPrefs.SetInt("isGetSpecialCar_2", value ? 1 : 0);
        }
    }
    /// <summary>
    /// 获得金币
    /// </summary>
    /// <param name="addNum">add number.</param>
    public void AddCoin(ulong addNum)
    {
        ulong oldCoin;
        ulong.TryParse(this.coinNum, out oldCoin);
        oldCoin += addNum;
        this.coinNum = oldCoin.ToString();

        // After the balance changes, upgrade hints are recomputed in whichever UI singletons
        // exist. ChangePartUI refreshes its red points, rechecks each chooser toggle by index and
        // then its overall marker. ComposeManager refreshes with -1.
        if (MonoSingleton_OnlyGM<ChangePartUI>.Instance != null)
        {
            MonoSingleton_OnlyGM<ChangePartUI>.Instance.ReflashRePoint();
            for (int i = 0; i < MonoSingleton_OnlyGM<ChangePartUI>.Instance.ChooseUIs.Length; i++)
            {
                MonoSingleton_OnlyGM<ChangePartUI>.Instance.CheckToggleRed(i);
            }
            MonoSingleton_OnlyGM<ChangePartUI>.Instance.CheckHasRedPoint();
        }
        if (MonoSingleton_OnlyGM<ComposeManager>.Instance != null)
        {
            MonoSingleton_OnlyGM<ComposeManager>.Instance.ReflashRePoint(-1);
        }
    }
    /// <summary>
    /// 获得金币
    /// </summary>
    /// <param name="addNum">add number.</param>
    public void AddCoin(int addNum)
    {
        // A negative addNum lowers the balance here, because the sum is done in signed long.
        long oldCoin;
        // Read as long, as SubCoin does, so a balance above int.MaxValue is kept.
        long.TryParse(this.coinNum, out oldCoin);
        oldCoin += addNum;
        this.coinNum = oldCoin.ToString();

        if (MonoSingleton_OnlyGM<ChangePartUI>.Instance != null)
        {
            MonoSingleton_OnlyGM<ChangePartUI>.Instance.ReflashRePoint();
            for (int i=0;i< MonoSingleton_OnlyGM<ChangePartUI>.Instance.ChooseUIs.Length;i++)
            {
                MonoSingleton_OnlyGM<ChangePartUI>.Instance.CheckToggleRed(i);
            }
            MonoSingleton_OnlyGM<ChangePartUI>.Instance.CheckHasRedPoint();
        }
        if (MonoSingleton_OnlyGM<ComposeManager>.Instance != null)
        {
            MonoSingleton_OnlyGM<ComposeManager>.Instance.ReflashRePoint(-1);
        }
    }
    /// <summary>
    /// 花费金币
    /// </summary>
    /// <param name="subNum">Sub number.</param>
    public void SubCoin(long subNum)
    {
        long oldCoin;
        long.TryParse(this.coinNum, out oldCoin);
        oldCoin -= subNum;
        this.coinNum = oldCoin.ToString();
    }

    /// <summary>
    /// 为小车添加宝箱
    /// </summary>
    /// <param name="level">类型索引</param>
    public void AddBox(int level)
    {
        using (var enumerator = boxNumDic.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                // The indexer write on the cached dictionary happens just before the break, so the
                // enumerator is not advanced after the change.
                if (enumerator.Current.Key == level) {
                    // The super-box appearance time is stamped only when level 2 goes from zero to
                    // one. Adding to an existing stack keeps the original time.
                    if (boxNumDic[level] == 0) {//开始倒计时  
                        if (level == 2) {//如果是超级宝箱
                            superBoxAppearTime = DateTime.Now.ToString();
                        }
                    }
                    boxNumDic[level] = enumerator.Current.Value + 1;
                    break;
                }
            }
        }
        boxNumDic = boxNumDic;//调用一次set方法，保存数据
        // A negative curBoxLevel means no box is being unlocked. In that case the highest level
        // that now has boxes becomes current and the unlock timer restarts. Starting from all
        // zeros, AddBox(1) gives counts {0:0, 1:1, 2:0}, curBoxLevel 1 and the timer set to now.
        if (curBoxLevel < 0) {
            foreach (KeyValuePair<int, int> objDic in boxNumDic.OrderByDescending(objDic => objDic.Key)) {
                if (objDic.Value > 0) {
                    curBoxLevel = objDic.Key;
                    break;
                }
            }
            unlockBoxStartTime = System.DateTime.Now.ToString();
        }
    }
    /// <summary>
    /// 移除宝箱
    /// </summary>
    /// <param name="index">type index</param>
    public void SubBox(int index)
    {
        using (var enumerator = boxNumDic.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                if (enumerator.Current.Key == index) {
                    // Removing from an empty level logs an error and leaves the counts unchanged,
                    // but the rest of the method still runs.
                    if (boxNumDic[index] == 0) {
                        Debug.LogError("There has 0 Box_" + index);
                        break;
                    } else {
                        boxNumDic[index] = enumerator.Current.Value - 1;
                    }
                    break;
                }
            }
        }
        boxNumDic = boxNumDic;//调用一次set方法，保存数据
        // When no boxes remain, the selection is cleared to -1 and the unlock timer is left as it
        // was.
        if (boxNum == 0) {
            curBoxLevel = -1;
            return;
        }
        
        // The highest level with boxes becomes current and its timer restarts, even if that level
        // was already current. For example, counts {0:2, 1:0, 2:1} after SubBox(2) become {0:2,
        // 1:0, 2:0}, so curBoxLevel becomes 0.
        foreach (KeyValuePair<int, int> objDic in boxNumDic.OrderByDescending(objDic => objDic.Key)) {
            if (objDic.Value > 0) {
                curBoxLevel = objDic.Key;
                break;
            }
        }
        unlockBoxStartTime = System.DateTime.Now.ToString();
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    public void Init()
    {
        // This runs only when isFirstOpen returns 1, which happens on its very first read. If
        // anything reads isFirstOpen before Init, the first-run defaults are skipped.
        if (isFirstOpen == 1)
        {
            todayHasGotPrize = false;
            loginDay = 0;
            // The last login day is seeded with a fixed past date string, so a daily check-in
            // comparison sees the first real login as a new day.
            lastLoginDay = "4/8/2020";
            firstLoginDay = currentTimeStamp;
        }
    }
    /// <summary>
    /// 获取金币字符串
    /// </summary>
    public string GetCoinNum()
    {
        // Formatting is delegated to ExchangeNumber.GetCoinNum, which receives the raw stored
        // balance string.
        return ExchangeNumber.GetCoinNum(this.coinNum);
    }
    /// <summary>
    /// 记录砖头使用数量
    /// </summary>
    public Dictionary<int,int> buyTime {
        get {
            // Loaded once into d_buyTime for keys 0 to 39, then served from the cache. The setter
            // writes only the keys it is given and does not refill d_buyTime, so assigning a
            // different dictionary leaves the cache showing the old values.
            if (d_buyTime.Count == 0) {
                for (int i = 0; i < 40; i++) {
                    if (!PlayerPrefs.HasKey ("buyTime_" + i)) {
                        PlayerPrefs.SetInt ("buyTime_" + i, 0);
                        d_buyTime.Add (i, 0);
                    } else {
                        d_buyTime.Add (i, PlayerPrefs.GetInt ("buyTime_" + i));
                    }
                }
            }
            return d_buyTime;
        }
        set {
            foreach (KeyValuePair<int,int> kv in value) {
                PlayerPrefs.SetInt ("buyTime_" + kv.Key, kv.Value);
            }
        }
    }
    private Dictionary<int, int> d_buyTime = new Dictionary<int, int>();
    /// <summary>
    /// 小车出售位置数据
    /// </summary>
    /// <value>The user car position info.</value>
    public Dictionary<int,string> userCarPosInfo {
        get {
            // Uses the same lazy cache-then-serve pattern as buyTime, here for 18 slots keyed 0 to
            // 17 with a default of "0,0,0". The setter writes PlayerPrefs only.
            if (d_pos.Count == 0) {
                for (int i = 0; i < 18; i++) {
                    if (!PlayerPrefs.HasKey ("userCarPos_" + i)) {
                        PlayerPrefs.SetString ("userCarPos_" + i, "0,0,0");
                        d_pos.Add (i, "0,0,0");
                    } else {
                        d_pos.Add (i, PlayerPrefs.GetString ("userCarPos_" + i));
                    }
                }
            }
            return d_pos;
        }
        set {
            foreach (KeyValuePair<int,string> kv in value) {
                PlayerPrefs.SetString ("userCarPos_" + kv.Key, kv.Value);
            }
        }
    }
    private Dictionary<int, string> d_pos = new Dictionary<int,string>();
    /// <summary>
    /// 解锁宝箱用的时间戳
    /// </summary>
    public string unlockBoxStartTime {
        get {
            if (!PlayerPrefs.HasKey ("unlockBoxStartTime")) {
                // The default is an empty string. AddBox and SubBox write the current time
                // whenever they pick a box to unlock.
                PlayerPrefs.SetString ("unlockBoxStartTime", "");
            }
            return (PlayerPrefs.GetString ("unlockBoxStartTime"));
        }
        set {
            PlayerPrefs.SetString ("unlockBoxStartTime", value);
        }
    }
    /// <summary>
    /// 超级宝箱出现时间点
    /// </summary>
    public string superBoxAppearTime {
        get {
            if (!PlayerPrefs.HasKey ("superBoxAppearTime")) {
                PlayerPrefs.SetString ("superBoxAppearTime", "");
            }
            return PlayerPrefs.GetString ("superBoxAppearTime");
        }
        set {
            PlayerPrefs.SetString ("superBoxAppearTime", value);
        }
    }
    /// <summary>
    /// 当前要解锁的宝箱的等级
    /// </summary>
    /// <value>The cur box level.</value>
    public int curBoxLevel {
        get {
            if (!PlayerPrefs.HasKey ("curBoxLevel")) {
                // The default of -1 means no box is selected, which is the state AddBox checks
                // before choosing one.
                PlayerPrefs.SetInt ("curBoxLevel", -1);
            }
            return (PlayerPrefs.GetInt ("curBoxLevel"));
        }
        set {
            PlayerPrefs.SetInt ("curBoxLevel", value);
        }
    }
    /// <summary>
    ///  宝箱数量
    /// </summary>
    public int boxNum {
        get {
            // The total across levels 0 to 2. SubBox uses a total of 0 to clear the selection.
            int result_num = 0;
            using (var enumerator = boxNumDic.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    result_num += enumerator.Current.Value;
                }
            }
            return result_num;
        }
    }
    /// <summary>
    /// 宝箱的数量字典
    /// </summary>
    public Dictionary<int, int> boxNumDic {
        get {
            // Loaded once from keys box_0 to box_2. Afterwards the same cached instance is
            // returned and changed in place, so changes reach PlayerPrefs only when a dictionary
            // is assigned through the setter.
            if (bNumDic.Count == 0) {
                for (int i = 0; i < 3; i++) {
                    if (!PlayerPrefs.HasKey ("box_" + i)) {
                        PlayerPrefs.SetInt ("box_" + i, 0);
                        bNumDic.Add (i, 0);
                    } else {
                        bNumDic.Add (i, PlayerPrefs.GetInt ("box_" + i));
                    }
                }
            }
            return bNumDic;
        }
        set {
            // Writes each given pair to its box_ key. Assigning the cached dictionary back to
            // itself therefore saves its current counts.
            foreach (KeyValuePair<int,int> kv in value) {
                PlayerPrefs.SetInt ("box_" + kv.Key, kv.Value);
            }
        }
    }
    private Dictionary<int,int> bNumDic = new Dictionary<int, int> ();
    /// <summary>
    /// 游戏中使用的体力值
    /// </summary>
    public int Tili {
        get {
            // Stamina defaults to 100 on the first read.
            if (!PlayerPrefs.HasKey ("Tili"))
                PlayerPrefs.SetInt ("Tili", 100);
            return PlayerPrefs.GetInt ("Tili");
        }
        set {
            // Negative values are stored as 0, so setting -5 saves 0.
            PlayerPrefs.SetInt ("Tili", value < 0 ? 0 : value);
        }
    }
    /// <summary>
    /// 钻石数量
    /// </summary>
    public int DiamondNum {
        get {
            if (!PlayerPrefs.HasKey ("DiamondNum"))
                PlayerPrefs.SetInt ("DiamondNum", 0);
            return PlayerPrefs.GetInt ("DiamondNum");
        }
        set {
            PlayerPrefs.SetInt ("DiamondNum", value);
            // Refreshes ComposeManager's red points whenever diamonds change, if that singleton
            // exists.
            if (MonoSingleton_OnlyGM<ComposeManager>.Instance != null)
            {
                MonoSingleton_OnlyGM<ComposeManager>.Instance.ReflashRePoint(-1);
            }
        }
    }
    /// <summary>
    /// 体力值恢复用的起始时间
    /// </summary>
    public string resumeTiliStartTime {
        get {
            if (!PlayerPrefs.HasKey ("resumeTiliStartTime"))
                PlayerPrefs.SetString ("resumeTiliStartTime", System.DateTime.Now.ToString ());
            return PlayerPrefs.GetString ("resumeTiliStartTime");
        }
        set {
            PlayerPrefs.SetString ("resumeTiliStartTime", value);
        }
    }

    /// <summary>
    /// 在游戏后台存储离线时间
    /// </summary>
    public string OffLineStartTime
    {
        get
        {
            // The first read stores now, so a missing offline start time reads as no time spent
            // offline.
            if (!PlayerPrefs.HasKey("OffLineStartTime"))
                PlayerPrefs.SetString("OffLineStartTime", System.DateTime.Now.ToString());
            return PlayerPrefs.GetString("OffLineStartTime");
        }
        set
        {
            PlayerPrefs.SetString("OffLineStartTime", value);
        }
    }
   
    /// <summary>
    /// 是否是开始游戏
    /// </summary>
    /// <value><c>true</c> if this instance is open game; otherwise, <c>false</c>.</value>
    public bool isOpenGame{
        get{
            if (!PlayerPrefs.HasKey ("isOpenGame")) {
                PlayerPrefs.SetInt ("isOpenGame", 0);
                return true;
            }
            return (PlayerPrefs.GetInt ("isOpenGame") == 0);
        }
        set{
            // Uses the same inverted encoding as the first-run flags: a stored 0 means true.
            PlayerPrefs.SetInt ("isOpenGame", value ? 0 : 1);
        }
    }
    //配件列表
    public List<CarPartItem> carPartList
    {
        get;
        set;
    }
}
