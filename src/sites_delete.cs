/*
 * A delete request naming one site_id; the response has no fields.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;


// 删除地图点
public class Sites_deleteRequest : SignBaseRequest
{
    // 地图点ID
    public string site_id;

}

public class Sites_deleteResponse : BaseResponse
{
}
