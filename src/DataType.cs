using UnityEngine;
using System.Collections; using System; using System.Collections.Generic;
/// <summary>
/// webapi 接收数据的基类
/// </summary>
public abstract class BaseResponse
{
    /// <summary>
    /// Defaults to false until set, so an unfilled reply reads as a failure.
    /// </summary>
    public bool success;  //访问是否成功
    public int statusCode;      //状态码
    public string message;  //返回信息
}


/// <summary>
/// Nothing here checks the sign-in values; unset fields stay null.
/// </summary>
public class AuthInfo
{
    public string uid;
    public string token;
    public string key;
}



/// <summary>
/// 协议书（包括用户协议、隐私协议）
/// </summary>
public class AgreementInfo
{
    /// <summary>
    /// 类型
    /// </summary>
    public int type;
    /// <summary>
    /// 内容
    /// </summary>
    public string content;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
}
