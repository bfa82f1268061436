/*
 * A user info request with no fields; the response wraps one UserInfo.
 */
using Google.Protobuf;


// 查看用户基本信息
public class Users_InfoRequest : BaseRequest
{

}

public class Users_InfoResponse : BaseResponse
{
    public UserInfo resultData;
}
