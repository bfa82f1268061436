/// <summary>
/// Holds public fields for one equipment record, with no methods and no checks on any value.
/// </summary>
public class Equipment
{
    public int id;
    public int seq_id;
    public string name;
    public int type;
    public int body_part;//安放位置
    public string icon;
    public string model;
    public string desc;
    public string action;
    public int price_coins;
    public int basic_lv;//基础级别
    public int lvup_id;//提升id
    public PetDNA dna;//宠物dna
}
