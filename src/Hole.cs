/*
 * Turns a Mask's sprite into a click-through hole. Raycasts hit this element where the sprite
 * pixel is transparent or the point falls outside the sprite, and pass through where it is opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;

public class Hole : Mask
{
    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        Sprite sprite = GetComponent<Image>().sprite;
        if (sprite == null)
        {
            return true;
        }
        RectTransform rt = (RectTransform)this.transform;

        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform,sp,eventCamera, out local); // 屏幕点转换到本地点

        // Shifts the local point by the pivot and divides by size to get a 0–1 fraction: with
        // pivot 0.5, width 200 and local.x -50, this gives 0.25.
        Vector2 normalized = new Vector2((local.x + rt.pivot.x * rt.rect.width) / rt.rect.width,
                                   (local.y + rt.pivot.y * rt.rect.height) / rt.rect.height);
  
        Rect rect = sprite.textureRect;

        // With a textureRect at x 0 and width 64, that 0.25 lands on pixel column 16.
        int X = Mathf.FloorToInt(rect.x + (rect.width * normalized.x));
        int Y = Mathf.FloorToInt (rect.y + (rect.height * normalized.y));

        // 不在点击区域
        if (X < rect.x || X >= rect.xMax || Y < rect.y || Y >= rect.yMax)
        {
            return true;
        }
        try
        {
            return sprite.texture.GetPixel(X, Y).a == 0;
        }
        catch (UnityException)
        {
            LogManager.DebugLogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            // not readable, fall back to default
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rt, sp, eventCamera);
        }
    }
}
