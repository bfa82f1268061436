/// <summary>
/// 院系（五行）
/// </summary>
public enum School
{
    Gold = 1,
    Wood = 2,
    Water = 3,
    Fire = 4,
    Earth = 5,
    Unknown,
}
