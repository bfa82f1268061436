/// <summary>
/// 货币类型（即货币配置表的id）
/// </summary>
public enum CoinType
{
    Strength = 1,
    Gold = 2,
    Star = 3,
    Key = 4,
}
