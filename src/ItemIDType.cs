/// <summary>
/// 按id区分的物品类别
/// </summary>
public enum ItemIDType
{
    Unknown,
    Coin,
    Drop,
    Item,
}
