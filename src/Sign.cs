/// <summary>
/// 需要签名的请求：SignStr 给出要附加的签名串
/// </summary>
public interface Sign
{
    string SignStr();
    void ResetSignStr();
}
