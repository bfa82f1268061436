/*
 * A paged mail query with pageSize defaulting to 10; the response wraps a MailList.
 */
using Google.Protobuf;

// 查询邮件
public class Mails_QueryRequest : BaseRequest
{
    public int pageNumber;
    public int pageSize = 10;
}

public class Mails_QueryResponse : BaseResponse
{
    // 邮件信息列表
    public MailList resultData;
}
