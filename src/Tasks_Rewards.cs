/*
 * A reward claim keyed by task_id; the response is a list of RewardItem.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 领取每日任务奖励
public class Tasks_RewardsRequest : SignBaseRequest
{
    // 每日任务ID
    public int task_id;
}

public class Tasks_RewardsResponse : BaseResponse
{
    // 奖励数组
    public List<RewardItem> resultData;
}
