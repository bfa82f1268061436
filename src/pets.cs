/*
 * A request carrying breed, lat, lng and username; the response returns a UserInfo.
 */
using System;
using Google.Protobuf;


// 抽宠物
public class PetsRequest : SignBaseRequest
{
    // 宠物品种
    public int breed;
    // 纬度
    public Double lat;
    // 经度
    public Double lng;
    // 用户名
    public string username;
}

public class PetsResponse : BaseResponse
{
    public UserInfo resultData;
}
