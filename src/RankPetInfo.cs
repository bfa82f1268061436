/// <summary>
/// One leaderboard row for a pet, with the owner's details in user.
/// </summary>
public class RankPetInfo
{
    public string name; //巡护精灵名称
    public string birthday; //生日
    public int bread; //类型
    public int star; //星星
    public int total_star; //总星星
    public UserInfo user; //用户信息
}
