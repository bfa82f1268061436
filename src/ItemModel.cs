using System.Collections.Generic;

/// <summary>
/// Item对象
/// </summary>
public class Item
{
    /// <summary>
    /// Keep field names unchanged; they are matched by name to the server's JSON keys.
    /// </summary>
    public int id;//唯一id
    public string item_id;
    public string name;//名字
    /// <summary>
    /// 属性buff
    /// </summary>
    public List<Buffs> buffs;
    /// <summary>
    /// 类型
    /// </summary>
    public int type;
    /// <summary>
    /// 道具类型
    /// </summary>
    public int sub_type;
    public string occ_restricts;
    /// <summary>
    /// 可叠加数量
    /// </summary>
    public int stack;
    /// <summary>
    /// 道具价格
    /// </summary>
    public int gold;
    /// <summary>
    /// 代币价格
    /// </summary>
    public int price_coins;
    public string icon;//图片
    public int add_value;
    public int add_value_type;
    public int quality;//品质
    public string desc;//描述
}
/// <summary>
/// 属性buff
/// </summary>
public class Buffs 
{
    /// <summary>
    /// 属性类型
    /// </summary>
    public int type;
    /// <summary>
    /// Read value only together with the type above.
    /// </summary>
    public int value;//属性值
}
