/*
 * A site query by lat and lng with limit defaulting to 20; the response is a list of SitesData.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;


// 查询地图点
public class Sites_QueryRequest : BaseRequest
{
    // 纬度
    public Double lat;
    // 经度
    public Double lng;
    // 查询数量
    public int limit = 20;

}

public class Sites_QueryResponse : BaseResponse
{
    public List<SitesData> resultData;

}
