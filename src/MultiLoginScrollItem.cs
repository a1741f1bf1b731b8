/*
 * One day's row in a multi-day login reward list. Init parses the day's reward string, creates up
 * to five reward icons under the grid the first time, fills them, and sets the day label and the
 * button. The button state comes from comparing the day with the player's claimed count and last
 * claim time. A click sends the claim request and an item exchange, and the exchange's success
 * callback redraws the button.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiLoginScrollItem : MonoBehaviour
{
    private MultiDayLoginRewardItem m_RewardItem;
    private List<NewItem> m_RewardItemList = new List<NewItem>();
    private Dictionary<int, Transform[]> m_TransPosDic = new Dictionary<int, Transform[]>();
    private NewItemStruct[] m_RewardItemArr;
    private bool m_IsTransPosInited;

    public UILabel m_DayLbl;
    public UILabel m_BtnTextLbl;
    public BoxCollider2D m_BtnCol;
    public UI2DSprite m_BtnBG;
    public UIGrid Grid;

    public void Init(MultiDayLoginRewardItem rewardItem)
    {
        m_RewardItem = rewardItem;
        m_RewardItemArr = Singleton<SplitUtils>.Instance.ParseToNewItemStructArr(m_RewardItem.Rewards);
        // Icons are created only while the list is empty: at most five, and no more than the
        // rewards parsed at that time. Later Init calls reuse that many icons.
        if (m_RewardItemList.Count == 0)
        {
            for (int i = 0, imax = Mathf.Min(5, m_RewardItemArr.Length); i < imax; i++)
            {
                NewItem item = Instantiate(PrefabLoader.Instance.NewItemPrefab);
                item.m_alignment = AlignMentType.OnlyPicAndNum;
                item.transform.parent = Grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                m_RewardItemList.Add(item);
            }
        }
        // Filling runs over the icon list, so each icon takes the reward at the same index, and
        // rewards past the fifth are not shown.
        for (int i = 0, imax = m_RewardItemList.Count; i < imax; i++)
        {
            m_RewardItemList[i].Init((int)m_RewardItemArr[i].id, (int)m_RewardItemArr[i].num, false, true, false);
            //修正样式
            m_RewardItemList[i].m_itemname.color = new Color(98 / 255.0f, 57 / 255.0f, 35 / 255.0f);
            m_RewardItemList[i].Collider2D.enabled = true;
        }
        _UpdateUI();
    }
    private void _UpdateUI()
    {
        m_DayLbl.text = string.Format("第{0}天", m_RewardItem.Dayth);
        UpdateBtnState();
    }
    public void UpdateBtnState()
    {
        int curDayth = m_RewardItem.Dayth;
        MultiDayLoginSaveInfo multiLoginSaveInfo = ProxyUser.Instance.RecLogin.UserInfo.MultiLoginInfo;
        // Every day up to the claimed count shows as claimed, with the button disabled and
        // darkened.
        if (curDayth <= multiLoginSaveInfo.MultiLoginGetRewardCount)
        {
            m_BtnTextLbl.text = "已领取";
            m_BtnCol.enabled = false;
            m_BtnBG.color = Color.black;
        }
        else if (curDayth == multiLoginSaveInfo.MultiLoginGetRewardCount + 1)
        {
            // The day right after the claimed count becomes claimable only when
            // Common.IsReallyAnotherDay is true for the last claim time. For example, with 3
            // claimed, day 4 opens after the day changes and otherwise waits.
            if (Common.IsReallyAnotherDay(multiLoginSaveInfo.MultiLoginLastGetRewardTime))
            {
                m_BtnTextLbl.text = "领取";
                m_BtnCol.enabled = true;
                m_BtnBG.color = Color.white;
            }
            else
            {
                m_BtnTextLbl.text = "待领取";
                m_BtnCol.enabled = false;
                m_BtnBG.color = Color.white;
            }
        }
        else
        {
            // Later days wait with the button disabled but not darkened.
            m_BtnTextLbl.text = "待领取";
            m_BtnCol.enabled = false;
            m_BtnBG.color = Color.white;
        }
    }
    public void Invoke_Click()
    {
        // The claim request and the item exchange are sent back to back; the button is redrawn
        // only from the exchange callback.
        Singleton<HuoDongMultiLoginManager>.Instance.ReqMultiDayLoginGetReward();
        Dictionary<int, int> itemDic = new Dictionary<int, int>();
        // Rewards go into a dictionary keyed by item id, so Add throws if the same id appears
        // twice in the parsed rewards.
        for (int i = 0, imax = m_RewardItemArr.Length; i < imax; i++)
        {
            itemDic.Add((int)m_RewardItemArr[i].id, (int)m_RewardItemArr[i].num);
        }
        ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.任务及活动, SourceGetChineseType.任务及活动, SourceUseChineseType.NONE, SourceUseChineseType.NONE, null, itemDic, 1.0f, false, _OnGetRewardSucceed);
    }
    private void _OnGetRewardSucceed()
    {
        UpdateBtnState();
    }
}
