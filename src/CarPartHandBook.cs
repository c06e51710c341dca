/*
 * Plain data record of a car part's identity, rarity, stars and type.
 */
using UnityEngine;

public class CarPartHandBook 
{
    public int ID;    //配件ID

    public string Name;
    public int Rarity;
    public int StarNum;
    public int UnLock;
    public int PartType;    //0：车身 1：武器 2：轮子
}
