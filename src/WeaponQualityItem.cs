/*
 * Shows a quality as the name of the matching QUALITY_CHINESE2_EMUM member and colours its label
 * and background. SetOverDisplay can grey them out afterwards.
 */
using UnityEngine;

/// <summary>
/// 武器品阶显示
/// </summary>
public class WeaponQualityItem : MonoBehaviour
{
    public UILabel Name;
    public UI2DSprite BG;

    public void UpdateUI(QUALITY_EMUM qualityEnum)
    {
        Name.text = ((QUALITY_CHINESE2_EMUM)qualityEnum).ToString();
        Name.color = Common.GetFashionNameColor(qualityEnum);
        BG.color = Common.GetFashionSmallBGColor(qualityEnum);
    }

    public void SetOverDisplay(bool over)
    {
        // False leaves the current colours unchanged, so call UpdateUI to restore them.
        if (over)
        {
            Name.color = new Color(163/255f, 163 / 255f, 163 / 255f, 1);
            BG.color = new Color(0/255f, 0 / 255f, 0 / 255f, 1);
        }
     }
}
