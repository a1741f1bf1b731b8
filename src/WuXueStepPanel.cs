/*
 * Drives the step-upgrade panel for one martial art. SetData loads its record and the next-step
 * record. UpdateUI then refreshes the material progress, skill values, button visibility, lock
 * panel and red point, in that order. Throughout, a next-step lookup that returns the current
 * record itself is treated as max step. Init must run first, because it loads the gift bag
 * purchase data whose price the material display writes. The step button checks max step, silver
 * and materials before it sends the request, while the one-key button starts a paid purchase; a
 * separate chain of effect methods tweens a trail and then plays the step effect.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class WuXueStepPanel : MonoBehaviour
{
    public RedPoint RedPoint;

    /// <summary>
    /// Current level, passed on only to the lock panel when the art is locked.
    /// </summary>
    private int _curLv = 0;

    private int _wuGongId;
    private WuGongData _wuGongData;
    /// <summary>
    /// Next-step record fetched in SetData; the skill display reads its attack rate and level limit
    /// for the "next" labels.
    /// </summary>
    private WuGongData _wuGongNextData;
    #region 物品进阶
    public GameObject StepMaterialItemRoot; //整个物品部分
    public GameObject ProgressRoot;
    public UI2DSprite StepItemSprite;      //物品图标
    public UILabel CanStepFlag;       //可进阶标记
    public UI2DSprite StepItemQualitySprite;//品质
    public UILabel CurNeedItemLbl;          //条数量
    public UI2DSprite CurNeedItemProgressSprite;//物品进度条绿色
    public UI2DSprite StepBtnSprite;  //进阶按钮Sprite
    public UI2DSprite MaxStepBtnSprite;//一键进阶按钮Sprite
    public GameObject BtnRoot;        //进阶按钮和获取途径的父对象
    public GameObject CostSilverRoot;     //进阶所花, 银币的父对象
    public UILabel NoEnoughMaterialLbl;   //材料为足的显示"前置强化"
    public UILabel StepCostSilverLbl;     //银币需求
    public UILabel StepMaxLbl;            //一键进阶按钮的文本
    public GameObject MaxStepTipsRoot;    //满阶提示
    #endregion
    #region 锁定部分
    public WuXueLockPanel WuXueLockPanel;
    #endregion
    #region 下一个阶段武功
    /// <summary>
    /// Recomputed in UpdateUI. It is compared by reference with _wuGongData to detect max step, and
    /// it supplies the next step's material, silver cost and buff increase.
    /// </summary>
    private WuGongData _nextWuGongData;  //下一个阶段的武功
    #endregion
    #region 升阶特效
    public ParticleSystem StepFx;       //进阶Fx
    public Animator FireLauch;          //发射火焰Fx
    public ParticleSystem FireLoop;     //物品满足后持续火焰Fx
    public ParticleSystem TuoWei;       //拖尾
    public Transform StartPos;          //起始位置
    public Transform EndPos;            //目标位置

    /// <summary>
    /// Owned count over needed count, clamped to 1, used as the progress bar's horizontal scale;
    /// set to 1 at max step.
    /// </summary>
    private float _fillAmount;          //物品的进度
    #endregion
    #region 一键点击的按钮
    public GameObject NormalBtnRoot;
    #endregion

    private HudWuXue _manager;
    #region 技能能量相关 20150511
    public GameObject SkillValueRoot;

    public UILabel CurDamageRateLbl;
    public UILabel NextDamageRateLbl;
    public UILabel CurBuffRateLbl;
    public UILabel NextBuffRateLbl;
    public UILabel CurUpgradeLvLbl;
    public UILabel NextUpgradeLvLbl;

    public GameObject Arrow1;
    public GameObject Arrow2;
    public GameObject Arrow3;
    #endregion
    #region 购买相关信息
    /// <summary>
    /// Purchase entry from the first max-step gift bag; supplies the price label and the product id
    /// for the one-key purchase.
    /// </summary>
    private BuyData _buyData;
    private GiftBagData _giftBagData;
    #endregion
    #region 一键进阶面板相关
    private List<Vector2> _rewards;
    #endregion
    #region 一键按钮组件 20151101
    public GameObject OneKeyStepBtn;
    #endregion
    #region 属性
    public WuGongData NextWuGongData
    {
        get { return _nextWuGongData; }
    }
    #endregion
    /// <summary>
    /// Gift bag data is loaded first because UpdateMaterialsProgressDisplay formats its price; the
    /// lock panel then gets this panel as its owner, and the one-key layout follows the server
    /// switch.
    /// </summary>
    public void Init(HudWuXue manager)
    {
        _manager = manager;

        InitGiftBagData();

        //初始化锁定面板
        WuXueLockPanel.Init(this);

        OnServerControl();
    }

    /// <summary>
    /// Must run before UpdateUI, which dereferences _wuGongData; it does not refresh the display
    /// itself.
    /// </summary>
    public void SetData(int wuGongId, int curLv)
    {
        _curLv = curLv;

        _wuGongId = wuGongId;
        _wuGongData = DataManager.WuGongData.GetObject(wuGongId);

        _wuGongNextData = DataManager.GetNextStepWuGongData(_wuGongData);
    }

    public void UpdateUI()
    {
        _nextWuGongData = DataManager.GetNextStepWuGongData(_wuGongData);

        #region 升阶材料进度相关显示
        UpdateMaterialsProgressDisplay();
        #endregion
        #region 技能值相关显示
        UpdateSkillEnergyDisplay();
        #endregion
        #region 按钮设置
        // Runs after the material display, which turns BtnRoot on whenever a next step exists;
        // this check then hides it again for a locked art (step 0), so the order matters.
        if (_wuGongData == _nextWuGongData || _wuGongData.Step == 0)//当前武功满阶或者未解锁的武功，隐藏按钮显示
        {
            BtnRoot.SetActive(false);
        }
        else
        {
            BtnRoot.SetActive(true);
        }
        #endregion
        // A locked art feeds the lock panel its id and the current level; any other step hides the
        // lock panel.
        if (_wuGongData.Step == 0)//锁定的武功，激活锁定相关面板
        {
            WuXueLockPanel.SetData(_wuGongId, _curLv);
            WuXueLockPanel.gameObject.SetActive(true);
        }
        else
        {
            WuXueLockPanel.gameObject.SetActive(false);
        }

        //红点设置
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.武学_升阶, _wuGongData.Id);
    }
    #region 升阶材料显示
    public void UpdateMaterialsProgressDisplay()
    {
        // At max step the material block is reset to an empty state: no icon, 0/0, a full bar, no
        // buttons or cost, dark button tints, and only the max-step tip visible.
        if (_nextWuGongData == _wuGongData)//已经满阶
        {
            StepMaterialItemRoot.gameObject.SetActive(false);
            ProgressRoot.SetActive(false);
            StepItemSprite.sprite2D = null;
            CurNeedItemLbl.text = "0/0";
            _fillAmount = 1;
            CurNeedItemProgressSprite.transform.localScale = Vector3.one;
            CanStepFlag.gameObject.SetActive(false);
            BtnRoot.gameObject.SetActive(false);
            CostSilverRoot.gameObject.SetActive(false);
            StepBtnSprite.color = Color.black;
            MaxStepBtnSprite.color = Color.black;
            StepMaxLbl.gameObject.SetActive(false);

            MaxStepTipsRoot.gameObject.SetActive(true);
        }
        else
        {
            BtnRoot.gameObject.SetActive(true);
            StepMaterialItemRoot.gameObject.SetActive(true);
            ProgressRoot.SetActive(true);
            // The material and amount needed to reach the next step are stored on the next step's
            // record, not on the current one.
            NewItemData itemData = DataManager.NewItemData.GetObject(_nextWuGongData.UpgradeStepItemId2);
            StepItemSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/" + itemData.IconName);//更改物品设置
            int currentItemNum = 0;
            // A material missing from the bag counts as 0 owned.
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(_nextWuGongData.UpgradeStepItemId2) == true)//设置当前拥有物品的数量
            {
                currentItemNum = (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[_nextWuGongData.UpgradeStepItemId2];
            }
            int needItemNum = _nextWuGongData.UpgradeStepItemNumber2;//该物品进阶需求数量
            CurNeedItemLbl.text = currentItemNum.ToString() + "/" + needItemNum.ToString();
            // Example: 3 owned of 5 needed gives 0.6; 7 of 5 gives 1.4, which the branch below
            // clamps to 1.
            _fillAmount = (float)currentItemNum / needItemNum;

            // A full bar restarts the launch animation from its first frame and keeps the loop
            // effect hidden; a partial bar stops the loop effect and its children before hiding
            // it.
            if (_fillAmount >= 1)//当物品满值，播放进度条的进度条发射火焰粒子
            {
                FireLauch.gameObject.SetActive(true);
                FireLauch.Play("Fire_Anim", 0, 0);
                FireLoop.gameObject.SetActive(false);
                _fillAmount = 1;
            }
            else
            {
                FireLauch.gameObject.SetActive(false);
                FireLoop.Stop(true);
                FireLoop.gameObject.SetActive(false);
            }
            CurNeedItemProgressSprite.transform.localScale = new Vector3(_fillAmount, 1f, 1f);
            // The ready flag uses the raw counts, so it appears exactly when owned reaches needed.
            CanStepFlag.gameObject.SetActive(currentItemNum >= needItemNum ? true : false);
            if (_wuGongData.Step == 0)//未解锁的武功
            {
                CanStepFlag.text = "可学习";
            }
            else
            {
                CanStepFlag.text = "可进阶";
            }
            StepItemQualitySprite.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)itemData.ItemQuality);
            // The quality frame is fixed at width 80, with its height derived from the width to
            // keep the aspect ratio.
            StepItemQualitySprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            StepItemQualitySprite.width = 80;
            CostSilverRoot.gameObject.SetActive(true);
                // When materials are short, the "need material" label replaces the silver cost;
                // otherwise the cost shown is the next step's silver requirement.
                if (NextWuGongData.UpgradeStepItemNumber2 > Common.GetItemNumber(_wuGongData.UpgradeStepItemId2))//材料不够，提示去获取
                {
                    NoEnoughMaterialLbl.gameObject.SetActive(true);
                    CostSilverRoot.gameObject.SetActive(false);
                }
                else
                {
                    NoEnoughMaterialLbl.gameObject.SetActive(false);
                    CostSilverRoot.gameObject.SetActive(true);
                    StepCostSilverLbl.text = _nextWuGongData.UpgradeStepItemNumber1.ToString();
                }
                // The price text comes from _buyData, so InitGiftBagData must already have run.
                StepMaxLbl.text = Singleton<ProxyLocalPay>.Instance.GetPriceUI(_buyData) + "立即购买";
            StepMaxLbl.gameObject.SetActive(true);
            StepBtnSprite.color = Color.white;
            MaxStepBtnSprite.color = Color.white;
            MaxStepTipsRoot.gameObject.SetActive(false);
        }
    }
    #endregion
    #region 技能值显示
    public void UpdateSkillEnergyDisplay()
    {
        #region 设置基本显示
        // At max step only current values are shown, shifted to (36, -4) with arrows and next
        // labels hidden. A locked art hides the whole block. Otherwise current and next values sit
        // side by side at the origin.
        if(_nextWuGongData == _wuGongData)//当前是满阶
        {
            SkillValueRoot.transform.localPosition = new Vector3(36f,-4f,0f);
            
            Arrow1.SetActive(false);
            Arrow2.SetActive(false);
            Arrow3.SetActive(false);
            NextDamageRateLbl.gameObject.SetActive(false);
            NextBuffRateLbl.gameObject.SetActive(false);
            NextUpgradeLvLbl.gameObject.SetActive(false);
            SkillValueRoot.gameObject.SetActive(true);
        }
        else if(_wuGongData.Step == 0)
        {
            //当前未解锁的武功,都什么都不显示
            SkillValueRoot.gameObject.SetActive(false);
        }
        else
        {
            SkillValueRoot.transform.localPosition = Vector3.zero;
            Arrow1.SetActive(true);
            Arrow2.SetActive(true);
            Arrow3.SetActive(true);
            NextDamageRateLbl.gameObject.SetActive(true);
            NextBuffRateLbl.gameObject.SetActive(true);
            NextUpgradeLvLbl.gameObject.SetActive(true);
            SkillValueRoot.gameObject.SetActive(true);
        }
        #endregion
        #region 技能数值
        // Attack rate is stored as a fraction: 1.25 becomes "125%" after scaling by 100 and
        // rounding.
        int showValue = Mathf.RoundToInt(_wuGongData.AttackRate * 100f);
        int nextAddValue = 0;

        nextAddValue = Mathf.RoundToInt(_wuGongNextData.AttackRate * 100f);

        // The current value is drawn in darker brown when a next value sits beside it and in red
        // when it stands alone. The same rule repeats below for buff time and level limit, keyed
        // on each next label's active state, so the block above must run first.
        if(NextDamageRateLbl.gameObject.activeSelf)
        {
            CurDamageRateLbl.color = new Color(98 / 255f, 51 / 255f, 35 / 255f);
        }
        else
        {
            CurDamageRateLbl.color = new Color(205 / 255f, 40 / 255f, 13 / 255f);
        }
        CurDamageRateLbl.text = showValue + "%";
        NextDamageRateLbl.text = nextAddValue + "%";
        #endregion
        #region 技能状态
        float buffTime = 0f, nextBuffTime;
        List<int> skillComp = null;
        // Collects the skill's non-zero component ids in order from Comp1 to Comp4; a missing
        // skill record leaves the list null and the base buff time at 0.
        SkillData data = DataManager.SkillData.GetObject(_wuGongData.SkillId);
        if (data != null)
        {
            skillComp = new List<int>();
            if (data.Comp1 != 0)
            {
                skillComp.Add(data.Comp1);
            }
            if (data.Comp2 != 0)
            {
                skillComp.Add(data.Comp2);
            }
            if (data.Comp3 != 0)
            {
                skillComp.Add(data.Comp3);
            }
            if (data.Comp4 != 0)
            {
                skillComp.Add(data.Comp4);
            }
        }
        if (skillComp != null)//取出表象组合里面的，第一个表象里面的，BUFF参数，查表获取数值
        {
            // Only the first collected component's first buff is read for the base duration.
            SkillCompData skillCompData = DataManager.SkillCompData.GetObject(skillComp[0]);
            BuffParamBase skillBufParam = BuffFactory.Instance.CreateBuffParam((BuffType)skillCompData.BuffType1, skillCompData.BuffParam1);//获取BUFF参数
            buffTime = skillBufParam.BuffTime;
        }

        // Each step adds its own UpgradeBuffAdd to the same base. With a 3 s base, a current add
        // of 0.5 and a next add of 1, the labels read 3.5 and 4 seconds.
        nextBuffTime = buffTime + _nextWuGongData.UpgradeBuffAdd;
        buffTime += _wuGongData.UpgradeBuffAdd;
        if(NextBuffRateLbl.gameObject.activeSelf)
        {
            CurBuffRateLbl.color = new Color(98 / 255f, 51 / 255f, 35 / 255f);
        }
        else
        {
            CurBuffRateLbl.color = new Color(205 / 255f, 40 / 255f, 13 / 255f);
        }
        CurBuffRateLbl.text = buffTime + " 秒";
        NextBuffRateLbl.text = nextBuffTime + " 秒";
        #endregion
        #region 技能升级
        if(NextUpgradeLvLbl.gameObject.activeSelf)
        {
            CurUpgradeLvLbl.color = new Color(98 / 255f, 51 / 255f, 35 / 255f);
        }
        else
        {
            CurUpgradeLvLbl.color = new Color(205 / 255f, 40 / 255f, 13 / 255f);
        }
        CurUpgradeLvLbl.text = _wuGongData.UpgradeLvLimit.ToString() + " 级";
        NextUpgradeLvLbl.text = _wuGongNextData.UpgradeLvLimit.ToString() + " 级";
        #endregion
    }
    #endregion
    public void InitGiftBagData()
    {
        // Uses the first returned gift bag of the max-step type; the reward list parsed from it is
        // stored alongside.
        _giftBagData = DataManager.GetGiftBagData(GiftBagType.WuGongMaxStep ,false, false )[0];
        _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
        _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward);
    }

    #region 升阶按钮功能
    /// <summary>
    /// Checks run in order: max step, then silver, then materials. Each failure opens its own
    /// remedy and stops. Example: a 5000 silver cost with 3200 held opens the silver purchase for
    /// 1800.
    /// </summary>
    public void Invoke_UpgradeStepOrStudy()//升阶按钮按键功能
    {
        if (_nextWuGongData == _wuGongData)
        {
            HudTips.Instance.PlayTip("当前已经满阶", 1f, 0, false);
            return;
        }
        //考虑银币不够的情况
        if (_nextWuGongData.UpgradeStepItemNumber1 > ProxyUser.Instance.RecLogin.UserInfo.Silver)
        {
            HudBuyGoldOrSilver huds = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true, null) as HudBuyGoldOrSilver;
            huds.SetData(2, _nextWuGongData.UpgradeStepItemNumber1 - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.WuXueSystem);
            return;
        }
        //考虑物品数量不够，需要跳转
        if (_nextWuGongData.UpgradeStepItemNumber2 > Common.GetItemNumber(_wuGongData.UpgradeStepItemId2))//材料不够，提示去获取
        {
            Common.OpenItemPathHud(_nextWuGongData.UpgradeStepItemId2, _nextWuGongData.UpgradeStepItemNumber2, HudType.HudWuXue);
            return;
        }
        // The callback handed to the request records the next step's silver cost as spent.
        ProxyUser.Instance.ReqWuGongStep(() => { CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Use, SourceUseChineseType.绝学进阶.ToString(), _nextWuGongData.UpgradeStepItemNumber1);}, _wuGongId, false);//不需要跳转，直接升阶
    }
    /// <summary>
    /// Skips the silver and material checks and goes straight to the paid purchase, with success
    /// and failure routed to ProxyUser handlers.
    /// </summary>
    public void Invoke_UpgradeMaxStep()//一键升阶按键功能
    {
        if (_nextWuGongData == _wuGongData)
        {
            HudTips.Instance.PlayTip("当前已经满阶", 1f, 0, false);
            return;
        }
        //直接调用购买功能
        PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayStateInfo(ProxyUser.Instance.BuyByRmbFailed));
    }
    public void Invoke_GetPath()//获取升阶材料
    {
        if (_nextWuGongData == _wuGongData)
        {
            HudTips.Instance.PlayTip("当前已经满阶", 1f, 0, false);
            return;
        }
        Common.OpenItemPathHud(_nextWuGongData.UpgradeStepItemId2, _nextWuGongData.UpgradeStepItemNumber2, HudType.HudWuXue);
    }

    /// <summary>
    /// Sends the step request with the third argument true and no callback, whereas the step button
    /// sends false.
    /// </summary>
    public void ReqingWuGongFastMaxStep()
    {
        ProxyUser.Instance.ReqWuGongStep(null, _wuGongId, true);
    }
    public void OnBuySuccess()
    {
    }
    #region 一键按钮组件
    /// <summary>
    /// Without a server control record the layout is left as placed. A non-zero OneKeyFullLv shows
    /// the one-key button and moves the normal buttons to x -139.9; zero hides it and uses x -48.
    /// </summary>
    public void OnServerControl()
    {
        if(ProxyUser.Instance.RecServerControl == null)
            return;
        // 武功满阶 ：0 正常， 1 可一键点击
        if (ProxyUser.Instance.RecServerControl.SwitchControl.OneKeyFullLv != 0)
        {
            OneKeyStepBtn.SetActive(true);
            NormalBtnRoot.transform.localPosition = new Vector3(-139.9f, 0, 0);
        }
        else
        {
            OneKeyStepBtn.SetActive(false);
            NormalBtnRoot.transform.localPosition = new Vector3(-48f, 0, 0);
        }
    }
    #endregion
    #endregion

    #region 受动画控制的调用方法
    /// <summary>
    /// Snaps the trail to StartPos before enabling it, so each run starts there, then tweens it to
    /// EndPos over 1 second; on completion it chains into PlayEquipItemFx.
    /// </summary>
    public void PlayStepFx()//开始播放拖尾动画
    {
        TuoWei.gameObject.transform.position = StartPos.position;
        TuoWei.gameObject.SetActive(true);
        TuoWei.Play(true);
        TuoWei.gameObject.transform.DOMove(EndPos.position, 1f).OnComplete(PlayEquipItemFx);
    }

    public void PlayEquipItemFx()//播放拖尾后的回调
    {
        TuoWei.gameObject.SetActive(false);
        StepFx.Play(true);
    }
    public void StepFxFinishCallBack()//升级Fx结束回调
    {
        // Hides the step effect object once the effect has ended.
        StepFx.gameObject.SetActive(false);
    }
    #endregion
}
