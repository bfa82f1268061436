/// <summary>
/// The client's address as seen from outside, together with the port.
/// </summary>
public class IPInfo
{
    public string public_ip; //公网IP
    public int port; //端口
}
