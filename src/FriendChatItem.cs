/*
 * Draws one chat message row with the sender's head, name and a text bubble, and offers a pop-up
 * with actions for world messages. SetData stores the message, calls UpdateUI to size the bubble,
 * and then measures the row height. It writes that height to the collider and passes it to the
 * base SetData as the row's Offset. The pop-up actions close the tips and send a friend request, a
 * block request, or open the info HUD.
 */
using System;
using UnityEngine;
using Hotfix_LT.UI;

public class FriendChatItem : ChatItemBase
{
    public HeadItem HeadItem;
    public UI2DSprite TypeBg;
    public UILabel TypeLbl;
    public UILabel NameLbl;
    public UILabel ContentLbl;
    public UI2DSprite ChatBg;
    public GameObject TipsPanel;
    public GameObject AddBtn;
    public UI2DSprite TipsBg;
    public BoxCollider2D MCollider;

    public bool IsBottom; // 判断是靠底部被点击

    private FriendInfo _FriendInfo;

    /// <summary>
    /// This private field hides the inherited ChatItemType. Both are assigned in SetData, and this
    /// class's methods read this one.
    /// </summary>
    private ChatItemType ChatItemType;

    public int WidgetOffset = 16;
    public int HeightOffset = 3;

    private string content;

    public void SetData(string _content, FriendInfo _info, ChatItemType _ChatItemType, bool _isTop, float _tipTime, DateTime _StartTime)
    {
        _FriendInfo = _info;
        content = _content;
        ChatItemType = _ChatItemType;
        UpdateUI();
        // Must follow UpdateUI, because the bubble height is set there. For example, a bubble
        // height of 40, a head icon height of 100 and a head scale of 0.6 give 40 + 42 + 10 = 92.
        float offset = this.ChatBg.height + this.HeadItem.HeadIcon.height * this.HeadItem.transform.localScale.y * 0.7f + 10f;
        this.MCollider.size = new Vector2(this.MCollider.size.x, offset);
        this.SetData(_ChatItemType, _isTop, _tipTime, _StartTime, offset);
    }

    public void UpdateUI()
    {
        HeadItem.SetData(_FriendInfo.UserHead.HeadIcon, _FriendInfo.UserHead.HeadFrame, 0, 0);
        NameLbl.text = _FriendInfo.UserName;
        ContentLbl.text = content;
        // The bubble is the label size plus padding on both sides. A 100×30 label with the
        // defaults gives a 132×36 bubble.
        ChatBg.height = ContentLbl.height + HeightOffset * 2;
        ChatBg.width = ContentLbl.width + WidgetOffset * 2;

        // World messages show a type label and sit lower in the bubble. Private messages hide the
        // label, and their bubble moves up.
        if (ChatItemType == ChatItemType.WorldFriendChatMsg || ChatItemType == ChatItemType.WorldMyChatMsg)
        {
            TypeLbl.gameObject.SetActive(true);
            TypeLbl.text = "世界";
            ChatBg.transform.localPosition = new Vector3(35, 0, 0);
        }
        else if(ChatItemType==ChatItemType.FriendChatMsg||ChatItemType==ChatItemType.MyChatMsg)
        {
            TypeLbl.gameObject.SetActive(false);
            ChatBg.transform.localPosition = new Vector3(35, 17, 0);
        }

        // Non-friends get the add button and a wider tips background to hold it.
        if (Singleton<ProxyFriend>.Instance.CheckIsFriend(_FriendInfo.UserId))
        {
            AddBtn.SetActive(false);
            TipsBg.width = 67;
        }
        else
        {
            AddBtn.SetActive(true);
            TipsBg.width = 117;
        }
    }

    public UnityEngine.Color GetBgColor()
    {
        var bgColor = UnityEngine.Color.black;
        if (ChatItemType == ChatItemType.WorldFriendChatMsg || ChatItemType == ChatItemType.WorldMyChatMsg)
        {
            bgColor = new UnityEngine.Color(190 / 255f, 215 / 255f, 66 / 255f);
        }
        return bgColor;
    }


    /// <summary>
    /// 打开显示
    /// </summary>
    public void Invoke_Click()
    {
        if (ChatItemType == ChatItemType.WorldFriendChatMsg || ChatItemType == ChatItemType.WorldMyChatMsg)
        {
            TipsPanel.gameObject.SetActive(true);
            // IsBottom moves the pop-up upward, from y −6.5 to 63.
            if (!IsBottom)
            {
                TipsPanel.transform.localPosition = new Vector3(122.3f, -6.5f, 0);
            }
            else
            {
                TipsPanel.transform.localPosition = new Vector3(122.3f, 63f, 0);
            }
        }
    }
    /// <summary>
    /// 关闭显示
    /// </summary>
    public void Invoke_CloseTips()
    {
        TipsPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// 拉黑
    /// </summary>
    public void Invoke_PullBlack()
    {
        Invoke_CloseTips();
        Singleton<ProxyFriend>.Instance.ReqPullFriendBlack(_FriendInfo.UserId);
    }
    /// <summary>
    /// 添加好友
    /// </summary>
    public void Invoke_AddFriend()
    {
        Invoke_CloseTips();
        Singleton<ProxyFriend>.Instance.ReqAddFriend(_FriendInfo.UserId);
    }
    /// <summary>
    /// 看信息
    /// </summary>
    public void Invoke_Info()
    {
        Invoke_CloseTips();
        HudFriendInfo friendInfo = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
        friendInfo.SetData(_FriendInfo.UserId);
    }
}
