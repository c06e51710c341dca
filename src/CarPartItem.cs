using UnityEngine;

public class CarPartItem 
{
    /// <summary>
    /// Starts at -1 until a pool object ID is set.
    /// </summary>
    public int ID = -1;  //GameObjectPool里的物体ID
    public int PartID;   //配件ID
    public int Rarity; 
    public int StarNum;
    public int Num;
    public int PartType;    //1：轮子 2：车身
}
