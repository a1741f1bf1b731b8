/// <summary>
/// 装备选择框特效.
/// </summary>
using UnityEngine;

/// <summary>.
/// 装备选择框特效.
/// </summary>
public class EquipSelectFxItem : MonoBehaviour
{
  public UI2DSprite BianKuang;

  public void SetEffectColor(QUALITY_EMUM quality)
  {
    // The frame colour follows the selected equipment's quality.
    BianKuang.color = Common.GetEffectQualityColor(quality);
  }
}
