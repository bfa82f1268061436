using Google.Protobuf;


// 选中星位
public class Starloc_SelectRequest : BaseRequest
{
    /// <summary>
    /// Unsigned, unlike Join.
    /// </summary>
    public string star_id;
}

/// <summary>
/// 返回Star_Select，防止命名冲突
/// </summary>
public class Star_SelectResponse : BaseResponse
{
}
