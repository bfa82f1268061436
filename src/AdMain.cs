/*
 * Shows an interstitial ad and relays its callbacks: ShowVideo stores the caller's action in a
 * static field, then asks Ads.InterstitialAd to show the ad for adkey, and
 * onInterstitialAdEndPlayingVideo later runs that action. The other callback methods only log
 * their unit id and details, and the close callback also calls loadAd.
 */
using LuaFramework;
using UnityEngine;
using System;
/// <summary>
/// 广告
/// </summary>
public class AdMain : MonoBehaviour
{
    private const string adkey = "YOUR_AD_APP_KEY";
    /// <summary>
    /// Static so the instance callbacks can reach the action passed to the static ShowVideo. Each
    /// ShowVideo call replaces it, and it is not cleared after it runs, so another end-of-video
    /// callback runs the same action again.
    /// </summary>
    static System.Action PlayCompleted;
    // Use this for initialization
    void Start()
    {

    }

    public void loadAd()
    {

    }

    public static void ShowVideo(System.Action action)
    {
        PlayCompleted = action;
        Ads.InterstitialAd.Show(adkey);
    }
    public void onInterstitialAdClick(string unitId)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdClick :" + unitId);
    }
    public void onInterstitialAdClose(string unitId)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdClose :" + unitId);
        loadAd();
    }

    public void onInterstitialAdEndPlayingVideo(string unitId)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdEndPlayingVideo :" + unitId);
        if (PlayCompleted != null)
        {
            PlayCompleted();
        }
    }

    public void onInterstitialAdFailedToPlayVideo(string unitId, string code, string message)
    {
        // Failure only logs; PlayCompleted stays set but is not run here.
        LogManager.DebugLog("Developer callback onInterstitialAdFailedToPlayVideo :" + unitId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdLoad(string unitId)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdLoad :" + unitId);
    }

    public void onInterstitialAdLoadFail(string unitId, string code, string message)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdLoadFail :" + unitId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdShow(string unitId)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdShow :" + unitId);
    }

    public void onInterstitialAdStartPlayingVideo(string unitId)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdStartPlayingVideo :" + unitId);
    }
    public void onInterstitialAdFailedToShow(string unitId)
    {
        LogManager.DebugLog("Developer callback onInterstitialAdFailedToShow :" + unitId);
    }
}
