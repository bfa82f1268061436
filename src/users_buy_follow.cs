/*
 * A request sending follower_maxid and uid; the response has no fields.
 */
using Google.Protobuf;


// 购买关注人几率
public class Users_BuyFollowRequest : SignBaseRequest
{
    public int follower_maxid;
    public string uid;
}

public class Users_BuyFollowResponse : BaseResponse
{
}
