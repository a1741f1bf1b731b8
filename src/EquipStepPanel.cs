/*
 * Shows the step-up requirements of one equipment piece and sends the step-up request. HudEquip
 * calls Init once, then calls SetData with an equipment id whenever the selection or player data
 * changes. UpdateUI reads the equipment row, compares the owned material count with the needed
 * count, and stores the result in _canStep, which Invoke_Step checks after its silver test. After
 * a successful step, HudEquip calls PlayStepFx. Its trail tween ends in PlayEquipItemFx, which
 * calls back into HudEquip to refresh totals, item data and the item effect.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 装备进阶面板.
/// </summary>
public class EquipStepPanel : MonoBehaviour
{
  /// <summary>
  /// Set in Init. PlayEquipItemFx and Invoke_AddMaterials dereference it, so Init must run before
  /// either of them.
  /// </summary>
  private HudEquip _manager;
  public RedPoint RedPoint;
  #region 成员变量
  /// <summary>
  /// 消耗的钱.
  /// </summary>
  public UILabel CostLbl;

  /// <summary>
  /// 进阶的进度条.
  /// </summary>
  public UISlider ProgressSlider;

  /// <summary>
  /// 进度值.
  /// </summary>
  public UILabel ProgressLbl;

  /// <summary>
  /// 进阶按钮的精灵背景.
  /// </summary>
  public UI2DSprite StepBtnSprite;

  /// <summary>
  /// 进阶需要的材料精灵.
  /// </summary>
  public UI2DSprite MaterialSprite;

  /// <summary>
  /// 材料精灵的边框.
  /// </summary>
  public UI2DSprite BianKuangSprite;

  /// <summary>
  /// 进阶有影响的装备的数据.
  /// </summary>
  private EquipData _equipData;

  /// <summary>
  /// 能否进阶的标志.
  /// </summary>
  private bool _canStep;

  /// <summary>
  /// 进阶需要的材料的物品数据.
  /// </summary>
  private NewItemData _itemData;

  /// <summary>
  /// 进阶特效.
  /// </summary>
  public ParticleSystem StepFx;

  /// <summary>
  /// 发射灵激能.
  /// </summary>
  public Animator FireLauch;

  /// <summary>
  /// 发射结束后的灵激能特效.
  /// </summary>
  public ParticleSystem FireLoop;

  /// <summary>
  /// 拖尾特效.
  /// </summary>
  public ParticleSystem TuoWei;

  /// <summary>
  /// 拖尾开始位置.
  /// </summary>
  public Transform StartPos;

  /// <summary>
  /// 结束位置.
  /// </summary>
  public Transform EndPos;

  #endregion

  #region 成员方法
  /// <summary>
  /// 初始化.
  /// </summary>
  public void Init(HudEquip manager)
  {
    _manager = manager;
    // The trail stays hidden until PlayStepFx places it at StartPos and activates it.
    TuoWei.gameObject.SetActive(false);
  }

  /// <summary>
  /// 设置数据.
  /// </summary>
  /// <param name="equipId"></param>
  public void SetData(int equipId)
  {
    // Looked up by id in the equipment table. UpdateUI returns early if this lookup leaves it
    // null.
    _equipData = Ex.GetObject(DataManager.EquipData, equipId);
    UpdateUI();
  }

  /// <summary>
  /// 刷新界面数据.
  /// </summary>
  public void UpdateUI()
  {
    if (_equipData == null)
    {
      return;
    }

    CostLbl.text = Common.GetEasyNumStr( _equipData.StepGoldCost);
    // Cleared first, so a row without a step material falls into the "0/0" branch below instead of
    // reusing the previous equipment's material.
    _itemData = null;
    if (_equipData.UpgradeStepItemId != 0)
    {
      _itemData = Ex.GetObject(DataManager.NewItemData, _equipData.UpgradeStepItemId);
    }
    else
    {
      // A zero material id marks equipment with no further step. Invoke_AddMaterials shows the
      // max-level tip for the same case.
      _canStep = false;
    }

    if (_itemData != null)
    {
      int haveNum = ProxyUser.Instance.GetPackageItemNumber(_itemData.Id);
      int needNum = _equipData.UpgradeStepItemNumber;
      ProgressLbl.text = haveNum.ToString() + "/" + needNum.ToString();
      // Example: owning 3 of 5 needed gives "3/5" and 0.6, so _canStep stays false. Owning 5 or
      // more reaches 1 and enables stepping. The float cast keeps 3/5 from truncating to 0.
      ProgressSlider.value = (float)haveNum/needNum;
      if (ProgressSlider.value < 1)
      {
        _canStep = false;
      }
      else
      {
        _canStep = true;
        StepBtnSprite.color = Color.white;
      }

      BianKuangSprite.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_itemData.ItemQuality);
      MaterialSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + _itemData.IconName, false);

      //特效.
      if (_canStep)
      {
        FireLauch.gameObject.SetActive(true);
        // Restarts the launch state from normalized time 0 on layer 0 on every refresh.
        // EquipStepFxEvent.OnFireLauchEnd later hides this animator and starts FireLoop.
        FireLauch.Play("Fire_Anim",0, 0f);
      }
      else
      {
        FireLauch.gameObject.SetActive(false);
        // When stepping is not possible, both the launch animation and the looping fire are
        // stopped and hidden.
        FireLoop.Stop(true);
        FireLoop.gameObject.SetActive(false);
      }
    }
    else
    {
      ProgressLbl.text = "0/0";
      ProgressSlider.value = 0f;
      MaterialSprite.sprite2D = null;
      _canStep = false;
      StepBtnSprite.color = Color.black;
    }
    //红点.
    RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.装备_升阶, _equipData.Id, 0, 0, 0);
  }

  /// <summary>
  /// 进阶.
  /// </summary>
  public void Invoke_Step()
  {
    // Silver is tested before materials, so a player short of both is sent to the purchase screen
    // first. The amount passed is the shortfall; for example, a cost of 800 with 500 held asks for
    // 300.
    if (ProxyUser.Instance.RecLogin.UserInfo.Silver < _equipData.StepGoldCost)
    {
      //游戏币不足.
       
      HudBuyGoldOrSilver _buyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
      _buyGoldOrSilver.SetData(2,_equipData.StepGoldCost - ProxyUser.Instance.RecLogin.UserInfo.Silver,SystemType.EquipSystem);
      return;
    }

    if (!_canStep)
    {
      // With too few materials this opens the material sources screen and no request is sent.
      Invoke_AddMaterials();
      return;
    }
    
    // The callback records the silver spend through CollectInfoManager, using the step cost of the
    // current equipment row.
    ProxyUser.Instance.ReqEquipStep(new Callback(() =>
    {
      CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, SourceUseChineseType.装备进阶.ToString(), _equipData.StepGoldCost);
    }), _equipData.Id);
  }

  /// <summary>
  /// 增加材料.
  /// </summary>
  public void Invoke_AddMaterials()
  {
    // A zero material id means the equipment has no further step, so a max-level tip replaces the
    // material sources screen.
    if (_equipData.UpgradeStepItemId == 0)
    {
      HudTips.Instance.PlayTip("已经满级", 1.0f, 0.0f);
      return;
    }

    // Passes the manager's HudType along with the material id and needed count, so Init must have
    // run first.
    Common.OpenItemPathHud(_equipData.UpgradeStepItemId, _equipData.UpgradeStepItemNumber, _manager.HudType);
  }

  public void PlayStepFx()
  {
    // The trail starts at StartPos and is tweened with DOTween to EndPos over 0.5 seconds. On
    // completion it calls PlayEquipItemFx.
    TuoWei.gameObject.transform.position = StartPos.position;
    TuoWei.gameObject.SetActive(true);
    TuoWei.Play(true);
    TuoWei.transform.DOMove(EndPos.position, 0.5f).OnComplete(PlayEquipItemFx);
  }

  public void PlayEquipItemFx()
  {
    TuoWei.gameObject.SetActive(false);
    StepFx.Play(true);
    // Plays the bottom panel's improvement animations. OnRefreshData then reloads every item and
    // panel from the user's equipment. Finally, PlayEquipItemUpFx with no id plays the level-up
    // effect on the selected item.
    _manager.UpdateTotalAddValue();
    _manager.OnRefreshData();
    _manager.PlayEquipItemUpFx();

  }

  public void StepFxFinishCallBack()
  {
    // Hides the step effect object that PlayEquipItemFx played.
    StepFx.gameObject.SetActive(false);
  }
    #endregion
}
