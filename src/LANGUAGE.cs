/// <summary>
/// 语言id：1 简体中文，2 繁体中文，3 英文
/// </summary>
public enum LANGUAGE
{
    zh_cn = 1,
    CN = 1,
    zh_tc = 2,
    en_us = 3,
}
