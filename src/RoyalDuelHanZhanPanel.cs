/*
 * Init hides the panel, so it shows only after OpenPanel is called.
 */
using UnityEngine;

/// <summary>
/// 皇宫守卫的酣战面板，从守卫入口打开
/// </summary>
public class RoyalDuelHanZhanPanel : MonoBehaviour
{
    public void Init(HudRoyalDuel manager)
    {
        gameObject.SetActive(false);
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
    }
}
