/*
 * A campaign status query with no fields returns CouponInfo, and a lottery request keyed by
 * campaign_id returns a LotteryResult.
 */
using Google.Protobuf;


// 转盘领取奖励的状态
public class Campaigns_QueryRequest : BaseRequest
{

}

public class Campaigns_QueryResponse : BaseResponse
{
    public CouponInfo resultData;
}

public class Campaigns_LotteryRequest : SignBaseRequest
{
    public string campaign_id;

}

public class Campaigns_LotteryResponse : BaseResponse
{
    public LotteryResult resultData;

}
