/*
 * A query keyed by a type string; the response wraps an AgreementInfo.
 */
using Google.Protobuf;


// 查询协议
public class Agreements_QueryRequest : BaseResponse
{
    public string type;
}

public class Agreements_QueryResponse : BaseResponse
{
    public AgreementInfo resultData;
}
