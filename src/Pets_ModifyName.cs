/*
 * A rename request carrying pet_name, uid and user_pet_id; the response returns a UserInfo.
 */
using Google.Protobuf;


// 修改宠物昵称，根据Id
public class Pets_ModifyNameRequest : SignBaseRequest
{
    // 宠物昵称
    public string pet_name;
    // 用户ID
    public string uid;
    // 卡片主键
    public string user_pet_id;
}

public class Pets_ModifyNameResponse : BaseResponse
{
    public UserInfo resultData;
}
