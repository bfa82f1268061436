/*
 * A purchase keyed by shop_conf_id; the response returns a single ItemInfo.
 */
using Google.Protobuf;


// 购买商店物品
public class Shop_Items_BuyRequest : SignBaseRequest
{
    // 商铺道具ID
    public int shop_conf_id;

}

public class Shop_Items_BuyResponse : BaseResponse
{
    public ItemInfo resultData;
}
