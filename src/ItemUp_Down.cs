/*
 * Equip and unequip requests, each naming one user item and one user pet; both responses carry no
 * fields.
 */
using Google.Protobuf;

// 道具装备
public class Equip_DownRequest : SignBaseRequest
{
    public string user_item_id;
    public string user_pet_id;
}

public class Equip_DownResponse : BaseResponse
{
}

public class Equip_UpRequest : SignBaseRequest
{
    public string user_item_id;
    public string user_pet_id;
}

public class Equip_UpResponse : BaseResponse
{
}
