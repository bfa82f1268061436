/*
 * Entry points for sharing text, web pages and the friends circle, and for saving to the album.
 * Every method body is empty, so calls have no effect.
 */
using UnityEngine;

public class FriendShare : MonoBehaviour
{
    public static void WxShareText(string text, int type)
    {
    }

    public static void WxShareWebpage(string url, string title, string descr, string img, int type = 1)
    {
    }

    public void littlepg()
    {

    }

    public void SaveToAlbum()
    {

    }


    public void share(bool friendsCircle)
    {
    }
}
