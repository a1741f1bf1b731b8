/*
 * Opens the card preview HUD through HudManager and starts loading the card named "HuangRong" into
 * it.
 */
using DG.Tweening;
using UnityEngine;

public class OpenCardPreviewButton : MonoBehaviour
{
    public void Init(string name, Transform parent)
    {
        switch (name)
        {
            case "黄蓉":
                break;
            case "杨过":
                break;
            case "小龙女":
                break;
        }
    }

    public void OpenCard()
    {
        HudCardPreview hud = HudManager.Instance.OpenHud(HudType.HudCardPreview) as HudCardPreview;

        // No close callback is passed, so closing the preview runs none.
        hud.StartDownLoad("HuangRong");
    }
}
