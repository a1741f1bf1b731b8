/*
 * Left half of the player detail screen. It shows level, name, id, power, stats, experience, VIP
 * level, server name, head icon and two rank sections. Init prepares the experience slider and the
 * screenshot switch, and hides both rank sections. UpdateUI fills everything except the ranks,
 * reading the login data without a null check. The ranks appear only when UpdateDuanWeiUI runs,
 * which happens on the two broadcast messages registered in AddListener, and each section shows
 * only when its own data exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Hotfix_LT.UI;

/// <summary>
/// 玩家详情界面中左部分Panel
/// </summary>
public class PlayerInfoLeftPanel : MonoBehaviour 
{
    
    public UILabel LvLbl;
    public UILabel PlayerName;
    public UILabel ZDL;
    public UISlider ExpSlider;
    public SliderProgress SliderProgress;
    public UILabel VipLbl;

    public UILabel Attack;
    public UILabel Defence;
    public UILabel Health;

    public HeadItem HeadItem;
    //吾菱段位
    public Transform WuLinDuanWeiRoot;
    public UILabel WuLinDuanWeiText;
    /// <summary>
    /// Passed by ref to Common.CreateDuanWeiIcon, so the created icon item can be kept across
    /// updates.
    /// </summary>
    DuanWeiItem _wuLinduanWeiItem;

    //华山段位
    public Transform HuaShanDuanWeiRoot;
    public UILabel HuaShanDuanWeiText;
    DuanWeiItem _huaShanduanWeiItem;

    public UILabel UserId;
    public UILabel AreaLbl;
    public GameObject ScreenshotRoot;
    UserIntegralData m_data;

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateDuanWeiUI);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdateDuanWeiUI);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.USERINTEGRALDATA_UPDATA.ToString(), UpdateDuanWeiUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.BATTLE_READY_PLAYERDATA.ToString(), UpdateDuanWeiUI);
    }

    public void Init()
    {
        // It stays 0 when no login data exists.
        var exp = 0;
        
        if (ProxyUser.Instance.RecLogin != null)
        {
            exp = ProxyUser.Instance.RecLogin.UserInfo.Exp;
        }
        // Maps each level id to its experience value, so the slider can work out progress within a
        // level from total experience.
        var keyValues = new Dictionary<int, int>();
        for (var i = 0; i < DataManager.UserLevelData.Count; i++)
        {
            keyValues.Add(DataManager.UserLevelData[i].Id, DataManager.UserLevelData[i].Exp);
        }
        SliderProgress.Init(exp, ExpSlider, null, null, string.Empty, keyValues);
        // Both rank sections start hidden, and only UpdateDuanWeiUI shows them.
        WuLinDuanWeiRoot.gameObject.SetActive(false);
        HuaShanDuanWeiRoot.gameObject.SetActive(false);

        // The screenshot entry needs server control data with a screenshot switch above zero,
        // otherwise it is hidden.
        if(ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.SwitchControl.Screenshot > 0)
        {

            ScreenshotRoot.SetActive(true);
        }
        else
        {
            ScreenshotRoot.SetActive(false);
        }


    }


    /// <summary>
    /// 更新左边Panel
    /// </summary>
    public void UpdateUI()
    {
        //lv
        LvLbl.text = ProxyUser.Instance.RecLogin.UserInfo.Lv.ToString();

        //角色名称
        PlayerName.text = Common.GetShowNickName(ProxyUser.Instance.NickName);

        var userId = ProxyUser.Instance.UserId;
        // An id of zero or less hides the id label.
        if(userId <= 0)
        {
            UserId.gameObject.SetActive(false);
        }
        else
        {
            UserId.text = "ID:" + userId.ToString();
            UserId.gameObject.SetActive(true);
        }

        //战斗力
        ZDL.text = Common.CalculateFightingCapacity(ProxyUser.Instance.RecLogin.UserInfo.Attack,
            ProxyUser.Instance.RecLogin.UserInfo.Defence,
            ProxyUser.Instance.RecLogin.UserInfo.Health).ToString();


        //经验
        SliderProgress.Play((ProxyUser.Instance.RecLogin.UserInfo.Exp));

        //攻击 防御 生命
        Attack.text = ProxyUser.Instance.RecLogin.UserInfo.Attack.ToString();
        Defence.text = ProxyUser.Instance.RecLogin.UserInfo.Defence.ToString();
        Health.text = ProxyUser.Instance.RecLogin.UserInfo.Health.ToString();

        if (VipLbl != null)
        {
            // The VIP label is optional, and the update is skipped when it is not assigned.
            VipLbl.text = ProxyUser.Instance.RecLogin.UserInfo.VipLv.ToString();
        }
        //服务器
        UpdateAreaDisplay();
        HeadItem.SetData(ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon,
            ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame,0,0);
    }

    /// <summary>
    /// 更新段位显示UI
    /// </summary>
    public void UpdateDuanWeiUI()
    {
        // Each section is shown only when its data exists. A section never hides again in this
        // method once shown.
        if (ProxyUser.Instance.RecGetUserIntegralData != null)
        {
            WuLinDuanWeiRoot.gameObject.SetActive(true);
            // The rank for the integral score is looked up by point value, and its award name is
            // shown.
            var paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.INTEGRAL, ProxyUser.Instance.RecGetUserIntegralData.info.point);
            WuLinDuanWeiText.text = paragraphData.AwardName;
            Common.CreateDuanWeiIcon(paragraphData, WuLinDuanWeiRoot, ref _wuLinduanWeiItem, false);

        }

        if (ProxyUser.Instance.RecPVPInfo != null)
        {
            HuaShanDuanWeiRoot.gameObject.SetActive(true);
            var paragraphData = DataManager.GetParagraphData(PARAGRAPH_TYPE.PVP, ProxyUser.Instance.RecPVPInfo.pvpinfo.pvppoint);
            HuaShanDuanWeiText.text = paragraphData.AwardName;
            Common.CreateDuanWeiIcon(paragraphData, HuaShanDuanWeiRoot, ref _huaShanduanWeiItem, false);
        }

    }

    public void Invoke_OpenVipGiftBagPanel()
    {
        ProxyVip.Instance.OpenVipPrivilegePanel(HudType.None);
    }

    public void Invoke_OpenHudVipDetail()
    {
        HudManager.Instance.OpenHud(HudType.HudVipDetail);
    }

    /// <summary>
    /// 更新区服
    /// </summary>
    public void UpdateAreaDisplay()
    {
        // The label is cleared first, so an empty server name leaves it blank instead of showing
        // stale text.
        AreaLbl.text = string.Empty;
        if (!string.IsNullOrEmpty(ProxyUser.Instance.ServerName))
        {
            AreaLbl.text = "地区: " + ProxyUser.Instance.ServerName;
        }
    }

}
