/*
 * A query keyed by parent_id; the response is an array of RegionData.
 */
using Google.Protobuf;

// 查询区域上级
public class Regions_Parent_QueryRequest : BaseRequest
{
    // 父级区域ID
    public int parent_id;
}

public class Regions_Parent_QueryResponse : BaseResponse
{
    public RegionData[] resultData;
}
