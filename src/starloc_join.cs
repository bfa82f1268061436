/*
 * A join request carrying star_id and items as one string; the response returns a
 * StarLocationInfo.
 */
using Google.Protobuf;


// 加入星位
public class Starloc_JoinRequest : SignBaseRequest
{
    // 星位ID
    public string star_id;
    // 道具合集，带有model_id，quantity字段
    public string items;
}

public class Starloc_JoinResponse : BaseResponse
{
    public StarLocationInfo resultData;
}
