/// <summary>
/// One equipped part as OperatDB reads it from the database: its row ID in the part table, the
/// handbook PartID, rarity, star level and part type (0 body, 1 weapon, 2 wheel).
/// </summary>
public struct CarPartModel
{
    public int ID;
    public int PartID;
    public int Rarity;
    public int StarNum;
    public int PartType;
}
