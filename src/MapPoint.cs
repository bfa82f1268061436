/*
 * Component with an empty Update and no behaviour of its own.
 */
using UnityEngine;

public class MapPoint : MonoBehaviour
{
    void Update()
    {
    }

}
