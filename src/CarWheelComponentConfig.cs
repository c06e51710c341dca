/*
 * Defines the JSON row for a wheel part, the runtime CarWheelProperty that scores it by level, and
 * the wheel table. The table groups rows into seven lists by Rarity and reads them by 1-based star
 * number, clamped to the last row. The score weighs speed-up heavily: up to 10000 points from it,
 * 25 per whole unit of health regeneration, and 100 per skill level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
public class CarWheelComponentConfig
{
    public int Rarity;

    public int StartNum;
    public float SpeedUpRatio;
    public float HpResumeDur;

    public float HpResumeNum;


    public bool HasSkill;
    public float SkillSpeed;
    public int SkillTime;

    public int SkillCold;

    public int CostChip;

    public int CostCoinBase;

    public int CostCoin;

    public float SpeedUpRatioUp;

    public float HpResumeNumUp;
}


public class CarWheelProperty : PartProperty
{
    public float SpeedUpRatio;

    public float SkillSpeed;

    public int SkillTime;
    
    public float HpResumeDur;

    public float HpResumeNum;
    
    public float SpeedUpRatioUp;

    public float HpResumeNumUp;

    public CarWheelProperty(int Rarity, int StarNum, float SpeedUpRatio ,float SpeedUpRatioUp, float HpResumeDur,
        float HpResumeNum, float HpResumeNumUp,
        bool hasSkill, float SkillSpeed, int SkillTime, int SkillCold , int CostChip , int BaseCostCoin , int CostCoin)
    {
        this.Rarity = Rarity;
        this.StarNum = StarNum;
        this.SpeedUpRatio = SpeedUpRatio;
        this.SpeedUpRatioUp = SpeedUpRatioUp;
        this.HpResumeDur = HpResumeDur;
        this.HpResumeNum = HpResumeNum;
        this.HpResumeNumUp = HpResumeNumUp;
        this.HasSkill = hasSkill;
        this.SkillSpeed = SkillSpeed;
        this.SkillTime = SkillTime;
        this.SkillCold = SkillCold;
        this.CostChip = CostChip;
        this.BaseCostCoin = BaseCostCoin;
        this.CostCoin = CostCoin;
		// Every wheel gets this skill name.
		this.SkillName = "SpeedUp";
    }

    public override int ParSword(int level)
    {
        var Num = 0;
        //方向盘加速会根据等级上限
        var initNum = System.Convert.ToInt16((SpeedUpRatio + level*SpeedUpRatioUp)*100);
        if (initNum > 100) initNum = 100;
        Num += initNum * 100;

        // Rounded to a whole number before weighting: HpResumeNum 2, HpResumeNumUp 0.5 and level 3
        // give 3.5, which rounds to even 4 for 100 points.
        Num += System.Convert.ToInt16(HpResumeNum + level*HpResumeNumUp) * 25;
        if (HasSkill)
        {
            Num += Singleton<CarComponentManager>.Instance.CheckSkillLevel(level) * 100;
        }
        return Num;
    }

}

public class GetCarWhellConfig : Singleton<GetCarWhellConfig>
{
    bool _hasInit;
    public void Init()
    {
        if (_hasInit)
            return;


        for (int i = 0; i < 7; i++)
        {
            _Configs.Add(new List<CarWheelProperty>());
        }
        TextAsset completeTextAsset = Resources.Load<TextAsset>(_configPath);
        if (completeTextAsset != null)
        {
            CarWheelComponentConfig[] AllData = SerializationUtil.FromJson<CarWheelComponentConfig[]>(completeTextAsset.bytes);
           
            if (AllData == null || AllData.Length == 0)
            {
                Debug.LogError("BacktipsData has errors !");
                
            }
            else
            {
                for (int i = 0; i < AllData.Length; i++)
                {
                    var data = AllData[i];
                    // Rarity must be 0 to 6; order within a list follows the file, so the Nth row
                    // of a rarity in the file serves star N.
                    _Configs[data.Rarity].Add(new CarWheelProperty(data.Rarity, data.StartNum,data.SpeedUpRatio,data.SpeedUpRatioUp, data.HpResumeDur, data.HpResumeNum, data.HpResumeNumUp,data.HasSkill, data.SkillSpeed, data.SkillTime, data.SkillCold , data.CostChip, data.CostCoinBase, data.CostCoin));
                }
            }
        }
        _hasInit = true;
    }

    public CarWheelProperty GetConfig(int Rarity, int StarNum)
    {
        Init();
        // StarNum 1 reads the first row of that rarity; anything past the end returns the last
        // row.
        StarNum--;
        if (StarNum > _Configs[Rarity].Count - 1)
            return _Configs[Rarity][_Configs[Rarity].Count - 1];
        return _Configs[Rarity][StarNum];
    }

    string _configPath = "Config/CarWheelComponentConfig";

    List<List<CarWheelProperty>> _Configs = new List<List<CarWheelProperty>>();
}
