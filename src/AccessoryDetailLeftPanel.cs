/*
 * Drives the left side of an accessory detail screen. It shows the accessory's attack, defence and
 * life totals, keeps three red-point badges in step, and switches among four sub-panels (refine,
 * quench, awake, set) on tab clicks. SetData must run first: it subscribes to the static
 * MainButton group-click event, selects the starting tab, reloads the accessory record and hands
 * it to all four sub-panels. Later tab clicks arrive in OnButtonClick, which shows one panel and
 * remembers the tab in _curId so that a refused click can fall back to it.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class AccessoryDetailLeftPanel : MonoBehaviour 
{
    [SerializeField]
    public List<MainButton> _tabBtns;

    private AccessorySavaInfo _AccessoryData;
    /// <summary>
    /// Holds the ID of the last accepted tab. It stays 0 until a click is accepted.
    /// </summary>
    private int _curId;

    public AccessoryDetailRefinePanel _AccessoryDetailRefinePanel;
    public AccessoryDetailQuenchPanel _AccessoryDetailQuenchPanel;
    public AccessoryJueXingPanel _AccessoryJueXingPanel;
    public AccessoryTaoZhuangPanel _AccessoryTaoZhuangPanel;

    public RedPoint RedPointRefine;
    public RedPoint RedPointQuench;
    public RedPoint RedPointJueXing;

    public UILabel AtacckLabal;
    public UILabel DenfanseLabal;
    public UILabel LifeLabal;


    public void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.AccessoryRefineQuench)
        {
            // IDs 0 to 3 map to refine, quench, awake and set. Any other ID shows no panel but is
            // still stored in _curId below.
            switch (ID)
            {
                case 0:
                    Refine();
                    break;
                case 1:
                    Quench();
                    break;
                case 2:
                    // A refused awake click re-clicks the tab whose ButtonID equals _curId, which
                    // restores the previous selection. It then returns before _curId is
                    // overwritten.
                    if (!SystemUtil.IsUnlockSystem(SystemType.AccessoryAwake))
                    {
                        HudTips.Instance.PlayTip("通过3-5后解锁觉醒");
                        for (int i = 0; i < _tabBtns.Count; i++)
                        {
                            if (_tabBtns[i].ButtonID == _curId)
                            {
                                _tabBtns[i].OnClick();
                            }
                        }
                        return;
                    }
                    // Awakening also needs a nonzero star grade in the accessory's static data;
                    // otherwise the same fall-back as above runs.
                    if (DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).StarGrade == 0)
                    {
                        HudTips.Instance.PlayTip("该品质饰品不能觉醒");
                        for (int i = 0; i < _tabBtns.Count; i++)
                        {
                            if (_tabBtns[i].ButtonID == _curId)
                            {
                                _tabBtns[i].OnClick();
                            }
                        }
                        return;
                    }
                    JueXing();
                    break;
                case 3:
                    TaoZhuang();
                    break;

            }
            _curId = ID;
        }
    }

    public void SetData(AccessorySavaInfo _AcceData, HudAccessoryType _type)
    {
        // Removed before adding, so repeated SetData calls keep a single handler; the detail screen
        // removes it when it closes.
        MainButton.OnGroupButtonClick -= OnButtonClick;
        MainButton.OnGroupButtonClick += OnButtonClick;

        for (int i = 0; i < _tabBtns.Count; i++)
        {
            // Only the button whose list index equals the HudAccessoryType value starts selected,
            // so the order of _tabBtns must follow that enum.
            if (i == (int)_type)
            {
                _tabBtns[i].Init(true);
            }
            else
            {
                _tabBtns[i].Init(false);
            }
        }

        _AccessoryData = _AcceData;
        // UpdataUI replaces _AccessoryData with the stored record for the same InstanceID, so the
        // sub-panels below receive that refreshed record rather than the argument.
        UpdataUI();
        _AccessoryDetailRefinePanel.SetData(_AccessoryData);
        _AccessoryDetailQuenchPanel.SetData(_AccessoryData);
        _AccessoryJueXingPanel.SetData(_AccessoryData);
        _AccessoryTaoZhuangPanel.SetData(_AccessoryData);
    }

    public void UpdataUI()
    {
        // Looks the accessory up again by InstanceID, so a later call picks up a changed record.
        // _AccessoryData must already be set.
        _AccessoryData = Singleton<ProxyAccessoryUser>.Instance.
            GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];

        AccessoryData AccessoryData = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        AccessoryAwakeData AccessoryAwakeData = DataManager.GetAccessoryAwakeDataByStar(_AccessoryData.AwakeLevel);

        //主界面精炼、淬炼、觉醒红点
        RedPointManager.Instance.SetRedPoint(RedPointRefine, RedPointType.饰品_可精炼, _AccessoryData.InstanceID);
        RedPointManager.Instance.SetRedPoint(RedPointQuench, RedPointType.饰品_可淬炼, _AccessoryData.InstanceID);
        RedPointManager.Instance.SetRedPoint(RedPointJueXing, RedPointType.饰品_可觉醒, _AccessoryData.InstanceID);

        // The refine level is derived from the accumulated experience (truncated to int) rather
        // than stored on the record.
        int curLevel = Singleton<ProxyAccessoryUser>.Instance.
            GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID);
        // Each total is base + (int)(level add × level rate × (1 + awake refine bonus)) +
        // potential × (int)ratio + (int)(awake rate × awake add). Example: base 100, AttackAdd 50,
        // rate 1.2 and bonus 0.5 give 90; potential 3 with ratio 10 adds 30; awake rate 0.5 × 20
        // adds 10. The label shows 230. The ratio is truncated before it is multiplied.
        AtacckLabal.text = (AccessoryData.BasicsAttack + (int)(DataManager.GetAccessoryUpgradeDataByLevel(curLevel).AttackAdd 
            * AccessoryData.LevelAttackAddRate * (1 + AccessoryAwakeData.AccessoryRefineAdd)) 
            + _AccessoryData.AttackPotential * (int)Common.GetStaticData(StaticDataEnum.GONGJIQIANLIZHI_BILI)
            + (int)(AccessoryData.AwakeAttackAddRate * AccessoryAwakeData.AttackAdd)).ToString();

        DenfanseLabal.text = (AccessoryData.BasicsDefence + (int)(DataManager.GetAccessoryUpgradeDataByLevel(curLevel).DefenceAdd 
            * AccessoryData.LevelDefenceAddRate * (1 + AccessoryAwakeData.AccessoryRefineAdd))
            + _AccessoryData.DefensePotential * (int)Common.GetStaticData(StaticDataEnum.FANGYUQIANLIZHI_BILI)
            + (int)(AccessoryData.AwakeDefenceAddRate * AccessoryAwakeData.DefenceAdd)).ToString();

        LifeLabal.text = (AccessoryData.BasicsHealth + (int)(DataManager.GetAccessoryUpgradeDataByLevel(curLevel).HealthAdd 
            * AccessoryData.LevelHealthAddRate * (1 + AccessoryAwakeData.AccessoryRefineAdd)) 
            + _AccessoryData.HpPotential * (int)Common.GetStaticData(StaticDataEnum.XULIANGQIANLIZHI_BILI)
            + (int)(AccessoryData.AwakelHealthAddRate * AccessoryAwakeData.HealthAdd)).ToString();
    }

    /// <summary>
    /// Returns the first stat whose level rate is zero, checking attack and then defence. When
    /// neither is zero it returns NoneLife without looking at the life rate.
    /// </summary>
    private RefineDetail CheckRefineDetail(AccessoryData _data)
    {
        if (_data.LevelAttackAddRate == 0)
        {
            return RefineDetail.NoneAtacck;
        }
        else if (_data.LevelDefenceAddRate == 0)
        {
            return RefineDetail.NoneDefanse;
        }
        else
        {
            return RefineDetail.NoneLife;
        }
    }

    #region 点击判断
    public void Refine()
    {
        // Each of these four methods activates exactly one sub-panel and deactivates the other
        // three.
        _AccessoryDetailRefinePanel.gameObject.SetActive(true);
        _AccessoryDetailQuenchPanel.gameObject.SetActive(false);
        _AccessoryJueXingPanel.gameObject.SetActive(false);
        _AccessoryTaoZhuangPanel.gameObject.SetActive(false);
    }

    public void Quench()
    {
        _AccessoryDetailRefinePanel.gameObject.SetActive(false);
        _AccessoryDetailQuenchPanel.gameObject.SetActive(true);
        _AccessoryJueXingPanel.gameObject.SetActive(false);
        _AccessoryTaoZhuangPanel.gameObject.SetActive(false);
    }

    public void JueXing()
    {
        _AccessoryDetailRefinePanel.gameObject.SetActive(false);
        _AccessoryDetailQuenchPanel.gameObject.SetActive(false);
        _AccessoryJueXingPanel.gameObject.SetActive(true);
        _AccessoryTaoZhuangPanel.gameObject.SetActive(false);

        // Init runs after the awake panel is activated, so it works on an active object.
        _AccessoryJueXingPanel.Init();
    }

    public void TaoZhuang()
    {
        _AccessoryDetailRefinePanel.gameObject.SetActive(false);
        _AccessoryDetailQuenchPanel.gameObject.SetActive(false);
        _AccessoryJueXingPanel.gameObject.SetActive(false);
        _AccessoryTaoZhuangPanel.gameObject.SetActive(true);

    }
    #endregion
}
