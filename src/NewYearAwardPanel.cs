/*
 * Shows and claims the cumulative seven-day reward. OpenPanel fetches the current day from
 * ProxyNewYear, takes the first total-reward row and calls UpdateUI. UpdateUI derives the claim
 * status from the user's points and claimed count, then rebuilds five reward icons. GetRewards
 * depends on that status and on dayth, so it works only after OpenPanel has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewYearAwardPanel : MonoBehaviour
{

    public Transform ItemsRoot;
    public UISlider ProcessSlider;
    public UILabel BtnTxt;
    public UI2DSprite FinishSp;
    public UILabel CanGetLbl;
    public UILabel HasGetLbl;
    public UILabel ProcessLbl;
    private NewYearSevenDayTotalReward _NewYearSevenDayTotalReward; //七天奖励
    private SevenDayRewardStatus _SevenDayRewardStatus;
    private DaythType dayth;
    private DaythType lastdayth;
    private TimeSpan timeSpan;
    private List<NewItem> _items = new List<NewItem>();
#region 领取奖励
    public void GetRewards()
    {
        // Both checks must pass: the day must be Seven or later, and UpdateUI must have set
        // CanGet.
        if (dayth < DaythType.Seven)
        {
            HudTips.Instance.PlayTip("该奖励第七天才能领取");
            return;
        }
        if (_SevenDayRewardStatus != SevenDayRewardStatus.CanGet)
        {
            HudTips.Instance.PlayTip("不满足领取条件");
            return;
        }
        // Claims only the unclaimed points: 45 points with 30 already claimed requests 15.
        var num = ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Integral -
             ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.HasGetCount;
       Singleton<ProxyNewYear>.Instance.GetProcessRewards(_NewYearSevenDayTotalReward ,num);
        Invoke_Close();
    }
#endregion


    public void OpenPanel()
    {
        gameObject.SetActive(true);
        Singleton<ProxyNewYear>.Instance.GetDayth(out dayth, out lastdayth, out timeSpan);
        // Only the first total-reward row is used.
        _NewYearSevenDayTotalReward = DataManager.NewYearSevenDayTotalReward[0];
        UpdateUI();
    }

    #region 展示
    public void UpdateUI()
    {
    
        ProcessSlider.value = ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Integral * 1f/HudNewYearCele.TargetProcess;
        FinishSp.gameObject.SetActive(false);
        // Status order matters. Unclaimed points on day seven or later give CanGet. Otherwise, a
        // claimed count of TargetProcess or more gives Finish and swaps the button for the finish
        // sprite. Anything else stays locked.
        if (ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Integral >
            ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.HasGetCount && dayth >= DaythType.Seven)
        {
            _SevenDayRewardStatus = SevenDayRewardStatus.CanGet;
            BtnTxt.text = "领取";
            
        }
        else if (ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.HasGetCount >= HudNewYearCele.TargetProcess)
        {
            _SevenDayRewardStatus = SevenDayRewardStatus.Finish;
            BtnTxt.transform.parent.gameObject.SetActive(false);
            FinishSp.gameObject.SetActive(true);
            
        }
        else
        {
            _SevenDayRewardStatus = SevenDayRewardStatus.UnFinish;
            BtnTxt.text = "未开启";
            
        }
        var CanGetNum = ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Integral -
                        ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.HasGetCount;
        var cell=70f;
        // Old icons are destroyed before rebuilding, so repeated opens do not stack duplicates.
        foreach (var it in _items)
        {
            if (it != null) Destroy(it.gameObject);
        }
        _items.Clear();
        // Five icons sit in a row 70 units apart (x = 0, 70, 140, 210, 280), each showing the
        // unclaimed point count.
        InitItem(_NewYearSevenDayTotalReward.RewardItemA,CanGetNum,Vector3.zero);
        InitItem(_NewYearSevenDayTotalReward.RewardItemB,CanGetNum,Vector3.zero+Vector3.right*cell);
        InitItem(_NewYearSevenDayTotalReward.RewardItemC, CanGetNum, Vector3.zero + Vector3.right * 2*cell);
        InitItem(_NewYearSevenDayTotalReward.RewardItemD, CanGetNum, Vector3.zero + Vector3.right * 3 * cell);
        InitItem(_NewYearSevenDayTotalReward.RewardItemE, CanGetNum, Vector3.zero + Vector3.right * 4 * cell);
        CanGetLbl.text = CanGetNum.ToString();
        HasGetLbl.text = ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.HasGetCount.ToString();
        ProcessLbl.text = ProxyUser.Instance.RecLogin.UserInfo.NewYearCelebrationSaveInfo.Integral.ToString() + "/" +
                            HudNewYearCele.TargetProcess.ToString();

    }
    /// <summary>
    /// Creates a new item instance on every call. Each UpdateUI call replaces the five items under
    /// ItemsRoot.
    /// </summary>
    private void InitItem(int _id, int _num, Vector3 _pos)
    {
        NewItem a = Instantiate(PrefabLoader.Instance.NewItemPrefab);
        a.m_alignment = AlignMentType.OnlyPicAndNum;
        _items.Add(a);

        a.Init(_id, _num, false, true);
        a.transform.parent = ItemsRoot;
        a.transform.localScale = Vector3.one * 1.2f;
        a.transform.localPosition = _pos;
    }
#endregion
    public void Invoke_Close()
    {
        gameObject.SetActive(false);
    }
}
