/*
 * Displays one friend row: head, name, power, level and a strip of character cards. The row shows
 * a different set of buttons for add, apply and black modes. SetData stores the friend and mode
 * and calls UpdateUI, which lays out the buttons and refills the cards. The buttons send add,
 * accept, reject or unblock requests, or open the info HUD.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix_LT.UI;

public class FriendInfoItem : MonoBehaviour
{
    public HeadItem HeadItem;
    public UILabel NameLbl;
    public UILabel ZDL;
    public UILabel Lv;
    public GameObject AddBtn;
    public GameObject AcceptBtn;
    public GameObject CancelBtn;
    public GameObject UnAcceptBtn;
    public UIGrid Grid;
    public UI2DSprite Line;

    FriendInfo _FriendInfo;
    /// <summary>
    /// Chosen by the panel that owns the row, and it selects which buttons UpdateUI shows.
    /// </summary>
    private FriendItemType Type;

    /// <summary>
    /// Card objects are created only when more are needed and reused on later refreshes.
    /// </summary>
    List<Card> ShowCards=new List<Card>();  // 用来作为预设物, 避免重复实例化

    public void SetData(FriendInfo _friendInfo, FriendItemType _type)
    {
        _FriendInfo = _friendInfo;
        Type = _type;
        UpdateUI();
    }

    public void UpdateUI()
    {
        HeadItem.SetData(_FriendInfo.UserHead.HeadIcon, _FriendInfo.UserHead.HeadFrame, 0,0);
        NameLbl.text = _FriendInfo.UserName;
        ZDL.text = _FriendInfo.ZDL.ToString();
        Lv.text = _FriendInfo.UserLv.ToString();
        // A mode not listed here leaves the buttons and line where the last call left them.
        switch (Type)
        {
            case FriendItemType.AddItem:
                AddBtn.SetActive(true);
                AcceptBtn.SetActive(false);
                CancelBtn.SetActive(false);
                UnAcceptBtn.SetActive(false);
                Line.transform.localPosition = new Vector3(183, 5f,0);
                break;
            case FriendItemType.ApplyItem:
                AddBtn.SetActive(false);
                AcceptBtn.SetActive(true);
                CancelBtn.SetActive(false);
                UnAcceptBtn.SetActive(true);
                Line.transform.localPosition = new Vector3(138, 5f, 0);
                break;
            case FriendItemType.BlackItem:
                AddBtn.SetActive(false);
                AcceptBtn.SetActive(false);
                CancelBtn.SetActive(true);
                UnAcceptBtn.SetActive(false);
                Line.transform.localPosition = new Vector3(183, 5f, 0);
                break;
        }
        // More cards are created when a friend has more than before; unused cards are hidden.
        if (ShowCards.Count < _FriendInfo.Cards.Keys.Count)
        {
            // For example, 2 cards held and 4 owned creates cards 2 and 3; a later friend with 1
            // card reuses card 0 and hides the other three.
            for (int i = ShowCards.Count; i < _FriendInfo.Cards.Keys.Count; i++)
            {
                var card = Instantiate(((GameObject)GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Card"))).GetComponent<Card>();
                card.transform.parent = Grid.transform;
                card.transform.localPosition = Vector3.zero;
                card.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
                ShowCards.Add(card);
            }
        }
        int j = 0;
        // Cards are filled in the dictionary's enumeration order, each built from the character
        // data for its key and the star value.
        foreach (var keyValuePair in _FriendInfo.Cards)
        {
            ShowCards[j].gameObject.SetActive(true);
            ShowCards[j].Init(DataManager.CharacterData.GetObject(keyValuePair.Key), keyValuePair.Value.Star);
            j++;
        }
        for (; j < ShowCards.Count; j++)
        {
            ShowCards[j].gameObject.SetActive(false);
        }
        Grid.repositionNow = true;
    }

    public void Invoke_click()
    {
        HudFriendInfo friendInfo = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
        friendInfo.SetData(_FriendInfo.UserId);
    }

    public void Invoke_Add()
    {
        // A user's own ID is turned away with a tip before any request is sent.
        if (_FriendInfo.UserId == ProxyUser.Instance.UserId)
        {
            HudTips.Instance.PlayTip("不能将自己添加为好友");
            return;
        }
        Singleton<ProxyFriend>.Instance.ReqAddFriend(_FriendInfo.UserId);
    }

    public void Invoke_CancelBlack()
    {
        Singleton<ProxyFriend>.Instance.ReqPushFriendBlack(_FriendInfo.UserId);
    }

    public void Invoke_Agree()
    {
        Singleton<ProxyFriend>.Instance.ReqAgreeFriend(_FriendInfo.UserId);
    }

    /// <summary>
    /// The reject request takes a list, so a single ID is wrapped in one, just as the bulk reject
    /// on the apply panel sends many.
    /// </summary>
    public void Invoke_DisAgree()
    {
        List<int> disAgreeList = new List<int>();
        disAgreeList.Add(_FriendInfo.UserId);
        Singleton<ProxyFriend>.Instance.ReqDisAgreeFriend(disAgreeList);
    }
}
