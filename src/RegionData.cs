/// <summary>
/// Plain data record for one region, linked to its parent through parent_id.
/// </summary>
public class RegionData
{
    public int id;
    public int parent_id;
    public string path;
    public int level;
    public string name_zh_cn;
    public string name_en_us;
    public string name_pinyin;
    public string code;
}
