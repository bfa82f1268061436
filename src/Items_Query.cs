/*
 * An item list query with no request fields returns ItemsInfo, and a merge query posts a list of
 * ItemData to get MergeInfo back. DiscardInfo holds one jagged int array.
 */
using System.Collections.Generic;
using Google.Protobuf;

// 查询道具列表
public class Items_QueryRequest : BaseRequest
{
   
}

public class Items_QueryResponse : BaseResponse
{
    public ItemsInfo resultData;
}

public class Items_Merge_QueryResponse : BaseResponse
{
    public MergeInfo resultData;
}

public class Items_Merge_QueryRequest : SignBaseRequest
{
    public List<ItemData> items_json;
}

public class DiscardInfo
{
    public int[][] discard;
}
