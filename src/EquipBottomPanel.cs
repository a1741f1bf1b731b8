/// <summary>
/// 装备底部面板.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备底部界面.
/// </summary>
public class EquipBottomPanel : MonoBehaviour
{
  #region 成员变量

  /// <summary>
  /// 总共加攻击时.
  /// </summary>
  public UILabel TotalAddAttack;

  /// <summary>
  /// 总共加防御时.
  /// </summary>
  public UILabel TotalAddDefence;

  /// <summary>
  /// 总共加生命时.
  /// </summary>
  public UILabel TotalAddHealth;

  public int ZDL = 0;

  /// <summary>
  /// 总共增加的攻防生命的值.
  /// </summary>
  public Vector3 TotalEquipsValue;

  /// <summary>
  /// EquipItem列表.
  /// </summary>
  private EquipItem[] _equipItems;

  /// <summary>
  /// 强化特效列表.
  /// </summary>
  public List<Animation> Fxs;
  #endregion

  #region 成员方法

  /// <summary>
  /// 初始化.
  /// </summary>
  public void Init(HudEquip manager)
  {
    // Effects start hidden so they only appear once an improvement is played.
    foreach (Animation fx in Fxs)
    {
      fx.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// 刷新界面数据.
  /// </summary>
  public void UpdateUI()
  {
    // Recomputed from the player's whole equipment each refresh, not accumulated, so calling it
    // repeatedly is harmless. The x, y and z parts are attack, defence and health.
    TotalEquipsValue = ProxyUser.Instance.CalculateAllEquipsValue();
    // Values are truncated to int before formatting, so fractional bonuses are dropped from the
    // label.
    TotalAddAttack.text = "+" + Common.GetEasyNumStr((int)TotalEquipsValue.x);
    TotalAddDefence.text = "+" + Common.GetEasyNumStr((int)TotalEquipsValue.y);
    TotalAddHealth.text = "+" + Common.GetEasyNumStr((int)TotalEquipsValue.z);
  }

  /// <summary>
  /// 播放强化特效.
  /// </summary>
  public void PlayImprovementFx()
  {
    foreach (Animation fx in Fxs)
    {
      // Each object is activated before Play, since an inactive object's Animation does not run.
      fx.gameObject.SetActive(true);
      fx.Play();
    }
  }
  #endregion
}
