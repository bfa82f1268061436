/*
 * Attribute whose constructor accepts a type and keeps nothing.
 */
using UnityEngine;
using System;
public class MonoPInvokeCallbackAttribute : Attribute
{//为了支持IOS向C回调需要用这个attribute来指定回调是C#方法
    public MonoPInvokeCallbackAttribute(Type type)
    {

    }
}
