/*
 * A dialog HUD with left and right panels. Init runs the base setup first, then passes the dialog
 * to each panel's Init, whose bodies are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipDiaLeftPanel : MonoBehaviour
{
  public void Init(HudEquipDialog manager)
  {
    
  }
}

public class EquipDiaRightPanel : MonoBehaviour
{
  public void Init(HudEquipDialog manager)
  {
    
  }
}

public class HudEquipDialog : HudBase
{
  #region 成员变量
  /// <summary>
  /// 左面部分.
  /// </summary>
  public EquipDiaLeftPanel EquipDiaLeftPanel;

  /// <summary>
  /// 右面部分.
  /// </summary>
  public EquipDiaRightPanel EquipDiaRightPanel;

  public List<int> testIds;


  #endregion
  public override void Init()
  {
    base.Init();

    EquipDiaLeftPanel.Init(this);
    EquipDiaRightPanel.Init(this);
  }
}
