/*
 * A claim request whose mail ids travel in one string; the response is empty.
 */
using Google.Protobuf;


// 领取邮件奖励
public class Mails_RewardRequest : SignBaseRequest
{
    // ID列表，格式为[1,2,3]
    public string user_mail_ids;
}

public class Mails_RewardResponse : BaseResponse
{
}
