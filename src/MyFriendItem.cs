/*
 * One row in the friend list, showing a friend's head, name, power and level, with a like button
 * and a selection highlight; clicks go back to the owning MyFriendPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using Hotfix_LT.UI;

public class MyFriendItem : MonoBehaviour
{
    public HeadItem HeadItem;
    //friend
    public FriendInfo _FriendInfo;
    public UILabel NameLbl;
    public UILabel ZDL;
    public UILabel Lv;
    public UI2DSprite SelectFx;
    public RedPoint RedPoint;
    public GameObject LikeBtn;
    public TweenScale _TweenScale;
    public TweenAlpha _TweenAlpha;

    private bool _IsLike;

    private MyFriendPanel _manager;

    private bool isSelect;

    public void SetData(MyFriendPanel manager, FriendInfo _friendInfo, bool _isLike, bool _isSelect = false)
    {
        _FriendInfo = _friendInfo;
        _IsLike = _isLike;
        _manager = manager;
        // Tweens are disabled so that a reused row does not play the like animation when it is set
        // up.
        _TweenScale.enabled = false;
        _TweenAlpha.enabled = false;
        isSelect = _isSelect;
        UpdateUI();
    }

    public void UpdateUI()
    {
        LikeBtn.SetActive(!_IsLike);
        LikeBtn.GetComponent<UI2DSprite>().alpha = 255;
        SelectFx.gameObject.SetActive(isSelect);
        RedPoint.SetId(_FriendInfo.UserId, 0, 0, 0);
        HeadItem.SetData(_FriendInfo.UserHead.HeadIcon, _FriendInfo.UserHead.HeadFrame, 0, 0);
        NameLbl.text = _FriendInfo.UserName;
        ZDL.text = _FriendInfo.ZDL.ToString();
        Lv.text = _FriendInfo.UserLv.ToString();

        // Offline friends have their icon and frame tinted black.
        HeadItem.HeadIcon.color = _FriendInfo.IsOnLine ? Color.white : Color.black;
        HeadItem.HeadFrame.color = _FriendInfo.IsOnLine ? Color.white : Color.black;
    }

    public void Invoke_click()
    {
        _manager.ChangeChatPanel(_FriendInfo.UserId);
    }

    public void Invoke_Like()
    {
        // The result comes back through MyFriendPanel.FriendLike, which calls LikeCallBack on each
        // matching row.
        Singleton<ProxyFriend>.Instance.ReqFriendLike(new List<int>() { _FriendInfo.UserId });
    }

    public void LikeCallBack()
    {
        _IsLike = true;
        _TweenScale.enabled = true;
        // Marks the row as liked, so the next UpdateUI hides the button, and plays the scale and
        // alpha tweens forward.
        _TweenScale.PlayForward();
        _TweenAlpha.enabled = true;
        _TweenAlpha.PlayForward();
    }

    public void Invoke_FriendInfo()
    {
        // Any exception from opening the HUD or setting its data is swallowed, so the click then
        // has no effect.
        try
        {
            HudFriendInfo hud = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
            hud.SetData(_FriendInfo.UserId);
        }
        catch (System.Exception)
        {
            
        }
    }
}
