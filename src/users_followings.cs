/*
 * A paged followings list, with pageSize defaulting to 10, returns a FollowingList; a username
 * search returns OtherInfo, mirroring the follower types.
 */
using Google.Protobuf;


// 查看关注列表
public class Users_FollowingsRequest : BaseRequest
{
    // 页码，起始为1
    public int pageNumber;
    // 页大小
    public int pageSize = 10;
}

public class User_FollowingsResponse : BaseResponse
{
    // user_pets信息大小为4的用户信息列表
    public FollowingList resultData;
}

public class Users_Followings_SearchRequest : BaseRequest
{
    //用户名搜索
    public string username;
}

public class User_Followings_SearchResponse : BaseResponse
{
    public OtherInfo resultData;
}
