using System.Collections.Generic;
/// <summary>
/// 用户详细信息
/// </summary>
public class UserInfo
{
    /// <summary>
    /// Nested records such as location, pets and real_name_cert stay null when the reply omits
    /// them.
    /// </summary>
    public string uid;
    public string username;
    public LocationInfo location;//位置信息
    public int novice_conf;//新手ID
    public List<PetInfo> pets;//宠物信息
    public int gender;//性别
    public string avatar;//头像
    public int[] advert_num;//可看广告数
    public int[] shop_num;//可做商店任务数
    public int advert_created;//最近一次广告活动
    /// <summary>
    /// Each coins entry is its own int array; check its length before indexing.
    /// </summary>
    public List<int[]> coins;//代币
    public int buff1_ts;
    public int follower_max;
    public int bag_max_conf;//背包容量阶段
    public int status;//状态
    public int level;//等级
    /// <summary>
    /// props has the same list-of-arrays shape as coins and needs the same length check.
    /// </summary>
    public List<int[]> props;//属性
    public StarCoreGameInfo starCoreGame;
    /// <summary>
    /// 身份认证
    /// </summary>
    public IdentityVerification real_name_cert;
    public int[] boss;
}
/// <summary>
/// 宠物详细信息
/// </summary>
public class PetInfo 
{
    public string id;//唯一ID
    public string uid;// 宠物主人,
    public string name;// 名字,
    public string birthday;// 生日,
    public int breed;// 类型,
    public int star;// 星级,
    public int total_star;// 总星级
}
/// <summary>
/// 位置信息
/// </summary>
public class LocationInfo 
{
    /// <summary>
    /// loc can be null or short; check its length before indexing.
    /// </summary>
    public double[] loc;
    public string nation;//国家名字
    public string province;//省份名字
    public string city;//城市名字
    public string district;//县区名字
    public int[] regionPath;
}
/// <summary>
/// 道具信息(对方公开)
/// </summary>
public class ItemInfo
{
    public string id;//uid,
    public int conf;// 配置文件ID,
    public int quantity;// 数量 ,
    public int score;// 分数 ,
    public int type;// 类型
}
/// <summary>
/// 玩家信息(对方公开)
/// </summary>
public class OtherInfo
{
    public string uid;//唯一ID
    public string username;//用户名
    public string petname;//宠物名字
    public int pet_star;//宠物星级
    public int pet_breed;//宠物类型
    public bool online;//在线状态
    public int status;//状态
    public int user_status;//用户状态
    public string avatar;//用户图片
    public int curr_match_set;//当前匹配ID
}
/// <summary>
/// 邮箱信息
/// </summary>
public class MailInfo
{
    public string id;//唯一ID
    public string content;//内容
    public int gmt_created;//创建时间
    public int gmt_expire;//过期时间
    public bool public_mail;
    public bool read;//是否已读
    /// <summary>
    /// rewards is jagged: each row is its own array and rows may differ in length.
    /// </summary>
    public int[][] rewards;//奖励信息
    public int status;//状态
    public int type;//类型
    public string title;//标题
}
