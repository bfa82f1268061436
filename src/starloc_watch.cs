/*
 * A request naming a star id and a star_uid; the response has no fields.
 */
using Google.Protobuf;


// 自动完成比赛
public class Starloc_WatchRequest : SignBaseRequest
{
	// 星位ID
	public string star_id;
	// 星主ID
	public string star_uid;
}

public class Starloc_WatchResponse : BaseResponse
{
}
