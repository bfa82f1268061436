/*
 * A coin spend request carrying coin_id, num and type; the response returns a UserInfo.
 */
using Google.Protobuf;


// 消耗金币
public class users_consumeCoinRequest : SignBaseRequest
{

    // 颜色 0-金币，3-钻石
    public int coin_id;
    // 数量
    public int num;
    // 子分类，consume接口没有用
    public int type;
}

public class users_consumeCoinResponse : BaseResponse
{
    public UserInfo resultData;
}
