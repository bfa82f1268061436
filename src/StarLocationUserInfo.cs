/// <summary>
/// 星主
/// </summary>
public class StarLocationUserInfo
{
	/// <summary>
	/// The fields match StarLocationUserData in Model_StarLocation_Match one for one.
	/// </summary>
	public UserInfo user;
	public int pop;
	public UserItem[] items;
	public System.Collections.Generic.List<System.Collections.Generic.List<UserItem>> history_items;
	public int[] history_brills;
}
