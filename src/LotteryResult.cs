/// <summary>
/// Check type first: -1 means nothing was drawn, so coupon and item may carry nothing.
/// </summary>
public class LotteryResult
{
    public int type; //年兽光球召唤抽中的类型，-1为没中，0为奖券（保留），1为道具
    public string coupon; //召唤券数量
    public ItemInfo item; //抽中的道具信息
}
