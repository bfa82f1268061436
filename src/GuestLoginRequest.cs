/*
 * A login-tagged request carrying randomId; SignStr returns an empty string and ResetSignStr does
 * nothing.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;

[RequestType("login")]
public class GuestLoginRequest : Sign
{
    public string randomId;

    public string SignStr()
    {
        return "";
    }

    public void ResetSignStr()
    {

    }
}
