/*
 * Shows the inlay view for one selected WuGong entry: its icon prefab, its name, its unlock effect
 * and three bonus totals summed from the XiangQianContentPanel slots. Both OnSelectWuXueItem
 * overloads take the small system type as id / 100 and check whether the user owns any WuGong in
 * that group. They then pass the type to the manager, the scroll list, the content panel and the
 * bag panel before calling UpdateUI. The int overload also handles the WUXUE_SELECT_WUXUE
 * broadcast while AddListener is in effect. Init must run first because it stores the manager.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;


public class XiangQianWuxuePanel : MonoBehaviour
{
    public XiangQianLeftWuXueScrollViewPanel ScrollViewPanel;
    public XiangQianContentPanel XiangQianContentPanel;
    [HideInInspector]
    public int SelectWugongID;

    public GameObject ItemRoot;
    [HideInInspector]
    public GameObject WuXueIconItem;
    WuXueIcon _wuXueIcon;
    /// <summary>
    /// True when the user owns any WuGong in the selected group; it controls FxRoot visibility and
    /// is passed to the content panel.
    /// </summary>
    bool _unlock;

    public UILabel NameLbl;
    public UILabel AttribValueLbl_1;
    public UILabel AttribValueLbl_2;
    public UILabel AttribValueLbl_3;

    public GameObject Tip;

    HudXiangQian _manager;

    int _smallSystemType;

    public int SmallSystemType { get { return _smallSystemType; } }
    Dictionary<int, int> _attributions = new Dictionary<int, int>();
    List<Sprite> _attribSprites = new List<Sprite>();
    List<int> _attribValues = new List<int>();
    public void Init(HudXiangQian manager)
    {
        _manager = manager;
        ClosePanel();
        ScrollViewPanel.Init();
        XiangQianContentPanel.Init(manager);
        // WuXueItems needs at least one entry, because the first entry's id is selected.
        OnSelectWuXueItem(ScrollViewPanel.WuXueItems[0].WuGongData.Id);
    }

    public void UpdateUI()
    {
        HandleAttribution();
        // The previous icon instance is destroyed before a new one is made, so ItemRoot holds at
        // most one icon from this panel.
        if (WuXueIconItem != null)
        {
            Destroy(WuXueIconItem);
        }


        // With id 0, no icon is created and the name and tip keep their earlier state, but the
        // bonus labels below still refresh.
        if (SelectWugongID != 0)
        {
            WuXueIconItem = Instantiate((GameObject)GameRunningData.Instance.Load(ResourceType.Fx + "/WuGong/Icon/" + Ex.GetObject(DataManager.WuGongData, SelectWugongID).Icon,CacheResType.None));
            WuXueIconItem.transform.parent = ItemRoot.transform;
            WuXueIconItem.transform.localPosition = Vector3.zero;
            WuXueIconItem.transform.localScale = new Vector3(0.56f, 0.56f, 0.56f);
            _wuXueIcon = WuXueIconItem.GetComponent<WuXueIcon>();
            _wuXueIcon.Init();
            _wuXueIcon.SetLayer(0);
            // The icon's effect root is shown only when the selected group is unlocked.
            _wuXueIcon.FxRoot.SetActive(_unlock);

            NameLbl.text = Ex.GetObject(DataManager.WuGongData, SelectWugongID).Name;

            bool isShowTip = false;
            foreach (XiangQianItem item in XiangQianContentPanel.XiangQianItems)
            {
                if (item.HunShiInfo != null)
                {
                    isShowTip = true;
                    break;
                }
            }
            Tip.SetActive(isShowTip);
        }

        // Positive totals show "+" and the GetEasyNumStr form; zero or less shows " --".
        AttribValueLbl_1.text = _attribValues[0] > 0 ? ("+" + Common.GetEasyNumStr(_attribValues[0])) : " --";
        AttribValueLbl_2.text = _attribValues[1] > 0 ? ("+" + Common.GetEasyNumStr(_attribValues[1])) : " --";
        AttribValueLbl_3.text =  _attribValues[2] > 0 ? ("+" + Common.GetEasyNumStr(_attribValues[2])) : " --";

    }

    public void HandleAttribution()
    {
        // Index 0 is attack, 1 is defence and 2 is health, zeroed and then summed over the slots
        // whose HunShiData is set.
        _attributions.Clear();
        _attributions.Add(0, 0);
        _attributions.Add(1, 0);
        _attributions.Add(2, 0);

        foreach (XiangQianItem xiangQianItem in XiangQianContentPanel.XiangQianItems)
        {
            if (xiangQianItem.HunShiData != null)
            {
                _attributions[0] += xiangQianItem.HunShiData.AddAttack;
                _attributions[1] += xiangQianItem.HunShiData.AddDefence;
                _attributions[2] += xiangQianItem.HunShiData.AddHealth;
            }
        }


        _attribSprites.Clear();
        _attribValues.Clear();

        foreach (var kv in _attributions)
        {
            _attribValues.Add(kv.Value);
        }

    }

    public void AddListener()
    {
        // Unsubscribe with ReleaseListener, which passes the same int-overload handler.
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), OnSelectWuXueItem);
    }
    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WUXUE_SELECT_WUXUE.ToString(), OnSelectWuXueItem);
    }

    public void OpenPanel(bool selectFirst)
    {
        if (selectFirst)
        {
            ScrollViewPanel.Reposition();
            // Uses the WuXueItem overload, which accepts an entry without WuGongData.
            OnSelectWuXueItem(ScrollViewPanel.WuXueItems[0]);
        }
        gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    //选择视点左侧选项
    public void OnSelectWuXueItem(int wugongId)
    {
        SelectWugongID = wugongId;
        // Integer division groups ids by hundreds: id 1203 gives small system type 12.
        _smallSystemType = wugongId / 100;
        _manager.CurXiangQianSmallSystemType = _smallSystemType;

        ScrollViewPanel.OnSelectWuXueItem(wugongId);
        _unlock = false;
        // The group counts as unlocked if any owned WuGong has the same id / 100 and a value of 0
        // or more; key 1205 with value 0 unlocks type 12, but value -1 does not.
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
        {
            if (item.Key / 100 == _smallSystemType && (item.Value)>=0)
            {
                _unlock = true;
                break;
            }
        }

        XiangQianContentPanel.SetData(_smallSystemType, _unlock, Ex.GetObject(DataManager.WuGongData, wugongId).Name, true);

        _manager.XiangQianBagPanel.SetData(XiangQianContentPanel.SystemType, _smallSystemType);
        UpdateUI();
    }

    //选择武学内的武功列表条目
    public void OnSelectWuXueItem(WuXueItem wuGongItem)
    {
        // An item without WuGongData maps to id 0, which gives type 0 and an empty name for the
        // content panel.
        int wuGongId = wuGongItem.WuGongData != null ? wuGongItem.WuGongData.Id : 0;
        SelectWugongID = wuGongId;
        _smallSystemType = wuGongId / 100;
        _manager.CurXiangQianSmallSystemType = _smallSystemType;

        ScrollViewPanel.OnSelectWuXueItem(wuGongItem);
        _unlock = false;
        foreach (var item in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
        {
            if (item.Key / 100 == _smallSystemType && item.Value >= 0)
            {
                _unlock = true;
                break;
            }
        }

        WuGongData wuGongData = Ex.GetObject(DataManager.WuGongData, wuGongId);
        XiangQianContentPanel.SetData(_smallSystemType, _unlock, wuGongData != null ? wuGongData.Name : string.Empty, true);

        _manager.XiangQianBagPanel.SetData(XiangQianContentPanel.SystemType, _smallSystemType);
        UpdateUI();
    }

    public void OnSuccess()
    {
        // Refreshes the current type with the flag false; the selected id and unlock state stay as
        // they were.
        XiangQianContentPanel.SetData(_smallSystemType,false);

        _manager.XiangQianBagPanel.SetData(XiangQianContentPanel.SystemType, _smallSystemType,false);
        UpdateUI();
    }


}
