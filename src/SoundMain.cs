/*
 * Plays UI sound effects and a looping background track. Other code calls Click, Cancel or Play
 * through the static instance that Awake sets.
 */
using UnityEngine;

/// <summary>
/// Single scene instance; the effect toggle is write-only, the music one tells whether music plays.
/// </summary>
public class SoundMain : MonoBehaviour
{
public static SoundMain instance;
    public AudioClip click;
    public AudioClip cancel;
    public AudioClip back;

    private AudioSource backMusic;
    public bool IsOpenBgMusic
    {
        // The AudioSource converts to bool through Unity's null check, so a destroyed source reads
        // false.
        get { return backMusic; }
        set
        {
            if (value)
            {
                if (!backMusic)
                {
                    // Setting true again while music exists does nothing. Setting false destroys
                    // the whole music GameObject.
                    backMusic = new GameObject().AddComponent<AudioSource>();
                    backMusic.loop = true;
                    backMusic.clip = back;
                    backMusic.volume = 0.5f;
                    backMusic.Play();
                }
            }
            else
            {
                if (backMusic)
                    Destroy(backMusic.gameObject);
            }
        }
    }

   private bool isOpenSoundEffect = true;
   public bool IsOpenSoundEffect
    {
            set { isOpenSoundEffect = value;
        }
    }

public void Play(AudioClip clip)
    {
        if (isOpenSoundEffect)
        {
            // PlayClipAtPoint creates a temporary source at the origin, which is removed when the
            // clip ends.
            AudioSource.PlayClipAtPoint(clip, Vector3.zero);
        }

    }

    public void Click()
    {
        // Each button sound goes through Play, so the effect toggle silences it.
        Play(click);
    }

    public void Cancel()
    {
        Play(cancel);
    }

private void Awake()
    {
        instance = this;
    }
}
