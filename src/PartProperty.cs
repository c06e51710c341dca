/*
 * Defines the shared upgrade-cost and copy logic for car parts, with the weapon subtype adding
 * attack, crit and banana stats and a combat-power formula. The upgrade cost grows linearly with
 * level and is discounted for low levels. Weapon power combines crit, attack and, when the weapon
 * has a skill, a skill-level term.
 */
using UnityEngine;

/// <summary>
/// 配件属性类
/// </summary>
public abstract class PartProperty
{
    /// <summary>
    /// 获取配件评级
    /// </summary>
    public int Rarity;
    /// <summary>
    /// 获取配件星级
    /// </summary>
    public int StarNum;

  /// <summary>
  /// 是否有主动技能
  /// </summary>
    public bool HasSkill;
    /// <summary>
    /// 技能冷却时间
    /// </summary>
    public int SkillCold;
    /// <summary>
    /// 升级消耗碎片数
    /// </summary>
    public int CostChip;
    /// <summary>
    /// 升级消耗金币数
    /// </summary>
    public int CostCoin;

    /// <summary>
    /// Flat part of the upgrade cost; CostCoin is added once per level on top of it.
    /// </summary>
    public int BaseCostCoin;


    


    /// <summary>
    /// Skill key for the part; WeaponProperty sets it to "Banana" in its constructor.
    /// </summary>
    public string SkillName;
    /// <summary>
    /// 获取战力
    /// </summary>
    public abstract int ParSword(int level);
    /// <summary>
    /// 根据当前等级计算升级所需金币
    /// </summary>
    public int GetCostCoin(int level) {
        // Example: BaseCostCoin 100, CostCoin 10. Level 20 gives 300, halved to 150; level 60
        // gives 700 times 0.9, which is 630; level 120 pays the full 1300. The int cast drops
        // fractions.
        int cost = BaseCostCoin + level * CostCoin;
        if (level < 50) {
            return (int)(cost * 0.5f);
        }
        if(level < 100) {
            return (int)(cost * 0.9F);
        }
        return cost;
       
    }



    public object GetCopy() {
        // Shallow copy. The fields shown are value types or strings, so the copy shares no
        // changeable state with the original.
        return this.MemberwiseClone();
    }
}
/// <summary>
/// 武器属性配置
/// </summary>
public class WeaponProperty : PartProperty
{
    /// <summary>
    /// 获取香蕉数量
    /// </summary>
    public int BananaNum;
  
    /// <summary>
    /// 获取攻击力
    /// </summary>
    public int Attack;
   
    /// <summary>
    /// 获取暴击
    /// </summary>
    public float Crit;
   
    public int AttackUp;
    public float CritUp;

    public WeaponProperty(int Rarity, 
      int StarNum,
      int Attack,
      int AttackUp,
      float Crit,
      float CritUp,
      bool hasSkill,
      int BananaNum,
      int SkillCold,
      int CostChip,
      int BaseCostCoin,
      int CostCoin)
    {
        this.Rarity = Rarity;
        this.StarNum = StarNum;
        this.Attack = Attack;
        this.AttackUp = AttackUp;
        this.Crit = Crit;
        this.CritUp = CritUp;
        this.HasSkill = hasSkill;
        this.BananaNum = BananaNum;
        this.SkillCold = SkillCold;
        this.CostChip = CostChip;
        this.BaseCostCoin = BaseCostCoin;
        this.CostCoin = CostCoin;
        // Every weapon starts with the "Banana" skill name, whatever the row holds.
        this.SkillName = "Banana";
    }

    /// <summary>
    /// 计算武器战力
    /// </summary>
    public override int ParSword(int level)
    {
        int num = 0;
        // Crit is scaled to a percentage and weighted by 25. Convert.ToInt16 rounds to the nearest
        // whole number and throws above 32767. Example: Crit 0.05, CritUp 0.01, level 5 gives 10
        // times 25 = 250.
        num += System.Convert.ToInt16((Crit + level * CritUp) * 100) * 25;
        // Example: Attack 100, AttackUp 5, level 5 gives 125 times 10 = 1250, for a total of 1500
        // before any skill term.
        num += System.Convert.ToInt16(Attack + level * AttackUp) * 10;
        if (HasSkill)
        {
            // Adds 100 for each unit CheckSkillLevel returns for this level.
            num += CarComponentManager.Instance.CheckSkillLevel(level) *100;
        }
        return num;
    }

    /// <summary>
    /// Goes through the constructor, so SkillName is reset to "Banana" rather than copied, unlike
    /// GetCopy, which copies every field.
    /// </summary>
    public static WeaponProperty CloneProperty(WeaponProperty weapon)
    {
        return new WeaponProperty(weapon.Rarity,
                       weapon.StarNum,
                       weapon.Attack,
                       weapon.AttackUp,
                       weapon.Crit,
                       weapon.CritUp,
                       weapon.HasSkill,
                       weapon.BananaNum,
                       weapon.SkillCold,
                       weapon.CostChip,
                       weapon.BaseCostCoin,
                       weapon.CostCoin);
    }

}
