/*
 * An unfollow request keyed by to_uid; like the follow response, the response wraps a UserInfo.
 */
using Google.Protobuf;


// 取消关注用户
public class Users_UnfollowRequest : SignBaseRequest
{
    //被关注的那个人的uid
    public string to_uid;
}

public class User_UnfollowResponse : BaseResponse
{
    //返回人物信息
    public UserInfo resultData;
}
