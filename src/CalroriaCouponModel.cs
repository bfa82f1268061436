/// <summary>
/// Plain data holders with public fields and no logic: a coupon's text details and school number,
/// plus its location as a nested Region.
/// </summary>
public class CouponInfo
{
    public string id;
    public string title;
    public string content;
    public string address;
    public string count_desc;
    public string time_desc;
    public string pic1_desc;
    public string pic2_desc;
    public string sponsor;
    public string copyright;
    public int school;
    public Region region;
}

/// <summary>
/// Each region carries its own id, a parent_id, a level and its name in three forms.
/// </summary>
public class Region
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
