/*
 * Chat bubble for a message sent by the logged-in player, sized from its text and placed according
 * to its chat type.
 */
using System;
using UnityEngine;
using Hotfix_LT.UI;

public class MyChatItem : ChatItemBase
{
    public HeadItem HeadItem;

    public UI2DSprite TypeBg;

    public UILabel TypeLbl;
    public UILabel NameLbl;
    public UILabel ContentLbl;
    public UI2DSprite ChatBg;
    public BoxCollider2D MCollider;

    private ChatItemType ChatItemType;

    private ChatState chatState;

    public ChatState ChatState
    {
        get { return chatState; }
        set { chatState = value; }
    }


    private string content;
    public int WidgetOffset = 16;

    public int HeightOffset = 3;

    public void SetData(string _content, ChatItemType _ChatItemType, bool _isTop, float _topTime, DateTime _StartTime, ChatState _ChatState)
    {
        content = _content;
        ChatItemType = _ChatItemType;

        UpdateUI();
        // Item height adds the bubble, 70 percent of the scaled head icon and a 10 unit margin.
        // For example, a bubble of 46 and an icon of 100 at scale 1 give 46 + 70 + 10 = 126, which
        // sets both the collider and the base layout.
        float height = ChatBg.height + HeadItem.HeadIcon.height * HeadItem.transform.localScale.y * 0.7f + 10;

        MCollider.size = new Vector2(MCollider.size.x, height);
        SetData(_ChatItemType, _isTop, _topTime, _StartTime, height);


    }

    public void UpdateUI()
    {
        HeadItem.SetData(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon, ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame, 0, 0);

        NameLbl.text = ProxyUser.Instance.NickName;
        ContentLbl.text = content;
        // The bubble is the label size plus padding on each side; a label 40 high and 200 wide
        // gives 46 by 232 with the default offsets.
        ChatBg.height = ContentLbl.height + HeightOffset * 2;
        ChatBg.width = ContentLbl.width + WidgetOffset * 2;
        if (ChatItemType == global::ChatItemType.WorldFriendChatMsg || ChatItemType == global::ChatItemType.WorldMyChatMsg)
        {
            TypeLbl.gameObject.SetActive(true);
            TypeLbl.text = "世界";
            ChatBg.transform.localPosition = new Vector3(-35, 0, 0);
        }
        else if (ChatItemType == global::ChatItemType.FriendChatMsg || ChatItemType == global::ChatItemType.MyChatMsg)
        {
            TypeLbl.gameObject.SetActive(false);
            ChatBg.transform.localPosition = new Vector3(-35, 17, 0);
        }
    }

    //背景颜色
    public Color GetBgColor()
    {
        Color result = Color.black;
        if (ChatItemType == global::ChatItemType.WorldFriendChatMsg || ChatItemType == global::ChatItemType.WorldMyChatMsg)
        {
            // World message types get a yellow-green background; every other type returns black.
            result = new Color(190 / 255f, 215 / 255f, 66 / 255f);
        }

        return result;
    }

    public void Invoke_Click()
    {

    }

}
