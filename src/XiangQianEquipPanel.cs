/*
 * Shows the inlay view for one selected equipment item: its icon, its name and the attack, defence
 * and health bonuses summed from the slots of XiangQianContentPanel. OnSelectEquipItem stores the
 * item's equipment type as the small system type. It then passes that type to the HudXiangQian
 * manager, the scroll list, the content panel and the manager's bag panel, and finally calls
 * UpdateUI. OnSuccess refreshes the same type without changing the selection.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class XiangQianEquipPanel : MonoBehaviour
{
    public XiangQianLeftEquipScrollViewPanel ScrollViewPanel;
    public XiangQianContentPanel XiangQianContentPanel;
    [HideInInspector]
    public XiangQianEquipItem SelectXiangQianEquipItem;

    public UI2DSprite IconSprite;
    public UILabel NameLbl;
    public UILabel AddAttackLbl;
    public UILabel AddDenfenceLbl;
    public UILabel AddHealthLbl;

    public GameObject Tip;

    HudXiangQian _manager;

    int _smallSystemType;

    public int SmallSystemType { get { return _smallSystemType; } }
    /// <summary>
    /// Keys 0, 1 and 2 hold the summed attack, defence and health; HandleAttribution rebuilds them,
    /// and _attribValues copies them for UpdateUI to read by index.
    /// </summary>
    Dictionary<int, int> _attributions = new Dictionary<int, int>();
    List<Sprite> _attribSprites = new List<Sprite>();
    List<int> _attribValues = new List<int>();
    public void Init(HudXiangQian manager)
    {
        // The manager must be stored before the selection below, which writes
        // CurXiangQianSmallSystemType to it.
        _manager = manager;
        ClosePanel();
        ScrollViewPanel.Init(this);
        XiangQianContentPanel.Init(manager);
        // Selects the first entry so a current item always exists; ScrollViewPanel.Items must be
        // non-empty after ScrollViewPanel.Init.
        OnSelectEquipItem(ScrollViewPanel.Items[0]);
    }

    public void UpdateUI()
    {
        HandleAttribution();


        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Equip/" + SelectXiangQianEquipItem.EquipData.SpriteName, false);
        NameLbl.text = SelectXiangQianEquipItem.EquipData.Name;
        // The tip shows when at least one content slot has HunShiInfo set.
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

        // Positive totals show as "+" followed by the GetEasyNumStr form; zero or negative totals
        // show " --".
        AddAttackLbl.text = _attribValues[0] > 0 ? ("+" + Common.GetEasyNumStr(_attribValues[0])) : " --";
        AddDenfenceLbl.text = _attribValues[1] > 0 ? ("+" + Common.GetEasyNumStr(_attribValues[1])) : " --";
        AddHealthLbl.text =_attribValues[2] > 0 ? ("+" + Common.GetEasyNumStr(_attribValues[2])) : " --";
    }

    public void HandleAttribution()
    {
        // All three totals are reset to zero first, so repeated calls never accumulate; slots with
        // null HunShiData add nothing. For example, two slots with attack 30 and 50 leave
        // _attributions[0] at 80.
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


    public void OpenPanel(bool selectFirst)
    {
        if (selectFirst)
        {
            ScrollViewPanel.Reposition();
            OnSelectEquipItem(ScrollViewPanel.Items[0]);

        }
        gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void OnSelectEquipItem(XiangQianEquipItem item)
    {
        SelectXiangQianEquipItem = item;

        
        _smallSystemType = (int)item.EquipData.EquipType;
        _manager.CurXiangQianSmallSystemType = _smallSystemType;

        ScrollViewPanel.OnSelectEquipItem(item);

        // The content panel is set before the bag panel, so the bag reads
        // XiangQianContentPanel.SystemType after this call.
        XiangQianContentPanel.SetData(_smallSystemType, true, string.Empty, true);

        _manager.XiangQianBagPanel.SetData(XiangQianContentPanel.SystemType, _smallSystemType);

        UpdateUI();

    }

    public void OnSuccess()
    {
        // Refreshes the current type with the flag false instead of true, keeping the selected
        // item.
        XiangQianContentPanel.SetData(_smallSystemType,false);

        _manager.XiangQianBagPanel.SetData(XiangQianContentPanel.SystemType, _smallSystemType,false);
        UpdateUI();
    }
}
