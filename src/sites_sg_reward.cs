/*
 * A reward request keyed by conf alone; the response returns one UserItem.
 */
using Google.Protobuf;

/// <summary>
/// 领取星星核单机模拟奖励
/// </summary>
public class Sites_Sg_RewardRequest : SignBaseRequest
{
    public int conf;
}

public class Sites_Sg_RewardResponse : BaseResponse
{
    public UserItem resultData;
}
