/*
 * Head customization screen that switches between a head icon panel and a head frame panel through
 * tab buttons, plus two small data types for head settings. Tab clicks arrive through the static
 * MainButton.OnGroupButtonClick event, and server confirmations arrive through the
 * EXCHANGE_HEAD_SUCCESS broadcast. Both are subscribed in AddListener and must be removed in
 * ReleaseListener, because the static event otherwise keeps this instance referenced. GoTo and
 * SetData pick the starting tab from an integer parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix_LT.UI;

public class HudHeadManager : HudBase
{
    public List<MainButton> _tabBtns;
    public HeadIconPanel _HeadIconPanel;
    public HeadFramePanel _HeadFramePanel;


    public override void AddListener()
    {
        base.AddListener();
        MainButton.OnGroupButtonClick += OnButtonClick;
        Broadcast.BroadcastMsg.Instance.AddListener<int, ItemType>(MSG_HUD.EXCHANGE_HEAD_SUCCESS.ToString(), OnExChangeHead);

    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        MainButton.OnGroupButtonClick -= OnButtonClick;
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, ItemType>(MSG_HUD.EXCHANGE_HEAD_SUCCESS.ToString(), OnExChangeHead);
    }

    public override void Init1()
    {
        base.Init1();

        ReqWeb();
    }

    public override void ReqWeb()
    {
        base.ReqWeb();
    }

    public override void RequestSuccessCallback()
    {
        base.RequestSuccessCallback();
    }

    public void SetData(HeadHudType _type)
    {
        // The tab at index i is selected when i equals the enum value, so _tabBtns must be ordered
        // the same way as HeadHudType.
        for (int i = 0; i < _tabBtns.Count; i++)
        {
            if (i == (int)_type)
            {
                _tabBtns[i].Init(true);
            }
            else
            {
                _tabBtns[i].Init(false);
            }
        }

        if (_type == HeadHudType.HeadFrame)
        {
            // Opening the frame tab clears the HeadFrameUnLock preference and asks listeners to
            // recount red points.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.HeadFrameUnLock.ToString(), 0, false);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.UPDATE_RED_POINT.ToString());
        }
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);

        // The parameter must be the numeric value of a HeadHudType; int.Parse throws on anything
        // else.
        SetData((HeadHudType)int.Parse(param));
    }

    public void OnButtonClick(MainButton.MainButton_Type ButtonType, int ID)
    {
        if (ButtonType == MainButton.MainButton_Type.Head)
        {
            switch ((HeadHudType)ID)
            {
                case HeadHudType.HeadIcon:
                    _HeadIconPanel.gameObject.SetActive(true);
                    _HeadFramePanel.gameObject.SetActive(false);
                    _HeadIconPanel.SetData(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon);
                    break;
                case HeadHudType.HeadFrame:
                    _HeadIconPanel.gameObject.SetActive(false);
                    _HeadFramePanel.gameObject.SetActive(true);
                    var limitedGoodsList = Common.GetLimitedGoods(DataManager.IdentityFrame.GetObject(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame).ItemId);
                    // Only a non-null, empty list triggers the default; a null list falls through
                    // to showing the current frame.
                    if (limitedGoodsList != null && limitedGoodsList.Count == 0)
                    {
                        //没有携带则默认设置为携带
                        Singleton<ProxyFriend>.Instance.ReqExchangeHead(ItemType.HeadFrame, 1);
                        // The panel shows frame 1 at once rather than waiting for the exchange
                        // confirmation.
                        _HeadFramePanel.SetData(1);
                    }
                    else
                    {
                        _HeadFramePanel.SetData(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame);
                    }

                    break;
            }
        }
    }

    public void OnExChangeHead(int _id, ItemType _type)
    {
        // Only the panel that matches the exchanged item type is refreshed; other types are
        // ignored.
        if (_type == ItemType.HeadFrame)
        {
            _HeadFramePanel.SetData(_id);
        }
        else if (_type == ItemType.HeadIcon)
        {
            _HeadIconPanel.SetData(_id);
        }
    }

}
public class UserHead
{
    public int HeadIcon;
    public int HeadFrame;
    public UserHead(int _HeadIcon, int _HeadFrame)
    {
        this.HeadIcon = _HeadIcon;
        this.HeadFrame = _HeadFrame;
    }

    public override string ToString()
    {
        // Newtonsoft includes public fields, so this gives JSON such as
        // {"HeadIcon":3,"HeadFrame":1}.
        return Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }
}
public class UserXiaKeIdle
{
    public Dictionary<int, XiakeFashion> CardsDic;
}
