using DG.Tweening;
using LuaFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Shows the charity video and the donation count, and offers a replay button once the video ends.
/// </summary>
public class AnimalCharityForm : MonoBehaviour
{
    public Button closeBtn;
    public Button openURL;
    public Button replay;
    public Text heartNum;
    public VideoPlayer videoPlayer;
    VideoSource videoSource;
    bool musicWasOn;

    public static void Show()
    {
        UIMain.ShowForm("AnimalCharityForm");
    }
    void Start()
    {
        closeBtn.onClick.AddListener(
            delegate
            {
                UIMain.CloseForm(gameObject);
            });
        openURL.onClick.AddListener(delegate
        {
            Application.OpenURL("http://www.charity-portal.example/?page_id=20628");
        });
        replay.onClick.AddListener(Replay);
        // Background music is turned off so it does not play over the video's sound, and back on
        // when the form closes if it was playing.
        musicWasOn = SoundMain.instance.IsOpenBgMusic;
        SoundMain.instance.IsOpenBgMusic = false;
        ServerMain.Send(new System_CharityRequest(), (System_CharityResponse response) => {
            // The response data is shown as text through ToString.
            heartNum.text = response.resultData.ToString();
        });
    }

    private void OnDestroy()
    {
        if (musicWasOn) SoundMain.instance.IsOpenBgMusic = true;
    }
    // Update is called once per frame
    void Update()
    {
        videoPlayer.loopPointReached += EndReached;
    }
    void EndReached(UnityEngine.Video.VideoPlayer source)
    {
        replay.gameObject.SetActive(true);
    }
    /// <summary>
    /// Rewinds to the start and hides the replay button until the next end of the video.
    /// </summary>
    void Replay()
    {
        videoPlayer.time = 0;
        videoPlayer.Play();
        replay.gameObject.SetActive(false);
    }
}
