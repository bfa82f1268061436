/*
 * Timeline clip asset that builds its playable from the template's flip flags. ClipCaps.None
 * declares no blending, looping, extrapolation or speed support.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class SpineSkeletonFlipClip : PlayableAsset, ITimelineClipAsset
{
    public SpineSkeletonFlipBehaviour template = new SpineSkeletonFlipBehaviour();

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<SpineSkeletonFlipBehaviour>.Create(graph, template);
    }
}
