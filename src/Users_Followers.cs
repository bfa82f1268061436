/*
 * A paged follower list, with pageSize defaulting to 10, returns a FollowingList (the same result
 * type the followings query uses); a username search returns OtherInfo.
 */
using Google.Protobuf;


// 查看粉丝列表
public class Users_FollowersRequest : BaseRequest
{
    // 页码，起始为1
    public int pageNumber;
    // 页大小
    public int pageSize = 10;

}

public class User_FollowersResponse : BaseResponse
{
    // user_pets信息大小为4的用户信息列表
    public FollowingList resultData;
}

public class Users_Followers_SearchRequest : BaseRequest
{
    //用户名搜索
    public string username;
}

public class Users_Followers_SearchResponse : BaseResponse
{
    public OtherInfo resultData;
}
