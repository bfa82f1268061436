/// <summary>
/// Public fields for one item entry with no behavior; brill and the strings start null.
/// </summary>
public class UserItem
{
    public int conf;
    public string id;
    public int quantity;
    public int quality;

    public int school;
    public int score;
    public int type;
    public string uid;
    public int[] brill;

    public int cd;
    public int merged;
}
