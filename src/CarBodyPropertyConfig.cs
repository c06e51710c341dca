/*
 * Defines the JSON row for a car body part and the runtime CarBodyProperty built from it, which
 * adds a level-scaled power score. The row's StartNum becomes StarNum.
 */
using UnityEngine;
using UnityEngine.Networking;
public class CarBodyPropertyConfig
{
    public int Rarity;

    public int StartNum;

    public int Hp;

    public float Defence;

    public bool HasSkill;

    public int SkillTime;

    public int SkillCold;

    public int CostChip;

    public int CostCoinBase;

    public int CostCoin;

    public int HpUp;

    public float DefenceUp;
}

public class CarBodyProperty : PartProperty
{
    public int Hp;

    public float Defence;
    
    public int SkillTime;

    public int HpUp;

    public float DefenceUp;

    public CarBodyProperty(int Rarity ,int StarNum, int Hp, int HpUp , float Defence,float DefenceUp, bool HasSkill, int SkillTime, int SkillCold , int CostChip ,int BaseCostCoin , int CostCoin)
    {
        this.Rarity = Rarity;
        this.StarNum = StarNum;
        this.Hp = Hp;
        this.HpUp = HpUp;
        this.Defence = Defence;
        this.DefenceUp = DefenceUp;
        this.HasSkill = HasSkill;
        this.SkillTime = SkillTime;
        this.SkillCold = SkillCold;
        this.CostChip = CostChip;
        this.BaseCostCoin = BaseCostCoin;
        this.CostCoin = CostCoin;
		// Every body gets this skill name, including clones made by CloneProperty.
		this.SkillName = "God";
    }

    public override int ParSword(int level)
    {
        // Example: Hp 100, HpUp 10 and level 2 give 480; Defence 5.5 with DefenceUp 0.5 gives 6.5,
        // which Convert.ToInt16 rounds to even 6, adding 24 for a total of 504.
        var Num = (Hp + level*HpUp) * 4;
        
        Num += System.Convert.ToInt16((Defence + level * DefenceUp)) * 4;
        if(HasSkill)
        {
            // Adds 100 per unit returned by CarComponentManager.CheckSkillLevel for this level.
            Num += Singleton<CarComponentManager>.Instance.CheckSkillLevel(level) * 100;
        }
        return Num;
    }

    public static CarBodyProperty CloneProperty(CarBodyProperty body)
    {
        return new CarBodyProperty(body.Rarity, body.StarNum, body.Hp, body.HpUp, body.Defence, body.DefenceUp, body.HasSkill, body.SkillTime, body.SkillCold, body.CostChip, body.BaseCostCoin, body.CostCoin);
    }
}
