/*
 * A box-opening request keyed by site_id; the response has no fields.
 */
using Google.Protobuf;


// 开启宝箱
public class Sites_OpenboxRequest : SignBaseRequest
{
    // 地图点ID
    public string site_id;
}

public class Sites_OpenboxResponse : BaseResponse
{
}
