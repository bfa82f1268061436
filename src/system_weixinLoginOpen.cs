/*
 * A query sending an int device; the response carries a single bool flag.
 */
using Google.Protobuf;


// 查询微信登录开启情况
public class System_CheckWeixinLoginOpenRequest : BaseRequest
{
    public int device;
}

public class System_CheckWeixinLoginOpenResponse : BaseResponse
{
    // 0–关闭，1–开启
    public bool resultData;
}
