/*
 * A start request keyed by conf; the response lists coins as int arrays. Starcore_RewardData, used
 * by the reward response, has the same coins shape plus a StarCoreGameInfo.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 开始星星核玩法
public class Starcore_StartRequest : SignBaseRequest
{
    // 星星核游戏配置id
    public int conf;
}

public class Starcore_StartResponse : BaseResponse
{
    public Starcore_StartData resultData;
}

public class Starcore_StartData
{
    public List<int[]> coins;
}

public class Starcore_RewardData
{
    //[道具model_id 道具数量]
    public List<int[]> coins;
    public StarCoreGameInfo starCoreGame;
}
