/*
 * A request carrying a single name field; the response has no fields.
 */
using Google.Protobuf;

public class Realname_ManualcertRequest : SignBaseRequest
{
    // 姓名
    public string name;
}

public class Realname_ManualcertResponse : BaseResponse
{
}
