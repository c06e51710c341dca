using UnityEngine;

/// <summary>
/// PartType uses the same codes as CarPartItem.
/// </summary>
public class CarPartHandBook 
{
    public int ID;    //配件ID

    public string Name;
    public int Rarity;
    public int StarNum;
    public int UnLock;
    public int PartType;    //1：轮子 2：车身
}
