/*
 * Match result data: each side's items, star counts, brill totals and cooldown timestamps, the
 * finished and success flags, and nested per-round brill lists. Both players are held as
 * StarLocationUserData, which pairs a UserInfo with pop, current items, nested item history and
 * history_brills.
 */
using System.Collections.Generic;

//星位比赛结果
public class StarLocationMatchInfo
{
    public ItemInfo[] winner_items;
    public ItemInfo[] challenger_items;
    public int winner_star;
    public int challenger_star;
    public bool finished;//是否完成了比赛

    public bool success;//是否挑战成功
    /// <summary>
    /// 体力都放在数组最后一位
    /// </summary>
    public List<List<int>> brills;//每回合的总能量
    public List<List<int>> chall_buff_brills;//每回合挑战者的buff信息
    public int winner_brill;
    public int challenger_brill;
    /// <summary>
    /// 精灵结算后冷却结束的时间戳
    /// </summary>
    public int challenger_cd;
    public int winner_cd;
    public StarLocationUserData challenger;
    public StarLocationUserData winner;
}

public class StarLocationUserData
{
    public UserInfo user;
    public int pop;
    public UserItem[] items;
    public List<List<UserItem>> history_items;
    public int[] history_brills;
}
