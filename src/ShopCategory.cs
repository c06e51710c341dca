/// <summary>
/// What a shop card (ShopItemMgr) sells.
/// </summary>
public enum ShopCategory
{
    Coin,
    Coin_1,
    Coin_2,
    Diamond,
    Prop,
    box
}
