/*
 * Popup for one-click completion of a resource level. SetData loads the level and the number of
 * runs to finish, and UpdateUI shows that count and a gold cost. Invoke_Commit either sends the
 * player to buy the missing gold, or rolls the rewards for every run and asks ProxyUser to pass
 * the level. ReqPassLevelCallback then sends one ReqPassResource per run, opens the result panel
 * with the summed reward amount and closes this popup. _allRewards carries the rolled rewards from
 * the commit to the callback.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class HudPrompt : HudBase
{
    public Transform PanelRoot;
    public UILabel ContentUpperLbl;
    public UILabel ContentBottomLbl;
    public UILabel CostGoldLbl;
    private NewLevelData _data;
    private int _remindCount;
    public int YiJianCostGold = 30;
    private List<LevelRewardItemData> _allRewards = new List<LevelRewardItemData>();

    public override void Init()
    {
        base.Init();
        this._allRewards.Clear();
        // Panel grows from zero to full size with an OutBack overshoot over 0.2 s.
        this.PanelRoot.localScale = Vector3.zero;
        this.PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public void SetData(int levelId, int remindCount)
    {
        this._data = DataManager.NewLevelData.GetObject(levelId);
        this._remindCount = remindCount;
        this.UpdateUI();
    }

    public void UpdateUI()
    {
        string resourceName = string.Empty;
        // Level id 1002 picks one resource name; every other id picks the other.
        if (this._data.Id == 1002)
        {
            resourceName = "经验";
        }
        else
        {
            resourceName = "银币";
        }
        this.ContentUpperLbl.text = string.Format("快速完成{0}关卡", resourceName);
        this.ContentBottomLbl.text = "[634037]完成次数:[c61300]" + this._remindCount.ToString() + "[-]";
        // Cost is the fast-finish cost times remindCount over the limit count, with float division
        // and then truncation: cost 30, limit 4 and 3 runs gives 30 * 0.75 = 22.5, shown as 22.
        int cost = (int)((float)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_FAST_FINISH_COST) * (this._remindCount / (float)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT)));
        this.CostGoldLbl.text = cost.ToString();
    }

    public void Invoke_Commit()
    {
        int cost = (int)((float)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_FAST_FINISH_COST) * (this._remindCount / (float)Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT)));
        if (this._data.Id == 1002)
        {
            AudioManager.PlaySound(AudioManager.ResourcesExpArwardPath, 0.1f, 1f);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.ResourcesCoinsArwardPath, 0.1f, 1f);
        }
        int gold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
        // Short of gold: open the buy panel for exactly the shortfall, close this popup and stop
        // without rewarding.
        if (gold < cost)
        {
            HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true, null, true, string.Empty) as HudBuyGoldOrSilver;
            hudBuyGoldOrSilver.SetData(1, cost - gold, SystemType.Resource_FuBen, null, string.Empty, false);
            HudManager.Instance.CloseHud(HudType, false, null, false);
            return;
        }
        this._allRewards.Clear();
        // Rewards are rolled once per run and appended, so the list holds every run's drops.
        for (int i = 0; i < this._remindCount; i++)
        {
            List<LevelRewardItemData> levelPassReward = Common.GetLevelPassReward(this._data.Id, false, true, null);
            this._allRewards.AddRange(levelPassReward);
        }
        int[] starConditionsArr = this._data.StarConditionsArr;
        List<LevelStarConditionType> starConditions = new List<LevelStarConditionType>();
        // Star conditions from the level data are cast one by one to LevelStarConditionType for
        // the pass request.
        for (int j = 0; j < starConditionsArr.Length; j++)
        {
            starConditions.Add((LevelStarConditionType)starConditionsArr[j]);
        }
        // ReqPassLevelCallback is passed as the callback and reads _allRewards and _remindCount,
        // so neither may change before it runs.
        ProxyUser.Instance.ReqPassLevel(this._data.Id, starConditions, Common.LevelRewardItemDatasToDict(this._allRewards), new Callback(this.ReqPassLevelCallback), this._remindCount, cost, true, false);
        CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_OneClick, this._data.Id.ToString(), string.Empty, string.Empty);
        CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Use, SourceUseChineseType.资源副本一键完成.ToString(), cost);
    }

    private void ReqPassLevelCallback()
    {
        int remindCount = this._remindCount;
        // One ReqPassResource is sent per run, each typed by casting the level id to
        // ResourceLevelType.
        for (int i = 0; i < remindCount; i++)
        {
            ReqPassResource reqPassResource = new ReqPassResource();
            reqPassResource.type = (ResourceLevelType)this._data.Id;
            reqPassResource.HttpRequest();
        }
        HudLevelResult hudLevelResult = HudManager.Instance.OpenHud(HudType.HudLevelResult, false, null, true, string.Empty) as HudLevelResult;
        int itemId = 0;
        int rewardHudNum = 0;
        // Same 1002 split as UpdateUI; here it chooses which item id is summed for the result
        // panel.
        if (this._data.Id == 1002)
        {
            itemId = 5;
        }
        else
        {
            itemId = 2;
        }
        // Sums ItemNum over all rolled rewards with that item id, e.g. three runs giving 100 each
        // show 300.
        for (int j = 0; j < this._allRewards.Count; j++)
        {
            if (this._allRewards[j].ItemId == itemId)
            {
                rewardHudNum += this._allRewards[j].ItemNum;
            }
        }
        hudLevelResult.HudLevelResourceResult.OpenPanel(itemId, rewardHudNum, (ResourceLevelType)this._data.Id);
        HudManager.Instance.CloseHud(HudType, false, null, false);
        // Only item id 2 is logged as a Silver_Get event.
        if (itemId == 2)
        {
            CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.通关试炼洞.ToString(), rewardHudNum);
        }
    }
}
