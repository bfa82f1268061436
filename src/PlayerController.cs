/*
 * Measures how far this object moves. Each frame it adds the local-position step, times 100, to a
 * saved lifetime total and to a rolling sum over the last 60 frames. Nothing is measured until
 * SetTarget supplies an Animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Animator anim;
    /// <summary>
    /// Per-frame distances, oldest first. The list holds at most 60 entries, and totalDis is their
    /// sum.
    /// </summary>
    List<float> dis = new List<float>();
    public Vector3 lastPos;
    public float totalDis = 0;
    public float walked = 0;
    private static string[] animNames =
    {
        "heart", 
        "angry",
        "shy",
        "hello",
        "sit",
        "cheer",
    };

    public void SetTarget(GameObject go)
    {
        anim = go.GetComponent<Animator>();
        // Resets lastPos, so the first measured step starts here and not from an older position.
        lastPos = transform.localPosition;
    }

    void Start()
    {
        if (!PlayerPrefs.HasKey("walkdis"))
        {
            PlayerPrefs.SetFloat("walkdis", 0);
        }
        walked = PlayerPrefs.GetFloat("walkdis");
    }

    void Update()
    {
        if (!anim)
        {
            return;
        }
        var pos = transform.localPosition;
        // A step of 0.02 units counts as 2.
        var distance = Vector3.Distance(lastPos, pos) * 100;
        dis.Add(distance);
        totalDis += distance;
        walked += distance;
        // Stores the running total, which Start reads back.
        savewalk(walked);
        // On the 61st recorded frame the oldest distance is subtracted from totalDis and dropped,
        // which leaves 60 entries.
        if (dis.Count > 60)
        {
            totalDis -= dis[0];
            dis.RemoveAt(0);

        }
        lastPos = pos;
    }

    public void savewalk(float td)
    {
        PlayerPrefs.SetFloat("walkdis", td);
    }

    public void Click()
    {
    }
}
