/*
 * Carries the X and Y flip flags that a timeline clip supplies.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class SpineSkeletonFlipBehaviour : PlayableBehaviour
{
    public bool flipX;
    public bool flipY;
}
