/*
 * Base panel for rank-reward lists. Init takes the player's rank and points, the activity window,
 * the required points and a sibling rank panel. It builds a pooled LoopScrollView of
 * RewardRankItem rows, shows the player's own reward tier and fills the list. Subclasses supply
 * the tier list through RankRewardData and can change the row prefab through GetPrefabResPath.
 * Rows scrolled into view are rebound in _OnItemChange by the index in their GameObject name, and
 * OpenRankPanel swaps this panel for the rank panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankRewardPanelBase : MonoBehaviour
{
    public UILabel TitleLbl;
    public LoopScrollView LoopScrollView;
    public UIGrid Grid;
    private List<RewardRankItem> loopItems;
    private RewardRankItem awardItemPref;
    private bool getOldPos;
    private Vector3 scrollViewOldPos;
    [SerializeField]
    private List<NewItem> awardItems;
    [SerializeField]
    private UILabel noRewardLbl;
    [SerializeField]
    private UILabel myRankLbl;
    [SerializeField]
    private UILabel myGetIntegralLbl;
    private int myRank;
    private int myGetIntegral;
    private GameObject rankPanel;
    private string startTime;
    private string endTime;
    private int needIntegral;
    public UILabel ActivityTimeLbl;
    public UILabel NeedSilverLbl;

    /// <summary>
    /// Base returns null. UpdateUI and a ranked initMyAward call Count on it, so a subclass must
    /// return a list for Init to finish.
    /// </summary>
    protected virtual IList<RankRewardInfo> RankRewardData
    {
        get
        {
            return null;
        }
    }

    protected virtual string GetPrefabResPath()
    {
        return ResourceType.Hud.ToString() + "/$HudNewLottery/LotteryRewardItem";
    }

    public void Init(int _myRank, int _myGetIntegral, GameObject _rankPanel, string _startTime, string _endTime, int _needIntegral)
    {
        this.startTime = _startTime;
        this.endTime = _endTime;
        this.needIntegral = _needIntegral;
        this.rankPanel = _rankPanel;
        this.myRank = _myRank;
        this.myGetIntegral = _myGetIntegral;
        if (this.awardItemPref == null)
        {
            GameObject prefab = Singleton<PoolManager>.Instance.BorrowResource(this.GetPrefabResPath(), 0, CacheResType.None, true);
            this.awardItemPref = prefab.GetComponent<RewardRankItem>();
            this.awardItemPref.gameObject.SetActive(false);
            // The template is hidden and parented next to this panel, outside the scroll view.
            this.awardItemPref.transform.parent = base.transform.parent;
        }
        if (this.loopItems == null)
        {
            this.loopItems = new List<RewardRankItem>();
            // Fifteen row copies are made once; Init then replaces the list with what
            // LoopScrollView.GetItemList returns.
            for (int i = 0; i < 15; i++)
            {
                RewardRankItem item = UnityEngine.Object.Instantiate<RewardRankItem>(this.awardItemPref);
                item.transform.parent = this.LoopScrollView.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                this.loopItems.Add(item);
            }
        }
        if (!this.getOldPos)
        {
            // Saved only on the first Init, so every refresh returns the list to its starting
            // spot.
            this.scrollViewOldPos = this.LoopScrollView.m_scrollView.transform.localPosition;
            this.getOldPos = true;
        }
        this.noRewardLbl.gameObject.SetActive(false);
        this.LoopScrollView.Init(false);
        this.loopItems = this.LoopScrollView.GetItemList<RewardRankItem>();
        for (int j = 0, count = this.loopItems.Count; j < count; j++)
        {
            this.loopItems[j].DragScrollView.scrollView = this.LoopScrollView.m_scrollView;
        }
        this.initMyAward();
        this.UpdateUI();
        this.LoopScrollView.SetDelegate(new LoopScrollView.OnItemChange(this._OnItemChange), null);
    }

    private void initMyAward()
    {
        // Rank 0 means not ranked: no award items, only the no-reward label.
        if (this.myRank == 0)
        {
            for (int i = 0; i < this.awardItems.Count; i++)
            {
                this.awardItems[i].gameObject.SetActive(false);
            }
            this.noRewardLbl.gameObject.SetActive(true);
            return;
        }
        for (int j = 0; j < this.RankRewardData.Count; j++)
        {
            int[] awardRank = Util.GetIntArrayFromString(this.RankRewardData[j].AwardRank, ';');
            // The last number of AwardRank is the tier's largest rank, and the first tier reaching
            // myRank wins, so tiers must be in ascending order. With tiers 1;1, 2;3 and 4;10, rank
            // 5 matches the third.
            if (this.myRank <= awardRank[awardRank.Length - 1])
            {
                // RankReward holds |-separated entries of itemId;count. Slots beyond the entry
                // count are hidden, and entries beyond the slot count are dropped.
                string[] rewards = Util.GetStringArrayFromString(this.RankRewardData[j].RankReward, '|');
                for (int k = 0; k < this.awardItems.Count; k++)
                {
                    if (k < rewards.Length)
                    {
                        int[] reward = Util.GetIntArrayFromString(rewards[k], ';');
                        this.awardItems[k].transform.localScale = Vector3.one;
                        this.awardItems[k].m_alignment = AlignMentType.OnlyPicAndNum;
                        this.awardItems[k].Init(reward[0], reward[1], false, true, false, 0);
                        this.awardItems[k].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.awardItems[k].gameObject.SetActive(false);
                    }
                }
                return;
            }
        }
        // Reached when the rank is past every tier: the same empty state as rank 0.
        for (int m = 0; m < this.awardItems.Count; m++)
        {
            this.awardItems[m].gameObject.SetActive(false);
        }
        this.noRewardLbl.gameObject.SetActive(true);
    }

    private void _OnItemChange(GameObject _scrollItem)
    {
        // Name must parse as an integer index; an index past the data leaves the row untouched.
        int index = int.Parse(_scrollItem.name);
        for (int i = 0, count = this.RankRewardData.Count; i < count; i++)
        {
            if (i == index)
            {
                _scrollItem.GetComponent<RewardRankItem>().Init(this.RankRewardData[i]);
                break;
            }
        }
    }

    public void UpdateUI()
    {
        if (this.myRank == 0)
        {
            this.myRankLbl.text = "[614333]我的排名：暂未上榜[-]";
            this.myGetIntegralLbl.text = "总共获取积分:暂未获取积分";
        }
        else
        {
            this.myRankLbl.text = "[614333]我的排名：[-][9E2817]" + this.myRank.ToString() + "[-]";
        }
        // Runs for ranked and unranked players alike, replacing the text set just above.
        this.myGetIntegralLbl.text = string.Format("总共获取积分:{0}", this.myGetIntegral.ToString());
        this.ActivityTimeLbl.text = string.Format("活动时间:{0}-{1}", this.startTime, this.endTime);
        string needText = string.Empty;
        // Large values are shown in units of 10000 with a W suffix, truncated: 25000 shows 2W,
        // 9999 shows 9999.
        if (this.needIntegral >= 10000)
        {
            needText = (this.needIntegral / 10000).ToString() + "W";
        }
        else
        {
            needText = this.needIntegral.ToString();
        }
        this.NeedSilverLbl.text = string.Format("获得积分超过{0}", needText);
        if (this.RankRewardData.Count == 0)
        {
            return;
        }
        if (this.loopItems == null)
        {
            return;
        }
        // With the data count set, only the pooled rows get bound now; the rest bind as they
        // scroll in.
        this.LoopScrollView.UpdateListItem(this.RankRewardData.Count);
        for (int i = 0, count = this.RankRewardData.Count; i < count; i++)
        {
            if (i <= this.loopItems.Count - 1)
            {
                this.loopItems[i].Init(this.RankRewardData[i]);
            }
        }
        this._ReadyReposition(true);
    }

    private void _ReadyReposition(bool _resetPosition)
    {
        this.Grid.enabled = true;
        this.LoopScrollView.m_scrollView.transform.localPosition = this.scrollViewOldPos;
        // Zeroing the clip offset while restoring the position re-aligns the panel's clip window
        // with its start.
        this.LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (_resetPosition)
        {
            this.LoopScrollView.m_scrollView.ResetPosition();
            this.Grid.repositionNow = true;
        }
    }

    public void OpenRankPanel()
    {
        this.TitleLbl.text = "今日排行榜";
        // rankPanel comes from Init, so Init must run before this.
        this.rankPanel.gameObject.SetActive(true);
        base.gameObject.SetActive(false);
    }
}
