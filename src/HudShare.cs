/*
 * Drives a popup with two modes over one shared set of reward slots: an invite mode, where the
 * player enters a code to claim an award, and a share mode. Init animates the panel in, shows
 * either the code input or a tip based on a saved flag, and starts in invite mode. Invoke_Invite
 * and Invoke_Share each move the slot grid and WenLiRoot, toggle their own object lists, and fill
 * the slots from award 190 or 191 through UpdateItemInfo. Server replies arrive as broadcast
 * messages that AddListener registers and ReleaseListener removes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HudShare : HudBase
{
    public UILabel MyAccountID;
    public UIInput InviteInput;
    public UIGrid ItemRoot;
    public List<NewItem> Items;

    public GameObject InputRoot;
    public GameObject TipRoot;

    public Transform PanelRoot;

    public GameObject WenLiRoot;

    public List<GameObject> ShareActiveObjs;
    public List<GameObject> InviteActiveObjs;

    public override void Init()
    {
        base.Init();
        // Starting at zero scale lets the 0.2 second OutBack tween grow the panel to full size
        // with a slight overshoot.
        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        UpdateUI();
        Invoke_Invite();
    }

    public void UpdateUI()
    {
        // A stored value of 0 means the invite award has not been claimed, so the code input is
        // shown; any other value shows the tip instead.
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.InviteAwards.ToString()) == 0)
        {
            InputRoot.SetActive(true);
            TipRoot.SetActive(false);
        }
        else
        {
            InputRoot.SetActive(false);
            TipRoot.SetActive(true);
        }
        MyAccountID.text = ProxyUser.Instance.UserId.ToString();
    }

    public void UpdateItemInfo(int awardId)
    {
        AwardData awardData = DataManager.GetAwardInfo(awardId);
        // Each of the three award entries maps to a fixed slot of Items, so Items needs at least
        // three elements; a slot whose count is 0 is hidden rather than filled.
        if (awardData.ItemNum1 != 0)
        {
            Items[0].m_alignment = AlignMentType.None;
            Items[0].Init(awardData.ItemID1, awardData.ItemNum1);
            // Setting the parent in Unity keeps the world scale, which can change the local scale,
            // so it is reset to 1 right after.
            Items[0].transform.parent = ItemRoot.transform;
            Items[0].transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Items[0].gameObject.SetActive(false);
        }
        if (awardData.ItemNum2 != 0)
        {
            Items[1].m_alignment = AlignMentType.None;
            Items[1].Init(awardData.ItemID2, awardData.ItemNum2);
            Items[1].transform.parent = ItemRoot.transform;
            Items[1].transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Items[1].gameObject.SetActive(false);
        }
        if (awardData.ItemNum3 != 0)
        {
            Items[2].m_alignment = AlignMentType.None;
            Items[2].Init(awardData.ItemID3, awardData.ItemNum3);
            Items[2].transform.parent = ItemRoot.transform;
            Items[2].transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Items[2].gameObject.SetActive(false);
        }
        // Asks the grid to lay out its children again once the slots have been filled or hidden.
        ItemRoot.repositionNow = true;
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SHARE_AWARDS_SUCCESS.ToString(), OnGetAwardsSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.MARK_AS_SKILLED_PLAYER_SUCCESS.ToString(), OnMarkAsSkilledPlayerSuccess);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SHARE_AWARDS_SUCCESS.ToString(), OnGetAwardsSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.MARK_AS_SKILLED_PLAYER_SUCCESS.ToString(), OnMarkAsSkilledPlayerSuccess);
    }

    /// <summary>
    /// 输入邀请码
    /// </summary>
    public void Invoke_Ok()
    {
        // Sends the typed code as it is; the success reply comes back through OnGetAwardsSuccess.
        ProxyUser.Instance.ReqGetInviteAward(InviteInput.value);
    }

    public void OnGetAwardsSuccess()
    {
        HudTips.Instance.PlayTip("领取奖励成功", 1.0f);
        InputRoot.SetActive(false);
        TipRoot.SetActive(true);
    }

    private void OnMarkAsSkilledPlayerSuccess()
    {
        // The success reply runs Invoke_Share again, which sends ReqMarkAsSkilledPlayer once more
        // and redraws the share layout.
        Invoke_Share();
    }

    public void Invoke_Share()
    { 
        // The request goes out before the layout changes, and the switch to share mode does not
        // wait for the reply.
        ProxyUser.Instance.ReqMarkAsSkilledPlayer();

        ItemRoot.transform.localPosition = new Vector3(-95, 43.8f, 0);
        WenLiRoot.transform.localPosition = new Vector3(0, -3.8f, 0);
        foreach (GameObject item in ShareActiveObjs)
        {
            item.SetActive(true);
        }
        foreach (GameObject item in InviteActiveObjs)
        {
            item.SetActive(false);
        }
        UpdateItemInfo(191);
    }

    public void Invoke_Invite()
    {
        ItemRoot.transform.localPosition = new Vector3(-95, 76f, 0);
        WenLiRoot.transform.localPosition = new Vector3(0, 23.1f, 0);
        foreach (GameObject item in ShareActiveObjs)
        {
            item.SetActive(false);
        }
        foreach (GameObject item in InviteActiveObjs)
        {
            item.SetActive(true);
        }
        UpdateItemInfo(190);
    }
}
