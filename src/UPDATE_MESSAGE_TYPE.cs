/// <summary>
/// 更新进度消息类型
/// </summary>
public enum UPDATE_MESSAGE_TYPE
{
    UpdatingResources = 1,
    ExtractAddition = 2,
}
