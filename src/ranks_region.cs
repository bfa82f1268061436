/*
 * A region leaderboard query with page bounds, a region id and pageSize defaulting to 10. The
 * response data holds the user's own rank, page_number, total_count, refresh_ts, the ranked pets
 * and star sites.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 查询排行榜
public class Ranks_RegionRequest : BaseRequest
{
    // 分页头
    public int pageStart;
    // 分页尾
    public int pageEnd;
    // 区域ID
    public int regionId;
    // 分页大小
    public int pageSize = 10;
}

public class Ranks_RegionResponse : BaseResponse
{
    public Ranks_RegionData resultData;
}

public class Ranks_RegionData
{
    public int user_rank;
    public int page_number;
    public int total_count;
    public int refresh_ts;
    public List<RankPetInfo> rank;
    public List<StarLocationInfo> star_sites;
}
