/*
 * Turns on only the child Toggle at the given index and turns the rest off; each child must hold a
 * Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PagingDelegate : MonoBehaviour
{
    public void SetPageIndex(int pPage)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Toggle tToggle = transform.GetChild(i).GetComponent<Toggle>();
            tToggle.isOn = (i == pPage) ? true : false;
        }

    }
}
