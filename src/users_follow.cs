/*
 * A follow request keyed by to_uid; the response carries a UserInfo.
 */
using Google.Protobuf;


// 关注用户
public class Users_FollowRequest : SignBaseRequest
{
    //被关注人的uid
    public string to_uid;
}

public class Users_FollowResponse : BaseResponse
{
    //返回好友的信息
    public UserInfo resultData;
}
