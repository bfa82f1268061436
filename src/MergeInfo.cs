/// <summary>
/// Field names match the server's keys. Renaming a field stops it from being filled.
/// </summary>
public class MergeInfo
{
    public int chance; //是否可以不减对应体力继续合并，1可以，0不可以
    public int[][] consume; //继续合并需要消耗的道具
    public int[] merged_brill; //合并成功后的亮度和颜色
    public int merged_quality; //合并成功后的品质
    public string fail_message; //失败消息
}
