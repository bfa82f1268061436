// Stand-in for the rewarded/interstitial ad service (not its code): Show "plays" an ad over a few
// frames and answers the game's "GameManager" object with the callbacks an ad SDK sends:
// onInterstitialAdShow, onInterstitialAdStartPlayingVideo, onInterstitialAdEndPlayingVideo,
// onInterstitialAdClose. No ad is fetched and nothing is billed.
using System.Collections.Generic;
using UnityEngine;

namespace Ads
{
    public static class InterstitialAd
    {
        public static void Show(string unitId)
        {
            Send("onInterstitialAdShow", unitId);
            Send("onInterstitialAdStartPlayingVideo", unitId);
            Send("onInterstitialAdEndPlayingVideo", unitId);
            Send("onInterstitialAdClose", unitId);
        }

        static void Send(string method, string unitId) =>
            Runtime.Post(() => GameObject.Find("GameManager")?.SendMessage(method, unitId, SendMessageOptions.DontRequireReceiver));
    }
}
