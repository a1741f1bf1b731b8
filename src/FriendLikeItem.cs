/*
 * Fills one row of the like list from a FriendInfo, showing the user's head, name and level.
 */
using UnityEngine;
using Hotfix_LT.UI;

public class FriendLikeItem : MonoBehaviour
{
    public HeadItem HeadItem;
    public UILabel NameLbl;
    public UILabel Lv;
    public UILabel LikeCountLbl;

    FriendInfo _FriendInfo;

    public void SetData(FriendInfo _friendInfo)
    {
        _FriendInfo = _friendInfo;
        UpdateUI();
    }

    public void UpdateUI()
    {
        HeadItem.SetData(_FriendInfo.UserHead.HeadIcon, _FriendInfo.UserHead.HeadFrame, 0, 0);
        NameLbl.text = _FriendInfo.UserName;
        Lv.text = _FriendInfo.UserLv.ToString();
        LikeCountLbl.text = "2";
    }
}
