/*
 * A sell request whose items_json list is marked PathParam(1); the response is a jagged int array.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 出售道具
public class Items_SellRequest : SignBaseRequest
{
    [PathParam(1)]
    public List<ItemData> items_json;
}

public class Items_SellResponse : BaseResponse
{
    public int[][] resultData;
}
