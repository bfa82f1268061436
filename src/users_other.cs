/*
 * A lookup keyed by other_uid; the response wraps a PersonalUserInfo rather than a UserInfo.
 */
using Google.Protobuf;


// 查看某一用户信息，Base以获取地图点和区域ID
public class Users_OtherRequest : BaseRequest
{
    // 其他用户UID
    public string other_uid;
}

public class User_OtherResponse : BaseResponse
{
	public PersonalUserInfo resultData;
}
