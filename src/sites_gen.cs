/*
 * Sends a list of SitesGenData and gets back SitesData entries, which inherit conf, box_conf and
 * loc and add id, finish_stamp, available, a CouponInfo campaign, gmt_delete and dropped.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;


// 生成地图点
public class Sites_GenRequest : SignBaseRequest
{
    public List<SitesGenData> sites_json;
}

public class Sites_GenResponse : BaseResponse
{
    public List<SitesData> resultData;
}

public class SitesGenData
{
    public int conf;
    public int box_conf;
    /// <summary>
    /// The site's coordinates, as an array of numbers.
    /// </summary>
    public Double[] loc;
}

public class SitesData : SitesGenData
{
    public string id;
    public int finish_stamp;
    public bool available;
    public CouponInfo campaign;
    public string gmt_delete;
    public int[][] dropped;

}
