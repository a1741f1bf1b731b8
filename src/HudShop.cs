/*
 * Hosts three shop panels and switches between them when a tab button of the HudShop type is
 * clicked. The static MainButton.OnGroupButtonClick event is subscribed once, guarded by
 * _addOnButtonClick, from either Init or SetData. ReleaseListener unsubscribes it and clears the
 * flag. Purchase and display messages carry a gift bag id that is forwarded to the NewShopPanel of
 * DaoJvPanel and of ZhaoCaiPanel.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

public class HudShop : HudBase
{
    public DaoJvPanel DaoJvPanel;
    public LibaoPanel LibaoPanel;
    public ZhaoCaiPanel ZhaoCaiPanel;

    public GameObject DecorateObj;

    public List<MainButton> _tabBtns;

    private bool _addOnButtonClick;

    public void SetData(HudShopType hudShopType)
    {
        if (!_addOnButtonClick)
        {
            MainButton.OnGroupButtonClick += OnButtonClick;
            _addOnButtonClick = true;
        }
        // Tabs are matched by position plus one, so a type with value 2 marks _tabBtns[1] as
        // selected and all the others as unselected.
        for (int i = 0; i < _tabBtns.Count; i++)
        {
            if (i + 1 == (int)hudShopType)
            {
                _tabBtns[i].Init(true);
            }
            else
            {
                _tabBtns[i].Init(false);
            }
        }
    }

    public override void Init()
    {
        base.Init();
        if (!_addOnButtonClick)
        {
            MainButton.OnGroupButtonClick += OnButtonClick;
            _addOnButtonClick = true;
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        DaoJvPanel.AddListener();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        // The flag check keeps the handler from being removed when it was never added, and
        // clearing it lets SetData or Init add it again later.
        if (_addOnButtonClick)
        {
            MainButton.OnGroupButtonClick -= OnButtonClick;
            _addOnButtonClick = false;
        }
        DaoJvPanel.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RECORD_SOLD_GIFT_BAGS_SUCCESS.ToString(), UpdateItemDisplay);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.UPDATE_NEWSHOPITEM_DISPLAY.ToString(), UpdateItemDisplay);
    }

    private void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        // Clicks from other button groups come through the same static event and are ignored here;
        // IDs other than the two cases change nothing.
        if (ButtonType == MainButton.MainButton_Type.HudShop)
        {
            
            switch (ID)
            {
                case (int)HudShopType.DaoJu:
                    DaoJvPanel.Init();
                    LibaoPanel.Close();
                    ZhaoCaiPanel.Close();
                    DecorateObj.SetActive(true);
                    break;
                case (int)HudShopType.LiBao:
                    LibaoPanel.Close();
                    DaoJvPanel.Close();
                    ZhaoCaiPanel.Init();
                    DecorateObj.SetActive(true);
                    break;
            }
        }
    }

    public void UpdateUI()
    {
        DaoJvPanel.UpdateUI();
        LibaoPanel.UpdateUI();
        ZhaoCaiPanel.UpdateUI();
    }

    /// <summary>
    /// 礼包已购买
    /// </summary>
    private void UpdateItemDisplay(int giftBagId)
    {
        DaoJvPanel.NewShopPanel.UpdateItemDisplay(giftBagId);
        ZhaoCaiPanel.NewShopPanel.UpdateItemDisplay(giftBagId);
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);
        // Only the string "1" selects a tab; any other parameter just runs the base behavior.
        if (param == "1")
        {
            SetData(HudShopType.DaoJu);
        }
    }
}
