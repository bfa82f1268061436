/*
 * Shows one sprite, picked by a one-based id from the white or black array; Turn toggles which
 * array is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarCorePanelFragment : MonoBehaviour
{

    public Sprite[] whites, blacks;

    private Image img;

    private int id;

    private bool leave;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    public void Set(int id)
    {
        this.id = id;
        updateImg();
    }

    public void Turn()
    {
        leave = !leave;
        updateImg();
    }

    private void updateImg()
    {
        // An id of 1 reads element 0 of either array.
        img.sprite = leave ? blacks[id-1] : whites[id-1];
    }
}
