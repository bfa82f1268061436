/*
 * A request with no fields whose response wraps an IPInfo value.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;

public class System_Server_ImRequest : BaseRequest
{

}

public class System_Server_ImResponse : BaseResponse
{
    public IPInfo resultData;
}
