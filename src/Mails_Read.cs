/*
 * A read request keyed by user_mail_id; the response wraps a MailInfo.
 */
using Google.Protobuf;


// 读取邮件
public class Mails_ReadRequest : SignBaseRequest
{
    public string user_mail_id;
}

public class Mails_ReadResponse : BaseResponse
{
    // –> 邮件具体信息
    public MailInfo resultData;
}
