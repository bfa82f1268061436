/*
 * An item-use request carrying a quantity, with user_item_id marked PathParam(1); the response
 * lists RewardItem entries.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 使用道具
public class Items_UseRequest : SignBaseRequest
{
    [PathParam(1)]
    public string user_item_id;
    public int quantity;

}

public class Items_UseResponse : BaseResponse
{
    public List<RewardItem> resultData;

}
