/*
 * A reward claim keyed by site_id; its result, mapRewardItem, extends UserItem with a
 * user_mail_id.
 */
using Google.Protobuf;


// 领取星星核奖励
public class Sites_RewardRequest : SignBaseRequest
{
    // 地图点ID
    public string site_id;
}

public class Sites_RewardResponse : BaseResponse
{
    public mapRewardItem resultData;
}

public class mapRewardItem : UserItem
{
    // 发给用户映射记录id
    public string user_mail_id;
}
