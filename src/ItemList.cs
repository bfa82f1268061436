/*
 * Shows one object of the array at a time and moves through it with clamped previous and next
 * steps. Awake shows index 0, which matches m_currentIndex's default of 0. Each step hides the
 * current object, moves the index, then shows the new one.
 */
using UnityEngine;

public class ItemList : MonoBehaviour
{
    public GameObject[] m_objects;
    private int m_currentIndex;

    //Shows only the first object, or removes this component when there are no objects
    private void Awake()
    {
        if (m_objects.Length > 0)
        {
            for(int i = 0; i < m_objects.Length; i++)
            {
                if (i == 0)
                    m_objects[i].SetActive(true);
                else
                    m_objects[i].SetActive(false);
            }
        }
        else
            Destroy(this);
    }

    public void PreviousObject()
    {
        ActivateCurrent(false);
        // Clamping stops at the ends instead of wrapping: at index 0 this computes -1, clamps it
        // to 0, and shows the same object again.
        m_currentIndex = Mathf.Clamp(m_currentIndex - 1, 0, m_objects.Length - 1);
        ActivateCurrent(true);
    }

    public void NextObject()
    {
        ActivateCurrent(false);
        m_currentIndex = Mathf.Clamp(m_currentIndex + 1, 0, m_objects.Length - 1);
        ActivateCurrent(true);
    }


    private void ActivateCurrent(bool isActive)
    {
        if (m_objects.Length > 0 && m_currentIndex >= 0 && m_currentIndex < m_objects.Length)
            m_objects[m_currentIndex].SetActive(isActive);
    }
}
