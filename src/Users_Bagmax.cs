/*
 * A bag limit request with bag_max_conf marked PathParam(1); the response is empty.
 */
using Google.Protobuf;


// 扩充背包上限
public class Users_BagmaxResponse : BaseResponse
{

}

public class Users_BagmaxRequest : SignBaseRequest
{
    [PathParam(1)]
    public int bag_max_conf;
}
