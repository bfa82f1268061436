/*
 * Connects WeChat Pay and Alipay to the Android MainActivity class in this app's package.
 * wechatPay and aliPay pass order data to that class's static methods. WXPayResult and
 * ALiPayResult receive the results and forward a broadcast to the Lua EventManager. Instance and
 * Jc are both created lazily on first access.
 */
using LuaFramework;
using UnityEngine;

public class AndroidPayManager : MonoBehaviour
{

    private static AndroidPayManager instance;

    private AndroidJavaClass jc;

    public static AndroidPayManager Instance
    {
        get
        {
            // The component sits on the GameObject named GameManager. It is fetched there, or
            // added when absent, so later calls reuse the same instance.
            if (instance == null)
            {
                GameObject go = GameObject.Find("GameManager");
                instance = go.GetComponent<AndroidPayManager>();
                if (instance == null)
                {
                    instance = go.AddComponent<AndroidPayManager>();
                }
            }
            return instance;
        }
    }

    public AndroidJavaClass Jc
    {
        get
        {
            // Created once per instance, from the app identifier followed by .MainActivity.
            if (jc == null)
            {
                string packageName = Application.identifier;
                jc = new AndroidJavaClass(packageName + ".MainActivity");//类所在的包名/类的路径
            }
            return jc;
        }
    }

    public void wechatPay(string mch_id, string prepayId, string nonceStr, string timeStamp, string sign)
    {
        LogManager.DebugLogError("prepayId:" + prepayId + "  nonceStr:" + nonceStr + "  timeStamp:" + timeStamp);
        Jc.CallStatic("wechatPay", mch_id, prepayId, nonceStr, timeStamp, sign);
    }

    public void WXPayResult(string errcode)
    {
        LogManager.DebugLogError("微信支付结果：" + errcode);

        //支付过程通知
        Util.CallMethod("EventManager", "Brocast", "PRODUCT_PURCHASED_WECHAT");
    }

    public void aliPay(string orderInfo)
    {
        Jc.CallStatic("aliPay", orderInfo);
    }

    public void ALiPayResult(string result)
    {
        LogManager.DebugLogError("微信支付结果：" + result);

        //支付过程通知
        Util.CallMethod("EventManager", "Brocast", "PRODUCT_PURCHASED_WECHAT", result);
    }

}
