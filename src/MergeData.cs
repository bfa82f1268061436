using System.Collections.Generic;

public class MergeData
{
    public int bag_max_conf; //背包上限
    /// <summary>
    /// Jagged so that more than one star soul currency can arrive together.
    /// </summary>
    public int[][] coins; //当前的金币数（兼容多种星魂）
    public List<UserItem> items; //道具集合
    public StarCoreGameInfo starCoreGame; //怪兽星魂合体游戏
    public string uid; //用户ID
    public int merged_conf; //合成得到的道具配置id
}
