/*
 * Chat row for system messages and announcements, with a type tag, the text and an optional larger
 * background.
 */
using System;
using UnityEngine;

public class SystemGongGaoItem : ChatItemBase
{
    public UI2DSprite TypeSystemBg;
    public UI2DSprite TypeGongGaoBg;
    public UILabel TypeLbl;
    public UILabel ContentLbl;
    public string _content;
    public SystemChatMsgType _SystemChatMsgType;
    public bool IsMax;
    public UI2DSprite MaxSp;
    public int HeightOffset = 8;
    public Transform Root;

    public void SetData(string content, SystemChatMsgType systemChatMsgType, bool _isMax, ChatItemType _ChatItemType, bool _isTop, float _tipTime, DateTime _StartTime)
    {
        _content = content;
        IsMax = _isMax;
        _SystemChatMsgType = systemChatMsgType;
        ChatItemType = _ChatItemType;

        // Pinned items (_isTop) stop passing drags on to the scroll view.
        GetComponent<UIDragScrollView>().enabled = !_isTop;

        UpdateUI();

        // With IsMax, the item's height is the background's, which is the label height plus 16
        // with the default offset; otherwise it is just the label's height.
        float height = IsMax ? MaxSp.height : ContentLbl.height;

        //基类设置数据
        SetData(_ChatItemType, _isTop, _tipTime, _StartTime,height);
    }

    public void UpdateUI()
    {
        ContentLbl.text = _content;
        // The large background is sized from the label on every update, with 8 units of padding
        // above and below, even when it stays hidden.
        MaxSp.height = ContentLbl.height + HeightOffset * 2;

        if (ChatItemType == global::ChatItemType.System)
        {
            TypeLbl.text = "系统";

            TypeSystemBg.gameObject.SetActive(true);
            TypeGongGaoBg.gameObject.SetActive(false);
        }
        else if (ChatItemType == global::ChatItemType.GongGao)
        {
            TypeLbl.text = "公告";

            TypeSystemBg.gameObject.SetActive(false);
            TypeGongGaoBg.gameObject.SetActive(true);
        }

        MaxSp.gameObject.SetActive(IsMax);
        // With the large background shown, the content root shifts 38 units to the right.
        if (IsMax)
        {
            Root.localPosition = new Vector3(38, -16, 0);
        }
        else
        {
            Root.localPosition = new Vector3(0, -16, 0);
        }
    }

    public Color GetBgColor()
    {
        // System rows return red, announcements return orange, and every other type returns black.
        Color result = Color.black;
        if (ChatItemType == global::ChatItemType.System)
        {
            result = new Color(250 / 255f, 85 / 255f, 85 / 255f);
        }
        else if (ChatItemType == global::ChatItemType.GongGao)
        {
            result = new Color(250 / 255f, 167 / 255f, 85 / 255f);
        }

        return result;
    }


}
