/*
 * Shows the level-up view for the selected equipment and sends single or batch level-up requests.
 * Init creates one preview EquipItem under ItemsParent. SetData stores the user level, equipment
 * id and equipment level, then redraws through UpdateUI, which feeds the preview and copies its
 * name, cost, and current and next-level stats into labels. Invoke_Upgrade and UpGradeOneKey apply
 * the same three gates in order: maximum equipment level, a cap of twice the player level, and
 * enough silver. The batch path walks HudEquip's EquipItems, so Init must receive the manager
 * first.
 */
using UnityEngine;

/// <summary>
/// 装备升级面板.
/// </summary>
public class EquipUpgradePanel : MonoBehaviour
{
    /// <summary>
    /// Both red points are set from the same level-up red point type for the current equipment id.
    /// </summary>
    public RedPoint RedPoint;
    public RedPoint UpOneKeyRedPoint;
    #region 成员变量

    /// <summary>
    /// 被选中了的装备Item.
    /// </summary>
    private EquipItem _equipItem;

    /// <summary>
    /// 被选中的物体挂载在这个物体下.
    /// </summary>
    public GameObject ItemsParent;

    public EquipBottomPanel EquipBottomPanel;

    /// <summary>
    /// 升级特效.
    /// </summary>
    public ParticleSystem Fx;

    /// <summary>
    /// 升级按钮.
    /// </summary>
    public UI2DSprite UpgradeBtnSprite;

    /// <summary>
    /// 已经装备物品名称.
    /// </summary>
    public UILabel EquipItemName;

    /// <summary>
    /// 装备上的攻击力.
    /// </summary>
    public UILabel Attack;

    /// <summary>
    /// 装备上的防御力.
    /// </summary>
    public UILabel Defence;

    /// <summary>
    /// 装备上的生命力.
    /// </summary>
    public UILabel Health;

    /// <summary>
    /// 要增加的攻击力.
    /// </summary>
    public UILabel AddAttack;

    /// <summary>
    /// 要增加的防御.
    /// </summary>
    public UILabel AddDefence;

    /// <summary>
    /// 要增加的生命力.
    /// </summary>
    public UILabel AddHealth;

    /// <summary>
    /// 全部的属性值 .
    /// </summary>
    public Vector3 RealValue;

    /// <summary>
    /// 下一级增加的属性值.
    /// </summary>
    public Vector3 NextUpgradeValue;

    /// <summary>
    /// 升级装备需要的金币.
    /// </summary>
    public UILabel UpgradeCostCoins;

    /// <summary>
    /// 一键升级的结果.
    /// </summary>
    public enum UpgradeOneKeyResult
    {
        /// <summary>
        /// UpGradeOneKey tests only Success and NeedSilver. MaxLevel and MaxLimitLevel both just
        /// leave the item un-upgraded.
        /// </summary>
        None,
        MaxLevel,
        MaxLimitLevel,
        NeedSilver,
        Success,
    }

    private HudEquip _manager;
    #endregion

    #region 成员变量

    /// <summary>
    /// Cached by SetData so UpdateUI can be called again without arguments. A zero user level or
    /// equipment id makes UpdateUI do nothing.
    /// </summary>
    private int _userLv;

    private int _equipId;

    /// <summary>
    /// Current level of the selected equipment. Invoke_Upgrade compares it against the maximum
    /// level and the player-level cap.
    /// </summary>
    private int _equipLv;
    #endregion

    #region 成员方法

    /// <summary>
    /// 初始化.
    /// </summary>
    public void Init(HudEquip manager)
    {
        _manager = manager;
        //用于控制升级特效.
        Fx.gameObject.SetActive(false);
        // The null check keeps repeated Init calls from spawning a second preview.
        if (_equipItem == null)
        {
            //实例化.
            _equipItem = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/EquipItem") as GameObject).GetComponent<EquipItem>();
            _equipItem.transform.parent = ItemsParent.transform;
            // Scale 0.85 is the exact value EquipItem.UpdateUI compares against to hide Type2Root,
            // so changing it changes how the preview frame draws.
            _equipItem.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            _equipItem.transform.localPosition = Vector3.zero;
            // Set before _equipItem.Init below, which disables the BoxCollider when BanCollider is
            // true.
            _equipItem.BanCollider = true;
            // The preview's own name row is hidden. UpdateUI shows the name in EquipItemName
            // instead.
            _equipItem.ItemName.transform.parent.gameObject.SetActive(false);
        }

        _equipItem.Init();
       
    }

    /// <summary>
    /// 设置数据.
    /// </summary>
    /// <param name="userLv"></param>
    /// <param name="equipId"></param>
    /// <param name="equipLv"></param>
    public void SetData(int userLv, int equipId, int equipLv)
    {
        _userLv = userLv;
        _equipId = equipId;
        _equipLv = equipLv;
        UpdateUI();
    }

    /// <summary>
    /// 刷新界面数据.
    /// </summary>
    public void UpdateUI()
    {
        if (_userLv == 0 || _equipId == 0)
        {
            return;
        }
        // The preview must be loaded first, because the labels below read its EquipData,
        // EquipUpgradeData and label texts.
        _equipItem.SetData(_userLv, _equipId, _equipLv);
        if (_equipItem.EquipData.Step != 0)
        {
            // Reuses the preview's step text, giving for example "Name +2", or "Name Max" when
            // EquipItem marked the top step.
            EquipItemName.text = _equipItem.ItemName.text + " " + _equipItem.StepValue.text;
        }
        else
        {
            EquipItemName.text = _equipItem.ItemName.text;
        }
        EquipItemName.color = Common.GetQualityColor(_equipItem.EquipData.Quality);
        // The cost comes from the upgrade row whose id is the current level. That row is also what
        // Invoke_Upgrade charges for the next level.
        UpgradeCostCoins.text = Common.GetEasyNumStr(_equipItem.EquipUpgradeData.NeedSilverNumber);

        // The vector components are used as attack (x), defence (y) and health (z), both for the
        // current total and for the next-level gain.
        RealValue = ProxyUser.Instance.CalculateEquipValue(_equipId, _equipLv);
        NextUpgradeValue = ProxyUser.Instance.CalNextUpgradeValue(_equipId, _equipLv);

        Attack.text = RealValue.x.ToString();
        // The trailing [-] is NGUI markup that ends a colour span.
        AddAttack.text = " +" + NextUpgradeValue.x.ToString() + "[-]";

        Defence.text = RealValue.y.ToString();
        AddDefence.text = " +" + NextUpgradeValue.y.ToString() + "[-]";

        Health.text = RealValue.z.ToString();
        AddHealth.text = " +" + NextUpgradeValue.z.ToString() + "[-]";
        //红点.
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.装备_升级, _equipId, 0, 0, 0);
        //红点.
        RedPointManager.Instance.SetRedPoint(UpOneKeyRedPoint, RedPointType.装备_升级, _equipId, 0, 0, 0);
    }

    /// <summary>
    /// 升级.
    /// </summary>
    public void Invoke_Upgrade()
    {
        // A request is sent only when all three checks pass, in this order: maximum level, then
        // the player-level cap, then silver.
        if (_equipLv >= DataManager.GetMaxEquipLevel())
        {
            HudTips.Instance.PlayTip("装备满级", 1.0f, 0.0f);
            return;
        }
        int Gold = _equipItem.EquipUpgradeData.NeedSilverNumber;
        // Example: at player level 20, equipment at level 40 or above is refused.
        if (_equipLv >= ProxyUser.Instance.RecLogin.UserInfo.Lv * 2)
        {
            HudTips.Instance.PlayTip("装备等级不能大于玩家等级" + 2 + "倍");
            return;
        }
        if (ProxyUser.Instance.RecLogin.UserInfo.Silver < Gold)
        {
            //游戏币不足
            HudBuyGoldOrSilver _buyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            // Opens the purchase screen with just the shortfall; for example, 1200 needed with
            // 1000 held asks for 200.
            _buyGoldOrSilver.SetData(2, Gold - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.EquipSystem);
            return;
        }

        // The callback logs the silver spend using the price read into Gold before the request.
        ProxyUser.Instance.ReqEquipUpgradeLevel(new Callback(() =>
        {
            CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, SourceUseChineseType.装备升级.ToString(), Gold);
        }), _equipId);
    }

    /// <summary>
    /// 一键升级.
    /// </summary>
    public void UpGradeOneKey()
    {
        // Stays true until any item reports Success, so here it means that nothing was upgraded.
        bool AllMaxLevel = true;
        bool NeedSilver = false;
        UpgradeOneKeyResult result = UpgradeOneKeyResult.None;
        int costGold = 0;
        int needGoldSum = 0;
        // Each item is tried in turn against the silver balance as read at that moment. Requests
        // go out one per item, with no callback.
        for (int i = 0; i < _manager.EquipItems.Count; i++)
        {
            int costGoldSingle = 0;
            result = _upgradeOneEquipItem(_manager.EquipItems[i],out costGoldSingle);
            costGold = costGold + costGoldSingle;
            if (result == UpgradeOneKeyResult.Success)
            {
                AllMaxLevel = false;
            }
            else if (result == UpgradeOneKeyResult.NeedSilver)
            {
                NeedSilver = true;
                needGoldSum = needGoldSum + _manager.EquipItems[i].EquipUpgradeData.NeedSilverNumber;
            }
        }
        // Buying is offered only when nothing was upgraded and at least one item lacked silver.
        // The requested amount is the silver the items lacking it need, less the current balance.
        if (AllMaxLevel && NeedSilver)
        {
            //游戏币不足
            HudBuyGoldOrSilver _buyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver) as HudBuyGoldOrSilver;
            // Example: two items needing 300 and 500 with 200 held give 800 - 200 = 600.
            _buyGoldOrSilver.SetData(2, needGoldSum - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.EquipSystem);
        }

        else if (AllMaxLevel)
        {
            HudTips.Instance.PlayTip("已经没有能够升级的装备了", 1.0f, 0.0f);
        }

        else
        {
            // The spend is logged once for the combined total, then ReqAttackDefenceHealth is
            // requested. When no price was added, neither happens.
            if (costGold != 0)
            {
                CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, SourceUseChineseType.装备升级.ToString(), costGold);
                //发起请求
                ProxyUser.Instance.ReqAttackDefenceHealth(false, true);
            }
        }



    }


    /// <summary>
    /// 对单个装备升级.
    /// </summary>
    /// <param name="equipItem"></param>
    /// <returns></returns>
    private UpgradeOneKeyResult _upgradeOneEquipItem(EquipItem equipItem,out int costGold)
    {
        // Set to zero first, so every early return reports no cost.
        costGold = 0;
        //是否已经满级.
        if (equipItem.EquipUpgradeData.Id >= DataManager.GetMaxEquipLevel())
        {
            return UpgradeOneKeyResult.MaxLevel;
        }

        int needGold = equipItem.EquipUpgradeData.NeedSilverNumber;
        if (equipItem.EquipUpgradeData.Id >= ProxyUser.Instance.RecLogin.UserInfo.Lv * 2)
        {
            return UpgradeOneKeyResult.MaxLimitLevel;
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.Silver < needGold)
        {
            return UpgradeOneKeyResult.NeedSilver;
        }
        //发起请求.
        ProxyUser.Instance.ReqEquipUpgradeLevel(null, equipItem.EquipData.Id);
        costGold = costGold + needGold;
        return UpgradeOneKeyResult.Success;
    }

    /// <summary>
    /// 播放特效.
    /// </summary>
    public void PlayEffects()
    {
        // The object is activated here because Init deactivates it.
        Fx.gameObject.SetActive(true);
        Fx.Play(true);
        AudioManager.PlaySound(AudioManager.UpgradePath, 0.1f, 1f);
    }
    #endregion
}
