/*
 * Panel component offering an Init hook that takes a HudHuoDong manager and an UpdateUI hook.
 */
using UnityEngine;

public class ChengJiuPanel : MonoBehaviour
{
    public void Init(HudHuoDong manager)
    {

    }

    public void UpdateUI()
    {

    }
}
