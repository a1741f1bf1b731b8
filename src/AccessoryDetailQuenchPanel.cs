/*
 * Runs the accessory quench screen. It shows an accessory's attack, defense and health potentials
 * and its remaining potential, rolls a random shift of potential between two stats, previews that
 * shift on the labels, and sends the player's commit or reject to ProxyAccessoryUser. SetData must
 * run first, because UpdataUI looks up the record by the stored InstanceID. A manual quench goes
 * Quench, then OK or Cancle. A fast quench goes FastQuench, which opens the fast panel, then
 * FastQuenchGo, after which Update repeats roll, wait, then commit or reject until resources run
 * out or StopQuench runs.
 */
using System.Collections;
using UnityEngine;

public class AccessoryDetailQuenchPanel : MonoBehaviour
{
    /// <summary>
    /// True while a rolled result is previewed but not yet sent; Quench sets it, and OK, Cancle,
    /// FastOK and FastCancle clear it, while Update sets it for every pending fast roll.
    /// </summary>
    public bool _buttonStep;
    /// <summary>
    /// Gates the roll loop in Update; set by FastQuenchGo and cleared by StopQuench.
    /// </summary>
    public bool isFastQuench;
    /// <summary>
    /// Seconds Update's coroutine waits after a committed fast roll before the next roll may start.
    /// </summary>
    public float FastQuenchOkTime;
    public float FastQuenchCancleTime;

    public UILabel RemainLabel;
    public UILabel AttackLabel;
  	public UILabel DefanseLabel;
	public UILabel LifeLabel;
	public UILabel AttackLabel2;
	public UILabel DefanseLabel2;
	public UILabel LifeLabel2;
	public UILabel NQuenchCostNum;
    public UILabel SQuenchCostNum;

	public UILabel QuenchNum;
    public UILabel QuenchNumFast;
    public UILabel QuenchCost;

    public UIToggle NormalQuench;
    public UIToggle SpecialQuench;

    public UILabel SureButton;
    public UILabel CancelButton;
    public GameObject BtnQuench;
    public GameObject QuenchStoneTip1;
    public GameObject BtnCommit;
    public GameObject BtnCancle;
    public GameObject BtnRest;
    public GameObject BtnAddQuench;
    public GameObject BtnFast;
    public GameObject BtnStop;
    public GameObject QuenchStoneTip2;

    public RedPoint RedPointQuench;
    public AccessoryFastQuenchPanel _AccessoryFastQuenchPanel;
    public AccessoryQuenchDetailPanel _AccessoryQuenchDetailPanel;
    public AccessoryFastQuenchSuccessPanel _AccessoryFastQuenchSuccessPanel;
    public GameObject DownAttack;
    public GameObject DownDefanse;
    public GameObject DownLife;
    public GameObject UpAttack;
    public GameObject UpDefanse;
    public GameObject UpLife;
    public GameObject SureAnimAttack;
    public GameObject SureAnimDefanse;
    public GameObject SureAnimLife;
	/// <summary>
	/// Cached record for the shown accessory, refreshed from ProxyAccessoryUser on every UpdataUI.
	/// </summary>
	AccessorySavaInfo _AccessoryData;

    /// <summary>
    /// Last rolled result: total potential moved and the signed change per stat, one stat being 0,
    /// one negative or 0 and one positive.
    /// </summary>
    int _Sum;
    int _attack;
    int _defanse;
    int _life;

    /// <summary>
    /// Mirrors the NormalQuench toggle at the time of the last roll, choosing QuenchType.Normal or
    /// Elaborate and which item cost applies.
    /// </summary>
    bool isNormal;

    float timerOk;
    float timerCancle;
    /// <summary>
    /// True from a fast roll until the StartQuenchOnce coroutine ends, so Update rolls at most once
    /// per cycle.
    /// </summary>
    bool isWaitQuench = false;
    /// <summary>
    /// True while a fast roll is waiting for its timer before being committed or rejected.
    /// </summary>
    bool isWaitNext = false;

    /// <summary>
    /// Stat the player is fast-quenching for; a roll whose gaining stat matches it is committed.
    /// </summary>
    FastQuenchType _fastType;
    /// <summary>
    /// Gaining stat of the latest fast roll, as returned by GetQuenchRange.
    /// </summary>
    FastQuenchType _result;

    /// <summary>
    /// Potentials and costs captured when fast quenching starts, passed to the success panel on
    /// stop so it can compare with the current record.
    /// </summary>
    int attackLinqi;
    int defanseLinqi;
    int lifeLinqi;
    int costGold;
    int costQuenchStone;
	
    /// <summary>
    /// Stores the record only so that UpdataUI can read its InstanceID and reload the current copy.
    /// </summary>
    public void SetData(AccessorySavaInfo _AcceData)
    {

        _AccessoryData = _AcceData;
        UpdataUI();

    }

    public void UpdataUI()
    {
		// Reloads by InstanceID so the labels reflect the latest proxy data; this throws if
		// SetData has not run or the ID is no longer in AccessorysDic.
		_AccessoryData = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];

        AccessorySummaryData _AccessorySummaryData = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData();
        RedPointManager.Instance.SetRedPoint(RedPointQuench, RedPointType.饰品_可淬炼, _AccessoryData.InstanceID, 0, 0, 0);

        // Primary labels show raw potentials; the second row multiplies each by its per-stat ratio
        // from static data, cast to int, e.g. potential 12 with ratio 5 shows 60.
        RemainLabel.text = _AccessoryData.RemainPotential.ToString();
        string HColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string _AttackLabel = (HColor + _AccessoryData.AttackPotential.ToString());
        string _DefanseLabel = (HColor + _AccessoryData.DefensePotential.ToString());
        string _LifeLabel = (HColor + _AccessoryData.HpPotential.ToString());

        string _AttackLabel2 = (HColor + (_AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI)).ToString());
        string _DefanseLabel2 = (HColor + (_AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI)).ToString());
        string _LifeLabel2 = (HColor + (_AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI)).ToString());

        AttackLabel.text = _AttackLabel;
		DefanseLabel.text = (_DefanseLabel);
		LifeLabel.text = (_LifeLabel);

		AttackLabel2.text = (_AttackLabel2);
		DefanseLabel2.text = (_DefanseLabel2);
		LifeLabel2.text = (_LifeLabel2);
		
      	// Item 4301 is the one Quench checks against the quench cost constants, and its bag count
      	// shows as 0 when the key is absent.
      	if(ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4301)){
        QuenchNum.text = ProxyUser.Instance.RecLogin.UserInfo.Bag[4301].ToString();
      	}else{
        QuenchNum.text = "0";
      	}


      	if(ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4301)){
        QuenchNumFast.text = ProxyUser.Instance.RecLogin.UserInfo.Bag[4301].ToString();
      	}else{
        QuenchNumFast.text = "0";
      	}
        // Cost labels read the same static constants that Quench and FastQuench check before
        // rolling.
        QuenchCost.text = "金砖" + Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN);
        NQuenchCostNum.text = "洗炼石" + Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG);
        SQuenchCostNum.text = "洗炼石" + Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN_1);


        // The reset button shows only if the bag holds at least one item 4320, the item RestQuench
        // requires.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4320))
        {
            BtnRest.SetActive(false);
        }
        else
        {
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4320] <= 0)
            {
                BtnRest.SetActive(false);
            }
            else
            {
                BtnRest.SetActive(true);
            }
        }

        // The add button shows only if the bag holds at least one item 4340, the item
        // AddAccessoryQuench requires.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4340))
        {
            BtnAddQuench.SetActive(false);
        }
        else
        {
            if ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4340] <= 0)
            {
                BtnAddQuench.SetActive(false);
            }
            else
            {
                BtnAddQuench.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Validates before asking: needs at least one item 4320 and refuses if all three potentials
    /// are already 0; the request is sent only from the dialog's OK callback.
    /// </summary>
    public void RestQuench()
    {
        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4320) 
            || (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4320] < 1)
        {
            HudTips.Instance.PlayTip("重置符不足", 1, 0, false, null);
            return;
        }

        if (_AccessoryData.AttackPotential == 0 && _AccessoryData.DefensePotential == 0 && _AccessoryData.HpPotential == 0)
        {
            HudTips.Instance.PlayTip("该饰品灵气值已重置！", 1, 0, false, null);
            return;
        }

        // The ShowDialog call passes RestQuenchCallBack as the OK action, so nothing reaches the
        // proxy unless the player confirms.
        HudDialog.Instance.ShowDialog(HudDialogType.Ok, "是否消耗重置符重置该饰品灵气值~", RestQuenchCallBack, null,"确定", "取消", -5.0f, 0.63137255f, 0.15686275f, 0.15686275f, 24, 5);
    }

    /// <summary>
    /// Needs at least one item 4340 and fewer completed add operations than the accessory data's
    /// PromoteNum; e.g. PromoteNum 5 with 3 done leaves 2, which the dialog text shows.
    /// </summary>
    public void AddAccessoryQuench()
    {
        AccessoryData _accessoryData = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4340) 
            || (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4340] < 1)
        {
            HudTips.Instance.PlayTip("灵气符不足", 1, 0, false, null);
            return;
        }
        if(Singleton<ProxyAccessoryUser>.Instance.GetAddQuenchTimes(_AccessoryData.InstanceID) >= DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).PromoteNum)
        {
            HudTips.Instance.PlayTip("该饰品已达到提升灵气值最大次数！", 1, 0, false, null);
            return;
        }

        string msg = string.Format("是否消耗灵气符X1提升该饰品灵气值\n剩余提升次数:{0}\n剩余灵气符数量:{1}",
            DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).PromoteNum - Singleton<ProxyAccessoryUser>.Instance.GetAddQuenchTimes(_AccessoryData.InstanceID), ProxyUser.Instance.RecLogin.UserInfo.Bag[4340]);

        HudDialog.Instance.ShowDialog(HudDialogType.Ok, msg, AddAccessoryQuenchCallBack, null, "确定", "取消", -5.0f, 0.63137255f, 0.15686275f, 0.15686275f, 24, 5);
    }

    /// <summary>
    /// Runs only from the dialog's OK button; the panel refreshes through OnAddAccessoryQuench.
    /// </summary>
    void AddAccessoryQuenchCallBack()
    {
        Singleton<ProxyAccessoryUser>.Instance.AddAccessoryQuench(_AccessoryData.InstanceID);
    }

    void RestQuenchCallBack()
    {
        Singleton<ProxyAccessoryUser>.Instance.RestQuench(_AccessoryData.InstanceID);
    }

    /// <summary>
    /// Starts a manual quench: validates, rolls a redistribution into the shared fields, previews
    /// it, and swaps the buttons so the player must pick OK or Cancle next.
    /// </summary>
    public void Quench()
    {
        isNormal = NormalQuench.value ? true : false;

        // No roll is made without remaining potential, which also keeps the cost passed to
        // GetQuenchRange at least 1.
        if ((int)_AccessoryData.RemainPotential <= 0)
        {
            HudTips.Instance.PlayTip("剩余潜力不足", 1, 0, false, null);
            return;
        }

        // A missing 4301 key short-circuits the OR before the indexer runs; otherwise the count is
        // checked against the cost for the selected mode, and a shortfall opens the item's
        // get-path screen.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4301) 
            || ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] < Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG) && isNormal)
            || ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] < Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN_1) && !isNormal))
        {
            HudGoodsGetPath _HudGoodsGetPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath, false, null, true, "") as HudGoodsGetPath;
            _HudGoodsGetPath.SetData(4301, 1, HudType.HudAccessory);

            return;
        }

        // The cost is capped by remaining potential, e.g. remaining 3 and static cap 10 give cost
        // 3, so the roll moves 1 to 3 points.
        if (isNormal)
        {
            GetQuenchRange(ref _Sum, ref _attack, ref _defanse, ref _life,
                  Mathf.Min((int)_AccessoryData.RemainPotential,
                  (int)Common.GetStaticData(StaticDataEnum.CUILIANZHI_ZHUANHUA_PUTONG)), (int)Common.GetStaticData(StaticDataEnum.CUILIAN_JIANXIAOQUJIAN));
        }
        else
        {
            // Only the non-normal mode checks Gold before rolling.
            if (ProxyUser.Instance.RecLogin.UserInfo.Gold < Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN))
            {
                HudTips.Instance.PlayTip("金砖不足", 1, 0, false, null);
                return;
            }

            GetQuenchRange(ref _Sum, ref _attack, ref _defanse, ref _life,
                  Mathf.Min((int)_AccessoryData.RemainPotential,
                  (int)Common.GetStaticData(StaticDataEnum.CUILIANZHI_ZHUANHUA_PUTONG)), (int)Common.GetStaticData(StaticDataEnum.CUILIAN_JIANXIAOQUJIAN));
        }
         
        // Hides quench and fast buttons so a second roll cannot overwrite the pending one before
        // it is sent.
        BtnQuench.SetActive(false);
        QuenchStoneTip1.SetActive(false);
        BtnCommit.SetActive(true);
        BtnCancle.SetActive(true);
        BtnFast.SetActive(false);

        _buttonStep = true;

        // Plays a down effect on each stat the roll changes; OnDownAttack and its siblings hide
        // them again.
        if (_attack != 0)
        {
            DownAttack.SetActive(true);
        }
        if (_defanse != 0)
        {
            DownDefanse.SetActive(true);
        }
        if (_life != 0)
        {
            DownLife.SetActive(true);
        }
    }

    /// <summary>
    /// Commits the pending roll by passing true with the rolled numbers, restores the idle buttons
    /// and plays the confirm effect on each changed stat.
    /// </summary>
    public void OK()
    {
        if (isNormal)
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, true, QuenchType.Normal);

        }
        else
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, true, QuenchType.Elaborate);
        }
        

        BtnQuench.SetActive(true);
        QuenchStoneTip1.SetActive(true);
        BtnCommit.SetActive(false);
        BtnCancle.SetActive(false);
        BtnFast.gameObject.SetActive(true);

        // Quench set _buttonStep to true, so the toggle returns it to false.
        _buttonStep = !_buttonStep;


        if (_attack != 0)
        {
            SureAnimAttack.SetActive(true);
        }
        if (_defanse != 0)
        {
            SureAnimDefanse.SetActive(true);
        }
        if (_life != 0)
        {
            SureAnimLife.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the same rolled numbers with false to reject them, then restores the idle buttons and
    /// plays up effects on the changed stats.
    /// </summary>
    public void Cancle()
    {
        if (isNormal)
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, false, QuenchType.Normal);
        }
        else
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, false, QuenchType.Elaborate);
        }

        BtnQuench.SetActive(true);
        QuenchStoneTip1.SetActive(true);
        BtnCommit.SetActive(false);
        BtnCancle.SetActive(false);
        BtnFast.SetActive(true);

        _buttonStep = !_buttonStep;

        if (_attack != 0)
        {
            UpAttack.SetActive(true);
        }
        if (_defanse != 0)
        {
            UpDefanse.SetActive(true);
        }
        if (_life != 0)
        {
            UpLife.SetActive(true);
        }
    }

    /// <summary>
    /// Writes base plus change onto two labels: the gaining one as e.g. 10(+7) in green, the losing
    /// one as e.g. 4(-2) in red, since reduceNum1 already carries its minus sign; [-] closes the
    /// NGUI color tag.
    /// </summary>
    void SetLabelVaule(UILabel Green1, UILabel Red1, int GreenNum1, int RedNum1, int addnum1, int reduceNum1)
    {
        string HColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string GreenNumCol = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
        string RedNumCol = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        string RedString = HColor + RedNum1.ToString() + "(" + RedNumCol + reduceNum1 + "[-])";
        string GreenString = HColor + GreenNum1.ToString() + "(" + GreenNumCol + "+" + addnum1 + "[-])";

        Green1.text = GreenString;
        Red1.text = RedString;
    }

    /// <summary>
    /// Rolls one redistribution: picks a pair of stats, moves OtherSum from the loser and gives the
    /// gainer Sum plus that loss, writes the preview labels and returns the gaining stat. The ref
    /// parameters shadow the fields of the same names, so the results land in whatever fields the
    /// caller passes.
    /// </summary>
    FastQuenchType GetQuenchRange(ref int _Sum, ref int _attack, ref int _defanse, ref int _life, int _cost, int _down)
    {
        // Outputs are zeroed first because every branch adds to or subtracts from them.
        _Sum = 0;
        _attack = 0;
        _defanse = 0;
        _life = 0;
        FastQuenchType _type = FastQuenchType.none;
        int Sum = 0;
        // propertyType is 0, 1 or 2 and chooses the stat left untouched (attack, defense, health);
        // Updown is 0 or 1 and chooses which of the other two gains.
        int propertyType = Random.Range(0, 3);
        int Updown = Random.Range(0, 2);
        string HColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        string GreenNumCol = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
        string RedNumCol = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        // Sum is the net gain in potential: 1 when the cost is 1 or less, otherwise uniform from 1
        // to _cost inclusive, e.g. cost 4 gives 1 to 4.
        if (_cost <=1)
        {
            Sum = 1;
        }
        else
        {
            Sum = Random.Range(1, _cost + 1);
        }

        // OtherSum is the amount taken from the losing stat; Random.Range on ints excludes its
        // upper bound, so with Sum 5 and _down -4 the bound is 4 and OtherSum is 1 to 3.
        int OtherSum = Random.Range(1, Mathf.Min(Sum, -_down));

        switch (propertyType)
        {
            case 0:
                // Defense loses and health gains; attack stays 0.
                if (Updown == 0)
                {

                    _attack = 0;
                    _defanse = _defanse - OtherSum;
                    // A loss is capped at the stat's current potential so it cannot go below 0,
                    // e.g. defense 1 with OtherSum 2 loses only 1.
                    if (_AccessoryData.DefensePotential + _defanse < 0)
                    {
                        _defanse = -_AccessoryData.DefensePotential;
                    }
                    // Gain is Sum minus the negative loss, so gain plus loss always equals Sum;
                    // e.g. Sum 5, loss -2 gives health +7, net +5.
                    _life = _life + (Sum - _defanse);

                    SetLabelVaule(LifeLabel, DefanseLabel, _AccessoryData.HpPotential, _AccessoryData.DefensePotential, _life, _defanse);


                    SetLabelVaule(LifeLabel2, DefanseLabel2,
                        _AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI),
                        _AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI),
                        _life * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI),
                        _defanse * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI));

                    // The returned type names the gaining stat, which Update compares with the
                    // fast-quench target.
                    _type = FastQuenchType.health;
                }
                else
                {

                    // Health loses and defense gains, with the same cap on the loss.
                    _attack = 0;
                    _life = _life - OtherSum;
                    if(_AccessoryData.HpPotential + _life < 0)
                    {
                        _life = -_AccessoryData.HpPotential;
                    }

                    // Traced: Sum 3 and health 10 with OtherSum 1 give _life -1 and defense +4.
                    _defanse = _defanse + (Sum - _life);

                    SetLabelVaule(DefanseLabel, LifeLabel, _AccessoryData.DefensePotential, _AccessoryData.HpPotential, _defanse, _life);


                    SetLabelVaule(DefanseLabel2, LifeLabel2,
                        _AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI),
                        _AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI),
                        _defanse * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI),
                        _life * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI));

                    _type = FastQuenchType.defanse;
                }
                break;
            case 1:
                if (Updown == 0)
                {

                    _defanse = 0;
                    _attack = _attack - OtherSum;
                    if (_AccessoryData.AttackPotential + _attack < 0)
                    {
                        _attack = -_AccessoryData.AttackPotential;
                    }
                    _life = _life + (Sum - _attack);



                    SetLabelVaule(LifeLabel, AttackLabel, _AccessoryData.HpPotential, _AccessoryData.AttackPotential, _life, _attack);


                    SetLabelVaule(LifeLabel2, AttackLabel2,
                        _AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI),
                        _AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI),
                        _life * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI),
                        _attack * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI));

                    _type = FastQuenchType.health;
                }
                else
                {
                    _defanse = 0;
                    _life = _life - OtherSum;
                    if (_AccessoryData.HpPotential + _life < 0)
                    {
                        _life = -_AccessoryData.HpPotential;
                    }
                    _attack = _attack + (Sum - _life);




                    SetLabelVaule(AttackLabel, LifeLabel, _AccessoryData.AttackPotential, _AccessoryData.HpPotential, _attack, _life);


                    SetLabelVaule(AttackLabel2, LifeLabel2,
                        _AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI),
                        _AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI),
                        _attack * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI),
                        _life * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI));

                    _type = FastQuenchType.attack;
                }
                break;
            case 2:
                if (Updown == 0)
                {

                    _life = 0;
                    _attack = _attack - OtherSum;
                    if (_AccessoryData.AttackPotential + _attack < 0)
                    {
                        _attack = -_AccessoryData.AttackPotential;
                    }
                    _defanse = _defanse + (Sum - _attack);


                    SetLabelVaule(DefanseLabel, AttackLabel, _AccessoryData.DefensePotential, _AccessoryData.AttackPotential, _defanse, _attack);

                    SetLabelVaule(DefanseLabel2, AttackLabel2,
                        _AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI),
                        _AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI),
                        _defanse * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI),
                        _attack * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI));

                    _type = FastQuenchType.defanse;
                }
                else
                {
                    _life = 0;
                    _defanse = _defanse - OtherSum;
                    if (_AccessoryData.DefensePotential + _defanse < 0)
                    {
                        _defanse = -_AccessoryData.DefensePotential;
                    }
                    _attack = _attack + (Sum - _defanse);

                    SetLabelVaule(AttackLabel, DefanseLabel, _AccessoryData.AttackPotential, _AccessoryData.DefensePotential, _attack, _defanse);

                    SetLabelVaule(AttackLabel2, DefanseLabel2,
                        _AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI),
                        _AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI),
                        _attack * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI),
                        _defanse * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI));

                    _type = FastQuenchType.attack;
                }
                break;
            default:
                break;
        }
        // The net shift Sum is what the proxy receives as _Sum; the remaining label previews its
        // deduction, e.g. 20 remaining and Sum 3 shows 17.
        _Sum = Sum;
        RemainLabel.text = (_AccessoryData.RemainPotential - Sum).ToString();

        return _type;
    }

    /// <summary>
    /// Runs the same resource checks as Quench, then opens the fast-quench panel and hands it this
    /// panel; no roll happens here.
    /// </summary>
    public void FastQuench()
    {
        isNormal = NormalQuench.value ? true : false;

        if ((int)_AccessoryData.RemainPotential <= 0)
        {
            HudTips.Instance.PlayTip("剩余潜力不足", 1, 0, false, null);
            return;
        }

        if (!ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4301) ||
            ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] < Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG) && isNormal)
            || ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] < Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN_1) && !isNormal))
        {
            HudGoodsGetPath _HudGoodsGetPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath, false, null, true, "") as HudGoodsGetPath;
            _HudGoodsGetPath.SetData(4301, 1, HudType.HudAccessory);
            return;
        }

        // Gold matters only in the non-normal mode; for the normal mode the condition is false
        // whatever the balance.
        if (ProxyUser.Instance.RecLogin.UserInfo.Gold < Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN) && !isNormal)
        {
            HudTips.Instance.PlayTip("金砖不足", 1, 0, false, null);
            return;
        }
        
        _AccessoryFastQuenchPanel.gameObject.SetActive(true);
        _AccessoryFastQuenchPanel.SetData(this);
    }

    /// <summary>
    /// Starts the roll loop driven by Update, targeting the given stat. The snapshot of potentials
    /// and costs taken here is what StopQuench later reports.
    /// </summary>
    public void FastQuenchGo(FastQuenchType _type)
    {
        isFastQuench = true;
        _fastType = _type;

        BtnFast.SetActive(false);
        BtnStop.SetActive(true);
        QuenchStoneTip2.SetActive(true);

        BtnQuench.SetActive(false);
        QuenchStoneTip1.SetActive(false);

        attackLinqi = _AccessoryData.AttackPotential;
        defanseLinqi = _AccessoryData.DefensePotential;
        lifeLinqi = _AccessoryData.HpPotential;
        costGold = _AccessoryData.QuenchCostGold;
        costQuenchStone = _AccessoryData.QuenchCostNum;
    }

    /// <summary>
    /// Ends the loop and resets both wait flags so a later FastQuenchGo starts rolling on its first
    /// Update; a coroutine still running can only clear isWaitQuench, which is already false.
    /// </summary>
    public void StopQuench()
    {
        isFastQuench = false;
        isWaitQuench = false;
        isWaitNext = false;
        BtnFast.SetActive(true);
        BtnStop.SetActive(false);
        QuenchStoneTip2.SetActive(false);

        BtnQuench.SetActive(true);
        QuenchStoneTip1.SetActive(true);

        // A roll still pending is rejected first so it is never left unsent.
        if (_buttonStep)
        {
            FastCancle();
        }

        _AccessoryFastQuenchSuccessPanel.gameObject.SetActive(true);
        _AccessoryFastQuenchSuccessPanel.SetData(_fastType,_AccessoryData, attackLinqi, defanseLinqi, lifeLinqi, costGold, costQuenchStone);
    }

    /// <summary>
    /// Commits the pending fast roll and plays only the confirm effect of the target stat, since a
    /// commit happens only when the roll's gaining stat matches it.
    /// </summary>
    public void FastOK()
    {
        if (isNormal)
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, true, QuenchType.Normal);

        }
        else
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, true, QuenchType.Elaborate);
        }

        _buttonStep = false;

        switch (_fastType)
        {
            case FastQuenchType.attack:
                SureAnimAttack.SetActive(true);
                break;
            case FastQuenchType.defanse:
                SureAnimDefanse.SetActive(true);
                break;
            case FastQuenchType.health:
                SureAnimLife.SetActive(true);
                break;
        }

    }

    /// <summary>
    /// Rejects the pending fast roll with false; used by the loop on a mismatch and by StopQuench
    /// on a pending roll.
    /// </summary>
    public void FastCancle()
    {
        if (isNormal)
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, false, QuenchType.Normal);
        }
        else
        {
            Singleton<ProxyAccessoryUser>.Instance.AccessoryQuench(_AccessoryData.InstanceID, _Sum, _attack, _defanse, _life, false, QuenchType.Elaborate);
        }


        _buttonStep = false;
    }

    /// <summary>
    /// Fast-quench state machine, each frame while isFastQuench: if idle, check resources and roll;
    /// if a roll waits, count time, then commit or reject and start the cooldown coroutine that
    /// reopens the idle state.
    /// </summary>
    void Update()
    {
        if (isFastQuench)
        {
            // The mode is reread every frame, so switching the toggle mid-loop changes which costs
            // are checked and which QuenchType is sent.
            isNormal = NormalQuench.value ? true : false;
            if (!isWaitQuench)
            {
                // Any shortage stops the loop through StopQuench, using the same checks as
                // FastQuench plus remaining potential; the 4301 key check short-circuits before
                // the indexer.
                if ((int)_AccessoryData.RemainPotential <= 0 || 
                    !ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(4301) ||
                    ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] < Common.GetStaticData(StaticDataEnum.CUILIANSHI_XIAOHAO_PUTONG) && isNormal)
                    || ((int)ProxyUser.Instance.RecLogin.UserInfo.Bag[4301] < Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN_1) && !isNormal)
                    || ((ProxyUser.Instance.RecLogin.UserInfo.Gold < Common.GetStaticData(StaticDataEnum.CUILIAN_XIAOHAOJINZHUAN)) && !isNormal))
                {
                    StopQuench();
                    return;

                }

                if (isNormal)
                {
                    _result = GetQuenchRange(ref _Sum, ref _attack, ref _defanse, ref _life,
                        Mathf.Min((int)_AccessoryData.RemainPotential,
                        (int)Common.GetStaticData(StaticDataEnum.CUILIANZHI_ZHUANHUA_PUTONG)), (int)Common.GetStaticData(StaticDataEnum.CUILIAN_JIANXIAOQUJIAN));
                }
                else
                {
                    _result = GetQuenchRange(ref _Sum, ref _attack, ref _defanse, ref _life,
                         Mathf.Min((int)_AccessoryData.RemainPotential,
                         (int)Common.GetStaticData(StaticDataEnum.CUILIANZHI_ZHUANHUA_PUTONG)), (int)Common.GetStaticData(StaticDataEnum.CUILIAN_JIANXIAOQUJIAN));
                }
                // Setting both flags blocks new rolls until the coroutine ends and starts the
                // decision timer.
                isWaitQuench = true;
                isWaitNext = true;
            }
            else
            {
                if (isWaitNext)
                {

                    // A roll whose gaining stat differs from the target is rejected after the
                    // wait; a matching one is committed.
                    if (_result != _fastType)
                    {
                        
                        _buttonStep = true;
                        timerCancle += Time.deltaTime;

                        // Both outcomes wait FastQuenchCancleTime; timerCancle is reset after each
                        // decision so every roll is timed from zero.
                        if (timerCancle > FastQuenchCancleTime)
                        {
                            FastCancle();
                            isWaitNext = false;
                            // After a reject the next roll waits FastQuenchCancleTime; after a
                            // commit it waits FastQuenchOkTime.
                            StartCoroutine(StartQuenchOnce(FastQuenchCancleTime));
                            timerCancle = 0;
                        }

                    }
                    else
                    {

                        _buttonStep = true;
                        timerCancle += Time.deltaTime;

                        if (timerCancle > FastQuenchCancleTime)
                        {
                            FastOK();
                            isWaitNext = false;
                            StartCoroutine(StartQuenchOnce(FastQuenchOkTime));
                            timerCancle = 0;
                        }

                    }
                }
            }

        }


    }

    /// <summary>
    /// Cooldown between fast rolls: after the delay it clears isWaitQuench, which lets Update roll
    /// again.
    /// </summary>
    IEnumerator StartQuenchOnce(float _time)
    {
        yield return new WaitForSeconds(_time);

        isWaitQuench = false;

    }

    /// <summary>
    /// Opens the detail panel with the currently cached record.
    /// </summary>
    public void ShowDetail()
    {
        _AccessoryQuenchDetailPanel.gameObject.SetActive(true);
        _AccessoryQuenchDetailPanel.SetData(_AccessoryData);
    }

    /// <summary>
    /// Reloads the record and labels after the add operation, then replays the remaining-potential
    /// label's scale tween from its start.
    /// </summary>
    public void OnAddAccessoryQuench(int _id)
    {
        UpdataUI();
        RemainLabel.GetComponent<TweenScale>().ResetToBeginning();
        RemainLabel.GetComponent<TweenScale>().PlayForward();
    }

    #region 动画事件
    /// <summary>
    /// Animation-event handlers: each hides the effect object that Quench or Cancle switched on for
    /// its stat.
    /// </summary>
    public void OnDownAttack()
    {
        DownAttack.SetActive(false);
    }

    public void OnDownDefanse()
    {
        DownDefanse.SetActive(false);
    }

    public void OnDownLife()
    {
        DownLife.SetActive(false);
    }

    public void OnUpAttack()
    {
        UpAttack.SetActive(false);
    }

    public void OnUpDefanse()
    {
        UpDefanse.SetActive(false);
    }

    public void OnUpLife()
    {
        UpLife.SetActive(false);
    }

    /// <summary>
    /// Confirm animation end: hides all three confirm effects, then pulses both labels of each stat
    /// the last roll changed, plus the remaining label.
    /// </summary>
    public void OnSure()
    {
        SureAnimAttack.SetActive(false);
        SureAnimDefanse.SetActive(false);
        SureAnimLife.SetActive(false);

        // Relies on _attack, _defanse and _life still holding the last roll, so a new roll before
        // the event changes which labels pulse.
        if (_attack != 0)
        {
            AttackLabel.GetComponent<TweenScale>().ResetToBeginning();
            AttackLabel.GetComponent<TweenScale>().PlayForward();

            AttackLabel2.GetComponent<TweenScale>().ResetToBeginning();
            AttackLabel2.GetComponent<TweenScale>().PlayForward();
        }
        if (_defanse != 0)
        {
            DefanseLabel.GetComponent<TweenScale>().ResetToBeginning();
            DefanseLabel.GetComponent<TweenScale>().PlayForward();

            DefanseLabel2.GetComponent<TweenScale>().ResetToBeginning();
            DefanseLabel2.GetComponent<TweenScale>().PlayForward();
        }
        if (_life != 0)
        {
            LifeLabel.GetComponent<TweenScale>().ResetToBeginning();
            LifeLabel.GetComponent<TweenScale>().PlayForward();

            LifeLabel2.GetComponent<TweenScale>().ResetToBeginning();
            LifeLabel2.GetComponent<TweenScale>().PlayForward();
        }

        RemainLabel.GetComponent<TweenScale>().ResetToBeginning();
        RemainLabel.GetComponent<TweenScale>().PlayForward();

    }
    #endregion
}
