/*
 * Shows the reward tiers of the shake-tree ranking in a recycling scroll list. It also shows the
 * player's own rank, silver total, activity period, qualifying threshold and the rewards that rank
 * earns. Init must run first: it stores the values passed in, builds the 15 pooled rows once,
 * records the scroll view's starting position once, then fills the own-reward row and the list.
 * Tier data is read live from ProxyShakeTree on each access, and LoopScrollView calls OnItemChange
 * to fill rows as they are recycled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeTreeDetailPanel : MonoBehaviour
{
    public UILabel TitleLbl;
    public LoopScrollView LoopScrollView;
    public UIGrid Grid;                                                                                 //滚动视图内的grid

    //循环物体列表
    private List<ShakeTreeDetailItem> loopItems;
    private ShakeTreeDetailItem awardItemPref;                                                          //声明一个预制体;

    private bool getOldPos;
    private Vector3 scrollViewOldPos;

    //unity面板内的数据
    [SerializeField]
    private List<NewItem> awardItems;                                                                   //我的排名的物品list;
    [SerializeField]
    private UILabel noRewardLbl;                                                                        //没上榜的显示

    [SerializeField]
    private UILabel myRankLbl;                                                                          //显示我的排名
    [SerializeField]
    private UILabel myGetSilverLbl;

    private int myRank;                                                                                 //我的排名

    private int myGetSilver;                                                                            //得到的;

    private GameObject rankPanel;

    private string startTime;
    private string endTime;
    private int needSilver;
    public UILabel ActivityTimeLbl;
    public UILabel NeedSilverLbl;

    //数据
    private List<ShakeAwardInfo> data
    {
        get
        {
            return MonoSingleton<ProxyShakeTree>.instance.ShakeRankInfo.AwardList;
        }
    }

    public void Init(int _myRank, int _myGetSilver, GameObject _rankPanel, string _startTime, string _endTime, int _needSilver)
    {
        startTime = _startTime;
        endTime = _endTime;
        needSilver = _needSilver;

        rankPanel = _rankPanel;
        myRank = _myRank;
        myGetSilver = _myGetSilver;

        if (awardItemPref == null)
        {
            // The prefab is borrowed once and kept inactive; it serves only as the template for
            // the instances.
            GameObject go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$HudYaoQianShu/ShakeDetailAwardItem");
            awardItemPref = go.GetComponent<ShakeTreeDetailItem>();
            awardItemPref.gameObject.SetActive(false);
        }

        if (loopItems == null)
        {
            loopItems = new List<ShakeTreeDetailItem>();
            for (int i = 0; i < 15; i++)
            {
                ShakeTreeDetailItem item = Instantiate(awardItemPref);
                item.transform.parent = LoopScrollView.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                loopItems.Add(item);
            }
        }

        if (!getOldPos)
        {
            scrollViewOldPos = LoopScrollView.m_scrollView.transform.localPosition;
            getOldPos = true;
        }

        noRewardLbl.gameObject.SetActive(false);
        LoopScrollView.Init();
        // The list is replaced by what LoopScrollView reports after its Init, so later code works
        // on the rows it manages.
        loopItems = LoopScrollView.GetItemList<ShakeTreeDetailItem>();
        for (int i = 0, count = loopItems.Count; i < count; i++)
        {
            // Each row's drag relay must point at the scroll view, or dragging a row will not
            // scroll the list.
            loopItems[i].DragScrollView.scrollView = LoopScrollView.m_scrollView;
        }

        initMyAward();


        UpdateUI();
        LoopScrollView.SetDelegate(OnItemChange);
    }


    //获得 我的奖励物品列表
    private void initMyAward()
    {
        // A rank of 0 means the player is not on the list, so no rewards are shown.
        if (myRank == 0)
        {
            for (int i = 0; i < awardItems.Count; i++)
            {
                awardItems[i].gameObject.SetActive(false);
            }
            noRewardLbl.gameObject.SetActive(true);
            return;
        }

        // Takes the first tier whose upper bound (its last number) is at least the player's rank,
        // so tiers are expected in ascending order. Example: with tiers "1", "2", "3", "4;10",
        // rank 6 selects "4;10".
        for (int i = 0; i < data.Count; i++)
        {
            int[] rank = Util.GetIntArrayFromString(data[i].AwardRank, ';');

            if (myRank <= rank[rank.Length - 1])
            {
                string[] _giftArray = Util.GetStringArrayFromString(data[i].RankReward, '|');

                for (int j = 0; j < awardItems.Count; j++)
                {
                    if (j < _giftArray.Length)
                    {
                        int[] itemInfoArr = Util.GetIntArrayFromString(_giftArray[j], ';');

                        awardItems[j].transform.localScale = Vector3.one * 0.8f;
                        awardItems[j].m_alignment = AlignMentType.OnlyPicAndNum;
                        awardItems[j].Init(itemInfoArr[0], itemInfoArr[1], false, true, false);
                        awardItems[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        awardItems[j].gameObject.SetActive(false);
                    }
                }
                return;
            }
        }
        // If the rank is past the last tier, this falls back to the no-reward label.
        for (int i = 0; i < awardItems.Count; i++)
        {
            awardItems[i].gameObject.SetActive(false);
        }
        noRewardLbl.gameObject.SetActive(true);
    }

    //滚动视图的切换
    private void OnItemChange(GameObject _scrollItem)
    {
        // The row's GameObject name is read as its data index. The loop only matches when that
        // index falls inside the tier list; otherwise the row is left unchanged.
        int x = int.Parse(_scrollItem.name);


        for (int i = 0, count = data.Count; i < count; i++)
        {
            if (i == x)
            {
                _scrollItem.GetComponent<ShakeTreeDetailItem>().Init(data[i]);
                break;
            }
        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        if (myRank == 0)
        {
            // The bracketed hex codes are NGUI colour tags, and [-] ends a colour.
            myRankLbl.text = "[614333]我的排名：暂未上榜[-]";
        }
        else
        {
            myRankLbl.text = "[614333]我的排名：[-][9E2817]" + myRank.ToString() + "[-]";
        }


        // Shown in units of 10,000 with one truncated decimal: 123456 gives "12.3W" and 9999 gives
        // "0.9W".
        myGetSilverLbl.text = string.Format("总共获取银币:{0}", (myGetSilver / 10000) + "." + (myGetSilver % 10000) / 1000 + "W");

        ActivityTimeLbl.text = string.Format("活动时间:{0}-{1}", startTime, endTime);

        string mStr = string.Empty;
        if (needSilver >= 10000)
        {
            // Integer division drops the remainder, so 15000 shows as "1W".
            mStr = (needSilver / 10000).ToString() + "W";
        }
        else
        {
            mStr = needSilver.ToString();
        }
        NeedSilverLbl.text = string.Format("获得银币超过{0}", mStr);
        if (data.Count == 0)
        {
            return;
        }
 
        if (loopItems == null)
        {
            return;
        }

        // The list is told the full tier count, but only rows up to the pool size are filled here;
        // the rest are filled by OnItemChange.
        LoopScrollView.UpdateListItem(data.Count);

        for (int i = 0, count = data.Count; i < count; i++)
        {
            if (i <= loopItems.Count - 1)
            {
                    loopItems[i].Init(data[i]);
            }
        }
        readyReposition(true);
    }

    void readyReposition(bool _resetPosition)
    {
        Grid.enabled = true;
        // Restores the recorded start position and a zero clip offset before ResetPosition and the
        // grid reposition.
        LoopScrollView.m_scrollView.transform.localPosition = scrollViewOldPos;
        LoopScrollView.m_scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;

        if (_resetPosition)
        {
            LoopScrollView.m_scrollView.ResetPosition();
            Grid.repositionNow = true;
        }
    }

    /// <summary>
    /// 更换面板到ranklist
    /// </summary>
    public void OpenRankPanel()
    {
        TitleLbl.text = "今日排行榜";
        rankPanel.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
