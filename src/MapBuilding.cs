/*
 * Flattens a map building along its local z axis as the player comes near. The scale runs from
 * 0.01 to 1 with distance and is updated once every ten frames per group.
 */
using UnityEngine;

public class MapBuilding : MonoBehaviour
{
    public Vector2 center;
    public int group;

    void Update()
    {
        // A building in group 3 updates on frames 3, 13, 23 and so on. Group 10 updates every
        // frame.
        if (Time.frameCount % 10 != group && group != 10)
        {
            return;
        }
        Vector3 pos = transform.position;
        var playerPos = new Vector2(MapMain.instance.M_MapPlayer.position.x, MapMain.instance.M_MapPlayer.position.z);
        var bpos = new Vector2(pos.x, pos.z) + center;

        // Worked example: a distance of 2.75 gives 0.55 - 0.05 = 0.5, so Lerp returns 0.505. Lerp
        // clamps the value, so 0.25 or less gives 0.01, and 5.25 or more gives 1.
        float delta = Vector2.Distance(playerPos, bpos) / 5f - 0.05f;
        transform.localScale = new Vector3(1, 1, Mathf.Lerp(0.01f, 1, delta));
    }
}
