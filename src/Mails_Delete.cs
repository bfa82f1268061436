/*
 * A delete request whose mail ids travel in one string; the response is empty.
 */
using Google.Protobuf;


// 删除邮件
public class Mails_DeleteRequest : SignBaseRequest
{
    //id格式为user_mail_id列表，格式为[1,2,3]
    public string user_mail_ids;
}

public class Mails_DeleteResponse : BaseResponse
{
}
