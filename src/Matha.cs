/*
 * ToTarget steps current toward target by step and snaps to target once closer than step. For
 * example, 0.3 toward 1 with step 0.5 gives 0.8, then 1.
 */
using UnityEngine;

public class Matha {

    public static float ToTarget(float current, float target, float step)
    {
        if (Mathf.Abs(current - target) < step)
        {
            return target;
        }
        return current + (current > target ? -step : step);
    }

}
