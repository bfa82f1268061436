/*
 * Room creation keyed by site_id; the response's SiteRoomData holds the room number, gmt_expire
 * and a list of SiteRoomUser entries, each a UserInfo with an int state.
 */
using System.Collections.Generic;
using Google.Protobuf;


// 创建地图点房间
public class Sites_Room_CreateRequest : SignBaseRequest
{
    // 地图点ID
    public string site_id;
}

public class Sites_Room_CreateResponse : BaseResponse
{
	public SiteRoomData resultData;
}

public class SiteRoomData
{
    public int number;
    public int gmt_expire;
    public List<SiteRoomUser> users;
}

public class SiteRoomUser
{
    public UserInfo user;
    public int state;
}
