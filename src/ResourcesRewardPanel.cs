/*
 * Init ignores its manager and calls UpdateUI, whose body is empty.
 */
using UnityEngine;
using Broadcast;

public class ResourcesRewardPanel : MonoBehaviour
{
    public void Init(HudResources manager)
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
    }
}
