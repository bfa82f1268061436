/*
 * A merge request carrying a list of ItemData; the response wraps MergeData.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 合成
public class Items_Merge_Response : BaseResponse
{
    public MergeData resultData;
}

public class Items_Merge_Request : SignBaseRequest
{
    public List<ItemData> items_json;
}
