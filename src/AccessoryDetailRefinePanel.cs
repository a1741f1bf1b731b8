/*
 * Shows an accessory's refine page. SetData stores the accessory, and UpdataUI fetches its current
 * entry again from the user's accessory dictionary. It then fills in the refine level, the
 * experience bar, one slot for each of four refine stones, and the refined attack, defense and
 * life. The stone slots are created on the first refresh and reused after that. OnRefineSuccess
 * just refreshes the page, and OnLevelLabelDoScale makes the level label pulse.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 饰品详情的精炼页：精炼等级、经验进度和精炼加成的攻守血
/// </summary>
public class AccessoryDetailRefinePanel : MonoBehaviour
{
    public UILabel LevelLabel;
    public UILabel ExpLabel;
    public UISlider ExpSlider;
    public UILabel AttackLabel;
    public UILabel DefanseLabel;
    public UILabel LifeLabel;
    public Transform StoneRoot;

    private AccessorySavaInfo _AccessoryData;
    //四种精炼石格子，点击即精炼
    private System.Collections.Generic.List<AccessoryItem> _stoneItems = new System.Collections.Generic.List<AccessoryItem>();

    public void SetData(AccessorySavaInfo _AcceData)
    {
        _AccessoryData = _AcceData;
        UpdataUI();
    }

    /// <summary>
    /// 按InstanceID从饰品字典重新取数据再刷新
    /// </summary>
    public void UpdataUI()
    {
        if (_AccessoryData == null)
        {
            return;
        }
        // The stored copy is swapped for the dictionary's current entry by InstanceID, so a
        // refresh shows changes made since SetData; an InstanceID missing from the dictionary
        // throws here.
        _AccessoryData = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];

        AccessoryData tDat = DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID);
        int curExp = _AccessoryData.CurExp;
        int level = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp(curExp, _AccessoryData.AccessoryID);
        LevelLabel.text = level + "/" + tDat.UpgradeLevel;

        // 经验按本级起点到下一级所需之间的进度显示，满级时显示满
        if (level >= tDat.UpgradeLevel)
        {
            ExpLabel.text = curExp.ToString();
            ExpSlider.value = 1f;
        }
        else
        {
            // Progress counts from this level's start to the next threshold, both scaled by
            // ExpAddRate: at level 2, rate 1.5, thresholds 100 and 200 give 150 and 300, so curExp
            // 225 shows "225/300" and a half bar.
            int levelStartExp = level > 0 ? (int)(Singleton<ProxyAccessoryUser>.Instance.GetExpByLevelFromDic(level - 1) * tDat.ExpAddRate) : 0;
            int levelEndExp = (int)(Singleton<ProxyAccessoryUser>.Instance.GetExpByLevelFromDic(level) * tDat.ExpAddRate);
            ExpLabel.text = curExp + "/" + levelEndExp;
            // When the end is not above the start, the bar is shown full, which also avoids
            // dividing by zero.
            ExpSlider.value = levelEndExp > levelStartExp ? Mathf.Clamp01((float)(curExp - levelStartExp) / (levelEndExp - levelStartExp)) : 1f;
        }

        // 精炼石格子：每种一格，数量为拥有的精炼石数
        RefineType[] stones = { RefineType.GreenRefine, RefineType.BlueRefine, RefineType.VioletRefine, RefineType.OrangeRefine };
        for (int i = 0; i < stones.Length; i++)
        {
            // Slots are created only where missing and spaced 90 apart (the fourth at x 270).
            if (_stoneItems.Count <= i)
            {
                AccessoryItem item = Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
                item.m_alignment = AlignMentType.OnlyPicAndNum;
                item.transform.parent = StoneRoot;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(i * 90, 0, 0);
                _stoneItems.Add(item);
            }
            EncryptInt num;
            // With none of a stone, TryGetValue leaves num at its default.
            Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().RefineStoneDic.TryGetValue(stones[i], out num);
            _stoneItems[i].Init(_AccessoryData, (int)stones[i], (int)num);
        }

        Vector3 refine = Singleton<ProxyAccessoryUser>.Instance.CalculRefineLANSALIX(_AccessoryData);
        AttackLabel.text = ((int)refine.x).ToString();
        DefanseLabel.text = ((int)refine.y).ToString();
        LifeLabel.text = ((int)refine.z).ToString();
    }

    /// <summary>
    /// 等级数字放大再还原
    /// </summary>
    public void OnLevelLabelDoScale()
    {
        // Killing the running tween and resetting the scale makes repeated calls restart the 0.3
        // second pulse from size 1 instead of compounding.
        LevelLabel.transform.DOKill();
        LevelLabel.transform.localScale = Vector3.one;
        LevelLabel.transform.DOScale(Vector3.one * 1.5f, 0.15f).OnComplete(() =>
        {
            LevelLabel.transform.DOScale(Vector3.one, 0.15f);
        });
    }

    public void OnRefineSuccess()
    {
        UpdataUI();
    }
}
