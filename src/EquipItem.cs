/// <summary>
/// 装备界面里的装备小图标.
/// </summary>
using UnityEngine;


/// <summary>
/// 装备界面里的装备小图标.
/// </summary>
public class EquipItem : MonoBehaviour
{
  #region 成员变量
  /// <summary>
  /// 红点管理.
  /// </summary>
  public RedPoint RedPoint;

  /// <summary>
  /// 装备框类型1.
  /// </summary>
  public GameObject Type1Root;

  /// <summary>
  /// 装备框类型2.
  /// </summary>
  public GameObject Type2Root;

  /// <summary>
  /// 装备的名称.
  /// </summary>
  public UILabel ItemName;

  /// <summary>
  /// 装备等级.
  /// </summary>
  public UILabel ItemLvValue;

  /// <summary>
  /// 装备的阶数.
  /// </summary>
  public UILabel StepValue;

  /// <summary>
  /// 装备的图标.
  /// </summary>
  public UI2DSprite IconSprite;

  /// <summary>
  /// 装备名称的UnName.
  /// </summary>
  public GameObject NameRoot;


  /// <summary>
  /// 玩家的等级数据.
  /// </summary>
  private UserLevelData _userLevelData;

  /// <summary>
  /// 装备的数据.
  /// </summary>
  private EquipData _equipData;

  /// <summary>
  /// 装备升级的数据.
  /// </summary>
  private EquipUpgradeData _equipUpgradeData;

  /// <summary>
  /// 装备的品质.
  /// </summary>
  public EquipItemType EquipItemType;

  public BoxCollider2D BoxCollider;

  public bool BanCollider;

  /// <summary>
  /// 装备未解锁时候显示的信息.
  /// </summary>
  public GameObject UnlockLevelRoot;
  public UILabel UnlockLevelLbl;
  public GameObject LvRoot;
  #endregion

  #region 成员属性
  /// <summary>
  /// 玩家的等级数据.
  /// </summary>
  public UserLevelData UserLevelData
  {
    get { return _userLevelData; }
  }

  /// <summary>
  /// 装备的数据.
  /// </summary>
  public EquipData EquipData
  {
    get { return _equipData; }
  }

  /// <summary>
  /// 装备升级的数据.
  /// </summary>
  public EquipUpgradeData EquipUpgradeData
  {
    get { return _equipUpgradeData; }
  }
  #endregion

  #region 成员方法

  /// <summary>
  /// 初始化.
  /// </summary>
  public void Init()
  {
    BoxCollider.enabled = !BanCollider;
  }

  /// <summary>
  /// 设置数据.
  /// </summary>
  /// <param name="userLv"></param>
  /// <param name="equipId"></param>
  /// <param name="equipLv"></param>
  public void SetData(int userLv, int equipId, int equipLv)
  {
    // All three records are looked up by id: user level, equipment id, and upgrade row keyed by
    // the equipment's level.
    _userLevelData = Ex.GetObject(DataManager.UserLevelData, userLv);
    _equipData = Ex.GetObject(DataManager.EquipData, equipId);
    _equipUpgradeData = Ex.GetObject(DataManager.EquipUpgradeData, equipLv);
    UpdateUI();
  }

  /// <summary>
  /// 表现.
  /// </summary>
  public void UpdateUI()
  {
    
    ItemName.text = _equipData.Name;
    ItemName.color = Common.GetQualityColor(_equipData.Quality);
    // Step 0 means the item has not been advanced, so the step label is hidden.
    if (_equipData.Step != 0)
    {
      StepValue.text = "+"+_equipData.Step.ToString();
      //特殊状态特殊显示.
      StepValue.color = Common.GetQualityColor(_equipData.Quality);
      StepValue.gameObject.SetActive(true);
      // When this id is already the highest in its chain, "Max" in a fixed pale yellow replaces
      // the "+N" text.
      if (Common.GetMaxEquipId(_equipData.Id) == _equipData.Id)
        {
            StepValue.text = "Max";
            StepValue.color = new Color(255.0f / 255.0f, 239.0f / 255.0f, 130.0f / 255.0f);
        }
    }
    else
    {
      
      StepValue.gameObject.SetActive(false);
    }
    
    // The upgrade row's Id is the equipment level itself, so it is shown directly.
    ItemLvValue.text = _equipUpgradeData.Id.ToString();
    LvRoot.gameObject.SetActive(true);
    
    //图标.
    IconSprite.sprite2D = Common.GetEquipSprite(_equipData.Id);
    // The copy inside the upgrade panel is scaled to 0.85, and that scale is what hides its second
    // frame here; changing that scale breaks the check.
    if (transform.localScale == new Vector3(0.85f, 0.85f, 0.85f))
    {
      Type2Root.SetActive(false);
    }
    // Runs last because a locked item must override the level and step visibility set above.
    UpdateLockDisplay();
  }

  /// <summary>
  /// 对装备的未解锁或解锁状态进行初始化.
  /// </summary>
  public void UpdateLockDisplay()
  {
    //是否解锁了这个装备.
    if (_userLevelData.Id < _equipData.UnlockLevel)
    {
      UnlockLevelRoot.gameObject.SetActive(true);
      IconSprite.color = Color.black;
      LvRoot.gameObject.SetActive(false);
      StepValue.gameObject.SetActive(false);
      
    }
    else
    {
      
      UnlockLevelRoot.gameObject.SetActive(false);
    }

    //显示.
    UnlockLevelLbl.text = "[fee11b]" + _equipData.UnlockLevel.ToString() + "[-]级解锁";
  }

  /// <summary>
  /// 选择该装备Item.
  /// </summary>
  public void Invoke_Select()
  {
    // Same unlock rule as the display, so locked items show a tip instead of being selected.
    if (_userLevelData.Id < _equipData.UnlockLevel)
    {
      HudTips.Instance.PlayTip(_equipData.UnlockLevel.ToString() + "级解锁",1.0f,0.0f,false);
      return;
    }
    // Selection is broadcast rather than called directly; HudEquip listens for this message.
    Broadcast.BroadcastMsg.Instance.Broadcast<EquipItem>(MSG_HUD.EQUIP_SELECT_EQUIP_ITEM.ToString(), this);
  }
  #endregion
}
