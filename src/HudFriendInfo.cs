/*
 * Shows one player's profile: SetData stores the player id and sends ReqFriendInfo over HTTP, and
 * on success UpdateUI fills the labels, head item and hero card row from
 * ProxyFriend.RecFriendInfo, while failure closes the HUD. Buttons remove the friend after a
 * confirmation dialog or send a friend request, like the player, and open or close MorePanel. A
 * GET_FRIENDLIST broadcast is treated as a removal and redraws the profile as not a friend, and a
 * REQ_FRIEND_LIKE broadcast updates the like label.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;
using Hotfix_LT.UI;

public class HudFriendInfo : HudBase
{
    public string Prefab_PATH;
    /// <summary>
    /// Created on the first UpdateUI and reused on every later redraw.
    /// </summary>
    private HeadItem _HeadItem;   

    public UILabel UserNameLbl;
    public UILabel IdLbl;
    public Transform HeadPos;
    public UILabel ServerLbl;
    public UILabel FriendBtn;
    public UILabel LikeLbl;
    public Transform CardRoot;
    public GameObject MorePanel;

    public UILabel ZDL;
    public UILabel HuaShanLbl;
    public UILabel WuLinLbl;
    public UILabel MaxCaveRushLbl;
    public UILabel MaxRoyalDuelLbl;
    public UILabel UserLikeCountLbl;

    private List<HeroFriendCardItem> heroItemList;

    private int _id;

    /// <summary>
    /// Set from ProxyFriend in UpdateUI; the button handlers and OnRecLikeFriend read it, so they
    /// rely on UpdateUI having run first.
    /// </summary>
    private RecFriendInfo RecFriendInfo;

    public override void Init1()
    {
        base.Init1();
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.GET_FRIENDLIST.ToString(), OnDelCallBack);
        BroadcastMsg.Instance.AddListener<int, List<int>>(MSG_HUD.REQ_FRIEND_LIKE.ToString(), OnRecLikeFriend);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_FRIENDLIST.ToString(), OnDelCallBack);
        BroadcastMsg.Instance.ReleaseListener<int, List<int>>(MSG_HUD.REQ_FRIEND_LIKE.ToString(), OnRecLikeFriend);
    }

    /// <summary>
    /// Sets the liked label only when the result is 1 and the list holds the shown player's id; for
    /// example, result 1 with ids [7, 12] and UserId 12 sets it, while any other result leaves the
    /// label as it was.
    /// </summary>
    public void OnRecLikeFriend(int _result, List<int> _id)
    {
        for (int i = 0, count = _id.Count; i < count; i++)
        {
            if (_result == 1 && _id[i] == RecFriendInfo.UserId)
            {
                LikeLbl.text = "已点赞";
            }
        }
    }

    /// <summary>
    /// Stores the requested player id before ReqWeb reads it into the request.
    /// </summary>
    public void SetData(int id)
    {
        _id = id;
        ReqWeb();
    }

    public override void ReqWeb()
    {
        base.ReqWeb();
        ReqFriendInfo reqFriendInfo = new ReqFriendInfo();
        reqFriendInfo.Id = _id;
        AddReq(reqFriendInfo);

        HttpRequest();
    }

    public override void RequestSuccessCallback()
    {
        base.RequestSuccessCallback();
        // InitByCoroutineCallback runs before UpdateUI fills the view from the stored response.
        InitByCoroutineCallback();       
        UpdateUI();     
    }

    public override void RequestFailedCallback(int errorResult)
    {
        base.RequestFailedCallback(errorResult);
        HudManager.Instance.CloseHud(HudType.HudFriendInfo);
        if (HudManager.Instance.ClosingHuds.ContainsKey(HudType) == true)
        {
            HudManager.Instance.NotifyCloseHud(this);
        }
    }

    public void UpdateUI()
    {       
        this.RecFriendInfo = Singleton<ProxyFriend>.Instance.RecFriendInfo;
        UserNameLbl.text = this.RecFriendInfo.UserName;
        ServerLbl.text = this.RecFriendInfo.ServerName;
        IdLbl.text = "ID:" + this.RecFriendInfo.UserId.ToString();
        LikeLbl.text = this.RecFriendInfo.IsLike ? "已点赞" : "点赞";
        if (_HeadItem == null)
        {
            _HeadItem = Instantiate<HeadItem>(PrefabLoader.Instance.HeadItem);
        }
        // The head item is reparented under HeadPos and reset on every redraw before it receives
        // icon, frame, VIP and user levels.
        _HeadItem.transform.parent = HeadPos;
        _HeadItem.transform.localScale = Vector3.one;
        _HeadItem.transform.localPosition = Vector3.zero;
        _HeadItem.SetData(this.RecFriendInfo.UserHead.HeadIcon, this.RecFriendInfo.UserHead.HeadFrame, this.RecFriendInfo.VipLv, this.RecFriendInfo.UserLv);
        int i = 0;
        // Cards are cleared and rebuilt, one per CardsDic entry, with the key looked up in
        // NewItemData; the i-th card sits 150 units to the right, so the third (i = 2) lands at x
        // 300.
        CardRoot.DestroyAllChild();
        foreach (var item in this.RecFriendInfo.CardsDic)
        {
            HeroFriendCardItem _item = ((GameObject)Instantiate(GameRunningData.Instance.Load("Hud/$HudFriend/HeroFriendCardItem"))).GetComponent<HeroFriendCardItem>();
            _item.transform.parent = CardRoot;
            _item.transform.localPosition = Vector3.zero;
            // Each card stays at zero scale while its data is set and is shown at full scale only
            // after it is positioned.
            _item.transform.localScale = Vector3.zero;
            NewItemData _data = DataManager.NewItemData.GetObject(item.Key);
            _item.SetData(_data, item.Value.WeaponId, item.Value.SkinId, false);
            _item.transform.localPosition = new Vector3(i * 150f, 0f, 0f);
            _item.transform.localScale = Vector3.one;
            i++;
        }
        // The button label follows IsFriend, matching the branch Add_DelFriend takes when pressed.
        if (this.RecFriendInfo.IsFriend == true)
        {
            FriendBtn.text = "删除好友";
        }
        else
        {
            FriendBtn.text = "添加好友";
        }
        ZDL.text = this.RecFriendInfo.ZDL.ToString();
        // Rank numbers are turned into award names through the PVP and INTEGRAL paragraph tables.
        HuaShanLbl.text = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, this.RecFriendInfo.HuaShanRank).AwardName;
        WuLinLbl.text = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, this.RecFriendInfo.WuLinRank).AwardName;
        MaxCaveRushLbl.text = this.RecFriendInfo.CaveRushMaxLayer.ToString();
        MaxRoyalDuelLbl.text = this.RecFriendInfo.RoyalDuelMaxLayer.ToString();
        UserLikeCountLbl.text = this.RecFriendInfo.LikeCount.ToString();
    }

    public void OnDelCallBack()
    {
        // Every GET_FRIENDLIST broadcast forces IsFriend false on the stored info before the
        // redraw, whichever request caused it.
        Singleton<ProxyFriend>.Instance.RecFriendInfo.IsFriend = false;
        UpdateUI();
    }

    /// <summary>
    /// A current friend gets an OK/Cancel dialog whose OK sends ReqDelFriend; anyone else gets a
    /// direct friend request, except the player's own id, which shows a tip instead.
    /// </summary>
    public void Add_DelFriend()
    {
        if (this.RecFriendInfo.IsFriend)
        {
            HudDialog.Instance.ShowDialog(HudDialogType.OkCancle,
                                               "确认要移除好友吗？~",                                               
                                               delegate ()
                                               {
                                                   Singleton<ProxyFriend>.Instance.ReqDelFriend(this.RecFriendInfo.UserId);
                                               },
                                               null
                                              ,"确定"
                                              ,"取消"
                                              , -5f, 161 / 255f, 40 / 255f, 40 / 255f
                                              , 24,5f);
        }
        else
        {
            if (this.RecFriendInfo.UserId == ProxyUser.Instance.UserId)
            {
                HudTips.Instance.PlayTip("不能将自己添加为好友");
                return;
            }

            Singleton<ProxyFriend>.Instance.ReqAddFriend(this.RecFriendInfo.UserId);
        }
    }

    public void Invoke_Like()
    {
        // Likes are requested as a list, here holding the shown player's id alone.
        Singleton<ProxyFriend>.Instance.ReqFriendLike(new List<int>() { RecFriendInfo.UserId });
    }

    public void Invoe_More()
    {
        // MorePanel stays visible until Invoke_CloseMore hides it again.
        MorePanel.gameObject.SetActive(true);
    }

    public void Invoke_CloseMore()
    {
        MorePanel.gameObject.SetActive(false);
    }

    public void Invoke_Home()
    {
        
    }
}
