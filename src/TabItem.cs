/*
 * Toggles paired selected and unselected visuals so exactly one of them shows.
 */
using UnityEngine;

public class TabItem : MonoBehaviour
{
    public GameObject SelectObj;
    public GameObject UnSelectObj;

    public void SetSelect(bool selected)
    {
        SelectObj.SetActive(selected);
        UnSelectObj.SetActive(!selected);
    }
}
