/*
 * An end request carrying site_id, number and score; the response has no fields.
 */
using Google.Protobuf;


// 结束星星核玩法
public class Sites_EndRequest : SignBaseRequest
{
    // 地图点ID
    public string site_id;
    public int number;
    // 星星核游戏内分值
    public int score;
}

// 地图点单机模式结束星星核玩法
public class Sites_EndResponse : BaseResponse
{
}
