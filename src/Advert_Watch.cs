/*
 * A request carrying type, site_id and room_id, paired with a response that has no fields.
 */
using Google.Protobuf;


// 观看广告
public class Advert_WatchRequest : SignBaseRequest
{
    // 类型: 0-通用，1-点击抽卡按钮，2-点击IP按钮，3-点击抽卡结果详情，4-赠送金币
    public int type;

    // 地图点ID
    public string site_id;
    // 星星房间ID
    public int room_id;
}

public class Advert_WatchResponse : BaseResponse
{
}
