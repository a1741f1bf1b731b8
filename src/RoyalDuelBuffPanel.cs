/*
 * Offers up to three star-priced buffs. At the start, the star budget comes from yesterday's
 * stars. During waves, including sweep (SaoDang) mode, costs are fixed by slot. OpenPanel sets the
 * mode flags and the budget. SetData then initializes BuffItems, with ids drawn from layer data by
 * RandomGenerateBuffs through a weighted random pick per group. AutoSelect picks without player
 * input. In sweep mode it calls GetBuff once for each remaining pop; otherwise it clicks one item.
 * The panel closes on the ROYALDUES_SHUXINGEANINOTIFY_SUCCESS broadcast or through direct calls.
 * ClosePanel sets NeedPopNext and runs CloseCallback only while NeedPopSaoDangBuffUI is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoyalDuelBuffPanel : MonoBehaviour
{
    /// <summary>
    /// For example, 12 stars yesterday gives CeilToInt(2.4) = 3 usable stars.
    /// </summary>
    private const float STAR_TO_BUFF_RATE = 0.2f;//折算率

    [SerializeField]
    public List<RoyalDuelBuffItem> BuffItems;
    public Callback CloseCallback;

    public PanelEffect PanelEffect;

    public GameObject FastSelectBtn;

    public UILabel CanUseStarNumLbl;

    public UILabel AttackAddPctLbl;
    public UILabel DefenceAddPctLbl;
    public UILabel HealthAddPctLbl;
    public UILabel AddDamageAddPctLbl;
    public UILabel CriticalAddPctLbl;
    public UILabel AntiDamageAddPctLbl;
    public UILabel SelectCount;

    /// <summary>
    /// Slot costs appended by each non-start SetData (3, 20, 40 for slots 0 to 2). AutoSelect reads
    /// them by slot index.
    /// </summary>
    private List<int> costStarList = new List<int>();
    private HudRoyalDuel _manager;
    private bool IsBeginningAdd;
    public bool IsSaoDang;
    /// <summary>
    /// The star budget the items check before requesting a buff, and the number shown in
    /// CanUseStarNumLbl.
    /// </summary>
    public int _canUseStar;

    /// <summary>
    /// Set once a choice is made. While it is set, item clicks and AutoSelect do nothing.
    /// </summary>
    public bool IsSelect;

    public HudRoyalDuel Manager
    {
        get { return _manager; }
    }

    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
        for (int i = 0; i < BuffItems.Count; i++)
        {
            BuffItems[i].SelectFx.SetActive(false);
        }
    }

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ROYALDUES_SHUXINGEANINOTIFY_SUCCESS.ToString(), GetBuffCallback);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROYALDUES_SHUXINGEANINOTIFY_SUCCESS.ToString(), GetBuffCallback);
    }

    /// <summary>
    /// Entries are assigned in dictionary enumeration order. Entries beyond BuffItems.Count are
    /// ignored. At the start, each value is used as the cost; otherwise the cost depends only on
    /// the slot position.
    /// </summary>
    public void SetData(Dictionary<int, int> buffs, bool beginningAdd = false)
    {
        int i = 0;
        foreach (KeyValuePair<int, int> _pair in buffs)
        {
            if (i < BuffItems.Count)
            {
                if (beginningAdd == true)
                {
                    BuffItems[i].Init(this, _pair.Key, _pair.Value, beginningAdd);
                }
                else
                    switch (i)
                    {
                        case 0:
                            BuffItems[i].Init(this, _pair.Key, 3);
                            costStarList.Add(3);
                            break;
                        case 1:
                            BuffItems[i].Init(this, _pair.Key, 20);
                            costStarList.Add(20);
                            break;
                        case 2:
                            BuffItems[i].Init(this, _pair.Key, 40);
                            costStarList.Add(40);
                            break;
                        // A fourth or later slot only logs an error. Its item is not initialized,
                        // but the index still advances.
                        default:
                            Debug.LogError("Buff数据有问题!!");
                            break;
                    }
                    
                i++;

            }
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        string mainColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        string nameColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);

        // The fast-select button is hidden in start mode.
        FastSelectBtn.SetActive(!IsBeginningAdd);

        if (IsSaoDang)
        {            
            SelectCount.text = string.Format("{0}你还剩余{1}{2}[-]次选择机会[-]", nameColor, mainColor, Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.SaoDangRemainPopCount);
        }
        else
        {
            // Outside sweep mode there is always one choice left.
            SelectCount.text = string.Format("{0}你还剩余{1}{2}[-]次选择机会[-]", nameColor, mainColor, 1);
        }
        CanUseStarNumLbl.text = _canUseStar.ToString();
        SetProperty(AttackAddPctLbl, RoyalDuelBuffType.AddAttack);
        SetProperty(DefenceAddPctLbl, RoyalDuelBuffType.AddDefence);
        SetProperty(HealthAddPctLbl, RoyalDuelBuffType.AddHealth);
        SetProperty(AddDamageAddPctLbl, RoyalDuelBuffType.AddDamage);
        SetProperty(CriticalAddPctLbl, RoyalDuelBuffType.Critical);
        SetProperty(AntiDamageAddPctLbl, RoyalDuelBuffType.ReduceDamage);
    }

    private void SetProperty(UILabel _lbl, RoyalDuelBuffType _type)
    {
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurBuffDatas.ContainsKey((int)_type))
        {
			// The stored value is formatted to four decimals as "type;value" and passed to
			// HandleBuffStr for display. Missing buff types show "0%".
			_lbl.text = Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr((int)_type + ";" + "" + Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurBuffDatas[(int)_type].ToString("#0.0000"));
        }
        else
        {
            _lbl.text = "0%";
        }
    }

    public void OpenPanel(bool beginning = false, Callback callback = null, bool _isSaoDang = false)
    {
        this.PanelEffect.Do();
        gameObject.SetActive(true);
        CloseCallback = callback;
        IsBeginningAdd = beginning;
        IsSaoDang = _isSaoDang;
        IsSelect = false;
        // In start mode, one buff each from groups 4, 5 and 6 is offered, all at the same cost
        // usNum. If yesterday's stars were 0, SetData is not called and the items keep their
        // earlier state.
        if (beginning)
        {
            int _starNum = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LastDayStarsNum;
            if (_starNum > 0)
            {
                int usNum = Mathf.CeilToInt(_starNum * STAR_TO_BUFF_RATE);
                _canUseStar = usNum;
                if (usNum > 0)
                {
                    Dictionary<int, int> buffDataDic = new Dictionary<int, int>();//Id,需要星星数
                    buffDataDic.Add(DataManager.GetRoyalDuelBuffDataByGroupId(4).Id, usNum);//武力
                    buffDataDic.Add(DataManager.GetRoyalDuelBuffDataByGroupId(5).Id, usNum);//防御
                    buffDataDic.Add(DataManager.GetRoyalDuelBuffDataByGroupId(6).Id, usNum);//生命
                    SetData(buffDataDic, beginning);
                }
                else
                {
                    Debug.LogError("昨日星星转化数为0！！！");
                }
            }
            else
            {
                Debug.LogError("昨日星星数为0！！！");
            }
        }
        else
        {
            int level = 0;
            if (IsSaoDang)
            {
                level = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.SaoDangIndex;//当前波数
                //重新结算邻近波数
                _canUseStar = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.SaoDangRemainStarCount - (_manager.Layer - level) * 3 * 3;
            }
            else
            {
                _canUseStar = (int)Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CanUseStarNums;
                level = (int)Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.PassedLayer;
            }
            SetData(RandomGenerateBuffs(level), beginning);

        }
    }


    /// <summary>
    /// Draws one id from each of the three groups in the layer's data. The ids become keys, so they
    /// must differ. Costs are stored as 0 because non-start SetData uses the slot costs instead.
    /// </summary>
    public Dictionary<int/*id*/, int/*星星数*/> RandomGenerateBuffs(int _level)
    {
        Dictionary<int, int> _dic = new Dictionary<int, int>();
        string[] strs1 = Ex.GetObject(DataManager.RoyalDuelLayerData, _level).BuffGroup1.Split('|');
        string[] strs2 = Ex.GetObject(DataManager.RoyalDuelLayerData, _level).BuffGroup2.Split('|');
        string[] strs3 = Ex.GetObject(DataManager.RoyalDuelLayerData, _level).BuffGroup3.Split('|');
        _dic.Add(GetBuffId(strs1), 0);
        _dic.Add(GetBuffId(strs2), 0);
        _dic.Add(GetBuffId(strs3), 0);

        return _dic;
    }

    /// <summary>
    /// Weighted pick over "id;weight" entries. Random.Range excludes its upper bound. For example,
    /// "101;1|102;3" totals 4: a roll of 0 gives 101, and rolls 1 to 3 give 102. A weight total of
    /// 0 returns -1.
    /// </summary>
    private int GetBuffId(string[] _buffStr)
    {
        if (_buffStr.Length == 0)
            return -1;

        int _factorTotals = 0;
        for (int i = 0; i < _buffStr.Length; i++)
        {
            string[] temp = _buffStr[i].Split(';');
            int _factor2 = int.Parse(temp[1]);
            _factorTotals += _factor2;
        }

        int _random = UnityEngine.Random.Range(0, _factorTotals);
		for (int i = 0; i < _buffStr.Length; i++)
		{
            if (_random < GetFactor(_buffStr, i))
            {
                return int.Parse (_buffStr[i].Split(';')[0]);
            }
        }
        return -1;
    }

    /// <summary>
    /// Sums the weights of entries 0 through index inclusive, giving the cumulative bound that
    /// GetBuffId compares its roll against.
    /// </summary>
    private int GetFactor(string[] _buffStr, int index)
    {
        int _totals = 0;
        for (int i = 0; i < _buffStr.Length; i++)
        {
            if (i <= index)
            {
                string[] temp = _buffStr[i].Split(';');
                int _factor2 = int.Parse(temp[1]);
                _totals += _factor2;
            }
        }
        return _totals;
    }

    /// <summary>
    /// Same draw as RandomGenerateBuffs, but in a list. This keeps slot order, allows repeated ids,
    /// and lets AutoSelect index the result by slot.
    /// </summary>
    public List<int> RandomGenerateBuffsList(int _level)
    {
        List<int> _list = new List<int>();
        string[] strs1 = Ex.GetObject(DataManager.RoyalDuelLayerData, _level).BuffGroup1.Split('|');
        string[] strs2 = Ex.GetObject(DataManager.RoyalDuelLayerData, _level).BuffGroup2.Split('|');
        string[] strs3 = Ex.GetObject(DataManager.RoyalDuelLayerData, _level).BuffGroup3.Split('|');
        _list.Add(GetBuffId(strs1));
        _list.Add(GetBuffId(strs2));
        _list.Add(GetBuffId(strs3));

        return _list;
    }

    public void AutoSelect()
    {
        if (IsSelect)
            return;
        if (IsSaoDang)
        {
            Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.IsAutoSelect = true;
            Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.IsAutoSelect = true;
            // The pass count is fixed from SaoDangRemainPopCount before the loop starts. The sweep
            // index and star count are re-read on every pass.
            for (int i = 0, cnt = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.SaoDangRemainPopCount; i < cnt; i++)
            {
                int buffIndex = 0;
                List<int> _randomBuff = RandomGenerateBuffsList(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.SaoDangIndex);
                int levelIndex = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.SaoDangIndex;
                //重新结算邻近波数
                _canUseStar = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.SaoDangRemainStarCount - (_manager.Layer - levelIndex) * 3 * 3;
                // Scans from the most expensive slot down. It takes the first slot whose cost is
                // strictly below the budget and whose buff is not a reset, or is a reset when
                // WuXueCanUseCount is 0 or less, or is slot 1. With a budget of 25: slot 3 (40) is
                // skipped, and slot 2 (20) is taken unless it is a reset. If nothing matches,
                // buffIndex stays 0.
                for (int j = BuffItems.Count; j > 0; j--)
                {
                    RoyalDuelBuffData _data = DataManager.GetRoyalDuelBuffDataById(_randomBuff[j - 1]);
                    if (_canUseStar > costStarList[j - 1])
                    {
                        if (_data.Type != 2)
                        {
                            buffIndex = j-1;
                            break;
                        }
                        else
                        {
                            if ((Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.WuXueCanUseCount <= 0 && _data.Type == 2) ||
                                j == 1)
                            {
                                buffIndex = j-1;
                                break;
                            }
                        }
                    }
                }
               
                RoyalDuelBuffData _data1 = DataManager.GetRoyalDuelBuffDataById(_randomBuff[buffIndex]);
                Dictionary<int, float> buffDic = new Dictionary<int, float>();

                
                // Only attribute buffs fill the dictionary. A reset is sent with an empty one.
                if (_data1.Type == 1)
                {
                    string[] strs = _data1.Addition.Split('|');
					for (int j = 0; j < strs.Length; j++)
					{
						buffDic.Add(ProxyAttr.GetAttrID(strs[j]), float.Parse(strs[j].Split(';')[1]));
					}                    
                    // No callback is passed here, so the item's success handling and SelectFx are
                    // skipped.
                    Singleton<ProxyRoyalDuel>.Instance.GetBuff(costStarList[buffIndex], buffDic, null, IsSaoDang, RoyalDuelBuffGroupType.Attribute);
                }
                else
                {
                    Singleton<ProxyRoyalDuel>.Instance.GetBuff(costStarList[buffIndex], buffDic, null, IsSaoDang, RoyalDuelBuffGroupType.WuXueReset);
                }
            }
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
            // After every pass, the save is flagged once, the manager is notified, and the panel
            // closes.
            _manager.AutoSelectCallBack();
            //玩家放弃选择，跳过这三个选项
            ClosePanel();
        }
        else
        {
            // Uses the same preference as the sweep scan, but acts through Invoke_ClickItem, which
            // runs its own star and IsSelect checks.
            for (int i = BuffItems.Count; i > 0; i--)
            {
                if (_canUseStar > costStarList[i-1])
                {
                    if (BuffItems[i - 1]._BuffType != RoyalDuelBuffGroupType.WuXueReset)
                    {
                        BuffItems[i - 1].Invoke_ClickItem();
                        break;
                    }
                    else
                    {
                        if ( (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.WuXueCanUseCount <= 0 && BuffItems[i - 1]._BuffType == RoyalDuelBuffGroupType.WuXueReset) ||
                            i == 1
                            )
                        {
                            BuffItems[i - 1].Invoke_ClickItem();
                            break;
                        }
                    }
                }
            }
        }
        // IsSelect is set even when no item was clicked.
        IsSelect = true;
    }

    public void GetBuffCallback()
    {
        // Runs on the ROYALDUES_SHUXINGEANINOTIFY_SUCCESS broadcast. It closes the panel and then
        // clears every card's selection effect.
        ClosePanel();
        for (int i = 0; i < BuffItems.Count; i++)
        {
            BuffItems[i].SelectFx.SetActive(false);
        }
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
        _manager.NeedPopNext = true;
        if (CloseCallback != null && Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopSaoDangBuffUI == false)
        {
            CloseCallback();
        }
    }
}
