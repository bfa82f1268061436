/*
 * Toggles a GameObject's active state, doing nothing when the reference is null or destroyed.
 */
using UnityEngine;
namespace CircularScrollView
{
    public class UIUtils
    {
        public static void SetActive(GameObject obj, bool isActive)
        {
            if (obj != null)
            {
                obj.SetActive(isActive);
            }
        }
    }
}
