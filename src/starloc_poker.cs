/*
 * A match request carrying energy, item_ids and star_id; the response returns a
 * StarLocationMatchInfo.
 */
using Google.Protobuf;


// 星位比赛
public class Starloc_PokerRequest : SignBaseRequest
{
	public int energy;
	//所有已选卡牌的user_item_id
	public string item_ids;
	//星位ID
	public string star_id;
}

public class Starloc_PokerResponse : BaseResponse
{
	public StarLocationMatchInfo resultData;
}
