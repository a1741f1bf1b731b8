/*
 * Drives the level-upgrade panel for one martial art. SetData loads the art record, the upgrade
 * row for the current level and, when that row exists, the next level's row. UpdateUI then writes
 * the level text, the stat comparison, the buttons and the red point. Max level means the current
 * level equals the art's UpgradeLvLimit. The single-level button spends silver through a server
 * request, while the one-key button starts a paid gift bag purchase and sets _buying until a
 * callback clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WuXueUpgradePanel : MonoBehaviour
{
    #region 红点相关
    public RedPoint RedPoint;
    #endregion
    private int _wuGongId;
    private int _curLv;
    private WuGongData _wuGongData;
    /// <summary>
    /// Upgrade row keyed by the current level; its stat adds and silver cost describe the level the
    /// art is at.
    /// </summary>
    private WuGongUpgradeData _wuGongUpgradeData;
    private WuGongUpgradeData _wuGongNextUpgradeData;

    #region 升级面板
    public UILabel CurLvLbl;            //等级
    public UILabel CurMaxLvLbl;         //最大等级
    public GameObject MaxFlag;          //满级标志
    public GameObject UnMaxFlag;        //未满级
    public GameObject BtnRoot;          //升级按钮的父对象，满级隐藏按钮，显示满级文本
    public UILabel UpgradeCostLbl;      //升级花费的字体标签
    public UI2DSprite UpgradeOneLvSprite;//升级按钮Sprite
    public UI2DSprite UpgradeMaxLvSprite;//一键满级按钮Spirte
    public UILabel UpgradeMaxCostLbl;    //一键满级提示
    #endregion
    #region 升级特效
    public ParticleSystem NumberUpgradeFx;          //技能点播完后，Fx
    #endregion
    #region 一键按钮组件 20151101
    public List<GameObject> OneKeyLvBtn;
    #endregion
    #region 手指点击提示 20151110
    public GameObject FingerBtnTips;
    #endregion
    #region 非VIP状态红点提示 20151112
    public GameObject NormalTipObj;
    #endregion
    #region 一键按钮组件 20151101
    public GameObject NormalBtnRoot;
    #endregion
                                          
    private HudWuXue _manager;
    #region GFX展示相关
    public UILabel AttackLbl;
    public UILabel DefenceLbl;
    public UILabel HealthLbl;

    public UILabel AttackAddLbl;
    public UILabel DefenceAddLbl;
    public UILabel HealthAddLbl;
    #endregion
    #region 购买相关数据
    private BuyData _buyData;
    private GiftBagData _giftBagData;
    /// <summary>
    /// True from the start of a one-key purchase until its completion callback or OnBuySuccess
    /// runs.
    /// </summary>
    private bool _buying  =false;
    #endregion

    #region 一键升级相关
    private List<Vector2> _rewards;
    #endregion
    public void Init(HudWuXue manager)
    {
        _manager = manager;

        InitGiftBagData();

        OnServerControl();

        // NormalTipObj is switched on after OnServerControl, so it shows even when the server
        // switch had hidden it; the first UpdateBtnDisplay then turns it off.
        FingerBtnTips.SetActive(false);
        NormalTipObj.SetActive(true);
    }

    public void SetData(int wuGongId, int curLv)
    {
        _curLv = curLv;

        _wuGongId = wuGongId;
        _wuGongData = DataManager.WuGongData.GetObject(wuGongId);
        _wuGongUpgradeData = DataManager.WuGongUpgradeData.GetObject(_curLv);
        // Without a current row the next-level lookup is skipped, and UpdateBtnDisplay later
        // returns early.
        if (_wuGongUpgradeData != null)
          _wuGongNextUpgradeData = DataManager.GetNextLvWuGongData(_wuGongUpgradeData);
    }

    public void UpdateUI()
    {
        CurLvLbl.text = "LV." + _curLv.ToString();
        // Shows "current/limit" with NGUI color tags: the current level uses one color, the slash
        // and limit another, and [-] closes each tag.
        CurMaxLvLbl.text = "[A12828]" + _curLv.ToString() + "[-][634037]/" + _wuGongData.UpgradeLvLimit.ToString() + "[-]";//当前最大等级

        UpdateLANSALIXPanel();
        UpdateBtnDisplay();

        //红点设置
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.武学_升级, _wuGongData.Id);
    }

    #region 一键按钮组件
    /// <summary>
    /// Without server control data the layout is left as it is. A non-zero OneKeyFullLv shows every
    /// one-key button, hides the normal tip and moves the normal buttons to x -139.9; zero hides
    /// the one-key buttons and uses x -48.
    /// </summary>
    public void OnServerControl()
    {
        if (ProxyUser.Instance.RecServerControl == null)
            return;
        // 武功满级 ：0 正常， 1 可一键点击
        if (ProxyUser.Instance.RecServerControl.SwitchControl.OneKeyFullLv != 0)
        {
            for (int i = 0; i < OneKeyLvBtn.Count; i++)
            {
                OneKeyLvBtn[i].SetActive(true);
            }
            NormalTipObj.SetActive(false);
            NormalBtnRoot.transform.localPosition = new Vector3(-139.9f, 0, 0);
        }
        else
        {
            for (int i = 0; i < OneKeyLvBtn.Count; i++)
            {
                OneKeyLvBtn[i].SetActive(false);
            }
            NormalBtnRoot.transform.localPosition = new Vector3(-48f, 0, 0);
        }
    }
    #endregion

    #region GFX面板信息
    public void UpdateLANSALIXPanel()
    {
        if (_wuGongData.UpgradeLvLimit == _curLv)//当前满级
        {
            // Each stat is the art's per-level rate times the row's add, rounded; a rate of 1.5
            // with an attack add of 40 shows 60. At max level only this value is shown.
            int showValue = Mathf.RoundToInt(_wuGongData.LevelAttackAddRate * _wuGongUpgradeData.AttackAdd);

            AttackLbl.text = showValue.ToString();
            AttackAddLbl.gameObject.SetActive(false);

            showValue = Mathf.RoundToInt(_wuGongData.LevelDefenceAddRate * _wuGongUpgradeData.DefenceAdd);
            DefenceLbl.text = showValue.ToString();
            DefenceAddLbl.gameObject.SetActive(false);

            showValue = Mathf.RoundToInt(_wuGongData.LevelHealthAddRate * _wuGongUpgradeData.HealthAdd);
            HealthLbl.text = showValue.ToString();
            HealthAddLbl.gameObject.SetActive(false);
        }
        else
        {
            int showValue = Mathf.RoundToInt(_wuGongData.LevelAttackAddRate * _wuGongUpgradeData.AttackAdd);
            // The next value uses the same rate with the next row's add; with adds of 40 and 48 at
            // rate 1.5, the label reads 72 (+12), with the gain in its own color tag.
            int nextAddValue = Mathf.RoundToInt(_wuGongData.LevelAttackAddRate * _wuGongNextUpgradeData.AttackAdd);

            AttackLbl.text = "[634037]" + showValue.ToString() + "[-]";
            AttackAddLbl.gameObject.SetActive(true);
            AttackAddLbl.text = "[634037]" + nextAddValue.ToString() + "[-][008058](+" + (nextAddValue - showValue) + ")[-]";

            showValue = Mathf.RoundToInt(_wuGongData.LevelDefenceAddRate * _wuGongUpgradeData.DefenceAdd);
            nextAddValue = Mathf.RoundToInt(_wuGongData.LevelDefenceAddRate * _wuGongNextUpgradeData.DefenceAdd);
            DefenceLbl.text = "[634037]" + showValue.ToString() + "[-]";
            DefenceAddLbl.gameObject.SetActive(true);
            DefenceAddLbl.text = "[634037]" + nextAddValue.ToString() + "[-][008058](+" + (nextAddValue - showValue) + ")[-]";

            showValue = Mathf.RoundToInt(_wuGongData.LevelHealthAddRate * _wuGongUpgradeData.HealthAdd);
            nextAddValue = Mathf.RoundToInt(_wuGongData.LevelHealthAddRate * _wuGongNextUpgradeData.HealthAdd);
            HealthLbl.text = "[634037]" + showValue.ToString() + "[-]";
            HealthAddLbl.gameObject.SetActive(true);
            HealthAddLbl.text = "[634037]" + nextAddValue.ToString() + "[-][008058](+" + (nextAddValue - showValue) + ")[-]";
        }
    }
    #endregion
    #region 按钮信息
    public void UpdateBtnDisplay()
    {
        if (_wuGongUpgradeData == null)
            return;
        // The cost is the current row's silver, which is the price of the next single level.
        UpgradeCostLbl.text = _wuGongUpgradeData.NeedSilverNumber.ToString();
        if(NormalTipObj.activeSelf)
        {
            NormalTipObj.SetActive(false);
        }
        if (_wuGongData.UpgradeLvLimit == _curLv)//已经满级
        {
            UpgradeOneLvSprite.color = Color.black;
            UpgradeMaxLvSprite.color = Color.black;
            BtnRoot.SetActive(false);
            MaxFlag.SetActive(true);
            UnMaxFlag.SetActive(false);

            // At max level the finger hint appears only when a further step exists, pointing
            // toward stepping up.
            WuGongData nextWugongData = DataManager.GetNextStepWuGongData(_wuGongData);
            if (nextWugongData != _wuGongData)
            {
                FingerBtnTips.SetActive(true);//除追影之外都提示,追影无法升阶，近夜为最后一阶
            }
            else
            {
                FingerBtnTips.SetActive(false);
            }
        }
        else
        {
            UpgradeOneLvSprite.color = Color.white;
            UpgradeMaxLvSprite.color = Color.white;
            BtnRoot.SetActive(true);
            MaxFlag.SetActive(false);
            UnMaxFlag.SetActive(true);
            FingerBtnTips.SetActive(false);
        }
        // The one-key price label is rewritten from _buyData on every refresh.
        UpgradeMaxCostLbl.text = string.Format("花费{0}立即购买", Singleton<ProxyLocalPay>.Instance.GetPriceUI(_buyData));
    }
    #endregion
    #region 一键满级跳转，购买需求
    public void InitGiftBagData()
    {
        _buying = false;
        // Resets _buying and takes the first gift bag of the max-level type; its reward list is
        // parsed alongside.
        _giftBagData = DataManager.GetGiftBagData(GiftBagType.WuGongMaxLv, false, false)[0];
        _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
        _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward);
    }
    #endregion

    #region 升级功能按键
    public void Invoke_Upgrade()//升级按钮按键功能
    {
        if (_wuGongData.UpgradeLvLimit == _curLv)//已经满级
        {
            HudTips.Instance.PlayTip("当前已经满级", 1f, 0, false);
            return;
        }
        // Reached only when the level is above the limit, since the equal case returned just
        // before.
        if (_curLv >= _wuGongData.UpgradeLvLimit)
        {
            HudTips.Instance.PlayTip("当前等级已达上限,请进阶绝学", 1f, 0, false);
            return;
        }
        //考虑银币不够的情况
        if(_wuGongUpgradeData.NeedSilverNumber > ProxyUser.Instance.RecLogin.UserInfo.Silver)
        {
            HudBuyGoldOrSilver huds = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true, null) as HudBuyGoldOrSilver;
            huds.SetData(2, _wuGongUpgradeData.NeedSilverNumber - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.WuXueSystem);
            return;
        }
        // The request's callback records the current row's silver cost as spent.
        ProxyUser.Instance.ReqWuGongUpgradeLevel(() => { CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, SourceUseChineseType.绝学升级.ToString(),  _wuGongUpgradeData.NeedSilverNumber);}, _wuGongId, false);
    }

    public void Invoke_UpgradeMax()//一键满级按键功能
    {
        //直接调购买
        #region 新逻辑，必须多次点击
        if (_wuGongData.UpgradeLvLimit == _curLv)//已经满级
        {
            HudTips.Instance.PlayTip("当前已经满级", 1f, 0, false);
            return;
        }
        // Set before the purchase starts; BuyItemOverCallback receives the outcome and clears it
        // whether or not the purchase succeeded.
        _buying = true;
        PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed), BuyItemOverCallback);
        #endregion
    }
    public void BuyItemOverCallback(bool success) {
        _buying = false;
    }

    /// <summary>
    /// Sends the upgrade request with the third argument true and no callback, unlike the
    /// single-level button.
    /// </summary>
    public void ReqingWuGongFastMaxLv()
    {
        ProxyUser.Instance.ReqWuGongUpgradeLevel(null, _wuGongId, true);
    }

    public void OnBuySuccess()
    {
        _buying = false;
    }
    #endregion

    #region 受动画控制的调用方法
    public void PlayNumberFx()//技能值播完特效
    {
        // Plays the number effect together with its child particle systems.
        NumberUpgradeFx.Play(true);
    }
    #endregion
}
