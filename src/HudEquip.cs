/// <summary>
/// Hud装备.
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Broadcast;
/// <summary>
/// HudEquip装备.
/// </summary>
public class HudEquip : HudBase
{
  #region 成员变量
  /// <summary>
  /// 顶部栏部分.
  /// </summary>
  public EquipBottomPanel EquipBottomPanel;

  /// <summary>
  /// 装备升级面板.
  /// </summary>
  public EquipUpgradePanel EquipUpgradePanel;

  /// <summary>
  /// 装备进阶面板.
  /// </summary>
  public EquipStepPanel EquipStepPanel;

  /// <summary>
  /// 装备物品的父物体.
  /// </summary>
  public GameObject EquipItemsGrid;

  /// <summary>
  /// 装备列表.
  /// </summary>
  public List<EquipItem> EquipItems;

  /// <summary>
  /// 玩家装备装备的Id里包含的装备Id辅助列表.
  /// </summary>
  public List<int> EquipIds;

  /// <summary>
  /// 玩家装备装备的等级信息里包含的装备等级辅助列表.
  /// </summary>
  public List<int> EquipLevels;

  /// <summary>
  /// The item last chosen through OnSelectEquipItem. RefreshSelectFx, OnRefreshData and
  /// PlayEquipItemUpFx skip their selection work while it is null.
  /// </summary>
  private EquipItem _selectEquipItem;

  /// <summary>
  /// 装备选择特效.
  /// </summary>
  private EquipSelectFxItem _equipSelectFxItem;

  /// <summary>
  /// 装备Item升级特效挂载特效.
  /// </summary>
  private GameObject[] _equipUpFxItem=new GameObject[6];

  /// <summary>
  /// Effect roots and their particle systems are paired by index with EquipItems, six slots in all.
  /// PlayEquipItemUpFx reuses slot 0 for the selected item.
  /// </summary>
  private ParticleSystem[] _equipUpFx = new ParticleSystem[6];
  #endregion

  #region 成员方法

  /// <summary>
  /// 初始化
  /// </summary>
  public override System.Collections.IEnumerator InitByCoroutine ()
  {
    // Each yield return 0 waits one frame, so setup is split across several frames.
    yield return 0;
    // Panels are initialised before any data is set, because EquipUpgradePanel creates its preview
    // item here.
    EquipUpgradePanel.Init(this);
    EquipStepPanel.Init(this);
    EquipBottomPanel.Init(this);
    yield return 0;

    

    // Grid items are created only when the list is empty, one per entry in the user's equipment
    // collection. A list already filled is kept as it is.
    if (EquipItems == null || EquipItems.Count == 0)
    {
      foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Equip)
      {

        EquipItem equipItem =
            Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/EquipItem") as GameObject).
            GetComponent<EquipItem>();
        equipItem.transform.parent = EquipItemsGrid.transform;
        equipItem.transform.localScale = new Vector3(1, 1, 1);
        EquipItems.Add(equipItem);
      }
    }

    for (int i = 0; i < EquipItems.Count; i++)
    {
      // Lays items out in three columns, 134 apart horizontally and 148 down per row; for example,
      // index 4 sits at (134, -148).
      EquipItems[i].transform.localPosition = new Vector3((i % 3) * 134, (i / 3) * (-148), 0);
    }

    foreach (EquipItem equipItem in EquipItems)
    {
      // Applies each item's BanCollider setting to its collider.
      equipItem.Init();
    }

    // The single selection frame is created once. RefreshSelectFx moves it under an item.
    if (_equipSelectFxItem == null)
    {
      //实例化.
      _equipSelectFxItem =
          Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/EquipSelectFxItem") as GameObject).
          GetComponent<EquipSelectFxItem>();

    }

    for (int i = 0; i < 6; i++)
    {
      if (_equipUpFxItem[i] == null)
      {
        _equipUpFxItem[i] = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/EquipUpFxItem") as GameObject));
        _equipUpFx[i] = _equipUpFxItem[i].GetComponentInChildren<ParticleSystem>();
      }

    }
    yield return 0;

    // Data must be loaded before UpdateUI and before selecting, since both read item data filled
    // by SetData.
    OnRefreshData();
    UpdateUI();

    yield return 0;
    // Needs at least one item. The first one becomes the initial selection.
    OnSelectEquipItem(EquipItems[0]);

    //AddGuideBtns.
    AddGuideBtn(EquipType.Parts1, 214);
    yield return 0;
    //回调.
    InitByCoroutineCallback();
  }

  /// <summary>
  /// 刷新界面数据.
  /// </summary>
  public void UpdateUI()
  {
    EquipUpgradePanel.UpdateUI();
    EquipStepPanel.UpdateUI();
    EquipBottomPanel.UpdateUI();
    // Keeps the selection frame attached to the selected item and coloured by its quality.
    RefreshSelectFx();
  }


  /// <summary>
  /// 添加监听器.
  /// </summary>
  public override void AddListener()
  {
    base.AddListener();
    // Each listener here has a matching release in ReleaseListener with the same message and
    // handler, so the two lists must change together.
    BroadcastMsg.Instance.AddListener<EquipItem>(MSG_HUD.EQUIP_SELECT_EQUIP_ITEM.ToString(), OnSelectEquipItem);
    BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshData);
    BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnRefreshData);
    BroadcastMsg.Instance.AddListener<int>(MSG_HUD.EQUIP_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeSuccess);
    BroadcastMsg.Instance.AddListener(MSG_HUD.EQUIP_UPGRADE_STEP_SUCCESS.ToString(), OnStepSuccess);
  }

  /// <summary>
  /// 删除监听器.
  /// </summary>
  public override void ReleaseListener()
  {
    base.ReleaseListener();
    BroadcastMsg.Instance.ReleaseListener<EquipItem>(MSG_HUD.EQUIP_SELECT_EQUIP_ITEM.ToString(), OnSelectEquipItem);
    BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MATERIALS.ToString(), OnRefreshData);
    BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), OnRefreshData);
    BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.EQUIP_UPGRADE_LEVEL_SUCCESS.ToString(), OnUpgradeSuccess);
    BroadcastMsg.Instance.ReleaseListener(MSG_HUD.EQUIP_UPGRADE_STEP_SUCCESS.ToString(), OnStepSuccess);
  }

  /// <summary>
  /// 选择装备.
  /// </summary>
  public void OnSelectEquipItem(EquipItem equipItem)
  {
    // Stored first, so RefreshSelectFx moves the frame to the new item before the panels load its
    // data.
    _selectEquipItem = equipItem;
    RefreshSelectFx();
    EquipUpgradePanel.SetData(equipItem.UserLevelData.Id, equipItem.EquipData.Id, equipItem.EquipUpgradeData.Id);
    EquipStepPanel.SetData(equipItem.EquipData.Id);
  }

  /// <summary>
  /// 刷新数据.
  /// </summary>
  public void OnRefreshData()
  {
    // Both lists are rebuilt on every call from the user's equipment collection, with keys as ids
    // and values as levels, in the collection's enumeration order.
    EquipIds = new List<int>();
    EquipLevels = new List<int>();
    foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.Equip)
    {
      EquipIds.Add(item.Key);
      EquipLevels.Add((int)item.Value);
    }
    for (int i = 0; i < EquipItems.Count; i++)
    {
      // Items are matched to ids by position, so item i shows the i-th entry. EquipItems must not
      // outnumber those entries.
      EquipItems[i].SetData(ProxyUser.Instance.RecLogin.UserInfo.Lv, EquipIds[i], EquipLevels[i]);
      RedPointManager.Instance.SetRedPoint(EquipItems[i].RedPoint, RedPointType.装备_升级升阶, EquipIds[i], 0, 0, 0);
    }

    if (_selectEquipItem != null)
    {
      // Reloads both panels from the selected item after its SetData above, so they show its new
      // id and level.
      EquipUpgradePanel.SetData(_selectEquipItem.UserLevelData.Id, _selectEquipItem.EquipData.Id, _selectEquipItem.EquipUpgradeData.Id);
      EquipStepPanel.SetData(_selectEquipItem.EquipData.Id);
    }

    UpdateUI();
  }

  /// <summary>
  /// 升阶成功的时候调用.
  /// </summary>
  public void OnStepSuccess()
  {
    AudioManager.PlaySound(AudioManager.StepPath, 0.1f, 1f);
    // The effect chain continues in EquipStepPanel.PlayStepFx. When it ends, it calls back into
    // UpdateTotalAddValue, OnRefreshData and PlayEquipItemUpFx.
    EquipStepPanel.PlayStepFx();
    RefreshSelectFx();
  }

  /// <summary>
  /// 升级成功的时候调用的方法.
  /// </summary>
  /// <param name="equipId"></param>
  public void OnUpgradeSuccess(int equipId)
  {
    // Data is refreshed before the effects, so the panels already show the new level when the
    // effects play.
    OnRefreshData();
    EquipUpgradePanel.PlayEffects();
    UpdateTotalAddValue();
    //播放装备框升级特效.
    PlayEquipItemUpFx(equipId);
  }

  /// <summary>
  /// 更新总共加的值.
  /// </summary>
  public void UpdateTotalAddValue()
  {
    // Only plays the bottom panel's animations. The totals themselves are recalculated by
    // EquipBottomPanel.UpdateUI, which UpdateUI calls.
    EquipBottomPanel.PlayImprovementFx();
  }

  /// <summary>.
  /// 设置引导按钮.
  /// </summary>
  /// <param name="equipType"></param>
  /// <param name="guideBtnId"></param>
  public void AddGuideBtn(EquipType equipType, int guideBtnId)
  {
    if (EquipItems == null)
    {
      return;
    }

    for (int i = 0; i < EquipItems.Count; i++)
    {
      // Every item of the given type gets the id. A GuideBtn component is added only where one is
      // missing.
      if (EquipItems[i].EquipData.EquipType == equipType)
      {
        GuideBtn guideBtn = EquipItems[i].GetComponent<GuideBtn>();
        if (guideBtn == null)
        {
          guideBtn = EquipItems[i].gameObject.AddComponent<GuideBtn>();
        }
        guideBtn.GuideBtnId = guideBtnId;
      }
    }
  }

  /// <summary>.
  /// 刷新装备被选中的特效.
  /// </summary>
  public void RefreshSelectFx()
  {
    if (_selectEquipItem != null)
    {
      // Reparenting under the item with zero local position and unit scale centres the frame on
      // it.
      _equipSelectFxItem.transform.parent = _selectEquipItem.transform;
      _equipSelectFxItem.transform.localPosition = Vector3.zero;
      _equipSelectFxItem.transform.localScale = Vector3.one;
      _equipSelectFxItem.SetEffectColor(_selectEquipItem.EquipData.Quality);
    }
  }

  /// <summary>.
  /// 播放装备Item升级特效.
  /// </summary>
  /// <param name="equipId"></param>
  public void PlayEquipItemUpFx(int equipId = 0)
  {
    // Zero means the selected item, which always uses effect slot 0. Otherwise, each item whose
    // equipment id matches uses its own slot.
    if (equipId == 0)
    {
      if (_selectEquipItem != null)
      {
        _equipUpFxItem[0].transform.parent = _selectEquipItem.transform;
        _equipUpFxItem[0].transform.localPosition = Vector3.zero;
        _equipUpFxItem[0].transform.localScale = Vector3.one;
        _equipUpFx[0].Play();
      }
    }
    else
    {
      for (int i = 0; i < EquipItems.Count;i++ )
      {
        if (EquipItems[i].EquipData.Id == equipId)
        {
          _equipUpFxItem[i].transform.parent = EquipItems[i].transform;
          _equipUpFxItem[i].transform.localPosition = Vector3.zero;
          _equipUpFxItem[i].transform.localScale = Vector3.one;
          _equipUpFx[i].Play();
        }
      }
    }
  }

  #endregion
}
