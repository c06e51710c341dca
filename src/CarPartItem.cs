using UnityEngine;

public class CarPartItem 
{
    /// <summary>
    /// Starts at -1 until the part's row ID in its part table is set.
    /// </summary>
    public int ID = -1;  //部件表里的记录ID
    public int PartID;   //配件ID
    public int Rarity; 
    public int StarNum;
    public int Num;
    public int PartType;    //0：车身 1：武器 2：轮子
}
