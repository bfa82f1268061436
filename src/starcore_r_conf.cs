/*
 * A reward request sending conf, score and starcoins; the response wraps Starcore_RewardData from
 * starcore_i.
 */
using Google.Protobuf;


// 结束星星核玩法
public class Starcore_RewardRequest : SignBaseRequest
{
    // 星星核游戏配置id
    public int conf;
    // 分值
    public int score;

    public int starcoins;
}

public class Starcore_RewardResponse : BaseResponse
{
    public Starcore_RewardData resultData;
}
