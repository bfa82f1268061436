public class ItemData
{
    /// <summary>
    /// The item id is a string here, not an int.
    /// </summary>
    public string id; //道具ID
    public int quantity; //数量
}
