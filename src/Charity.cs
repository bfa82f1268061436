/*
 * A query with no fields whose response carries a single int.
 */
using Google.Protobuf;


// 查询慈善信息
public class System_CharityRequest : BaseRequest
{

}

public class System_CharityResponse : BaseResponse
{
    public int resultData;
}
