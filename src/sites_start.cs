/*
 * A start request carrying site_id and number; the response has no fields.
 */
using Google.Protobuf;


// 开始星星核玩法
public class Sites_StartRequest : SignBaseRequest
{
    // 地图点ID
    public string site_id;
    public int number;
}

// 地图点单机模式开始星星核玩法
public class Sites_StartResponse : BaseResponse
{
}
