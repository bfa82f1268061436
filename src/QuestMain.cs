/*
 * Names the quest target ids and forwards progress on them to the Lua event system.
 */
using LuaInterface;
using UnityEngine;
using LuaFramework;

public class QuestMain : MonoBehaviour
{
    public enum QuestTarget
    {
        CLoction = 1001,          //寻找地点次数
        Treasure = 1002,          //寻找宝藏次数
        CostGold = 1003,          //消耗金豆数量
        VisitFriend = 1004,       //拜访好友次数
        Learn = 1005,             //进入修行的次数
        ChangeSchool = 1006,      //转学次数
        Tour = 1007,              //发起研学次数

        ShopBuy = 1014,           //商店购买次数
        Starcore = 1009,          //星核充能
        StarLoc = 1010,           //星能有效定位次数
        Retry = 1011,             //星能引导定位重新出发
        Search = 1012,            //搜索道具

        TreasureBox = 1013,       //星座祈福
        StarcoreBuy = 1015,       //星核购买
        Merge = 1016,             //宝物融合
        NPCWomen = 1017,          //亲和女生
        NPC = 1018,               //亲和NPC

        MagicBox = 1019,          //魔法开箱
        ShareFriend = 1021,       //分享好友
        exchange = 1021,          //兑换
    }
    //数量，参数
    public static void Do(QuestTarget target, int num, int param = 0)
    {
        // The target is sent as its int id, e.g. Do(QuestTarget.ShareFriend, 1) broadcasts
        // "DO_TASK_BY_TARGET" with 1021, 1, 0. ShareFriend and exchange both have the value 1021,
        // so either name sends the same id.
        Util.CallMethod("EventManager", "Brocast", "DO_TASK_BY_TARGET", (int)target, num, param);
    }
}
