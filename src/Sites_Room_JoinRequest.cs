using Google.Protobuf;


// 加入星星房间
public class Sites_Room_JoinRequest : SignBaseRequest
{
    // 地图点ID
    public string site_id;
    // 房间号
    public int number;
}
