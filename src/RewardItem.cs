/// <summary>
/// Holds one reward: a numeric item id, a quantity and a string id.
/// </summary>
public class RewardItem
{
    public int item_id;
    public int item_qty;
    public string user_item_id;
}
