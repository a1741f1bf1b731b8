/*
 * Shows yesterday's rank reward, plus an extra reward chosen by the highest unlocked default
 * achievement. On close it requests both rewards from ProxyRoyalDuel. OpenPanel returns without
 * showing anything when RoyalDuelRank is null. Otherwise it activates the panel and UpdateUI
 * parses the reward strings into NewItem icons under ItemsRoot and ExtraRoot. The request
 * callbacks clear the pop flags on both the local and the web save info and set
 * SaveLoginMsgPerFrame. Init must run before ClosePanel, which uses the stored manager.
 */
using UnityEngine;


public class RoyalDuelBothExtraRewardPanel : MonoBehaviour
{
    private HudRoyalDuel _manager;
    public Callback CloseCallback;

    public Transform ItemsRoot;
    public Transform ExtraRoot;

    /// <summary>
    /// Horizontal spacing in local units between reward icons, used in the layout below.
    /// </summary>
    public float Wight = 80;

    public UILabel RankLbl;
    public UILabel DefanseCount;
    public UILabel StarNum;
    public UILabel AwardName;
    public UILabel AwardNameExtra;

    public PanelEffect PanelEffect;

    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
    }

    public void UpdateUI()
    {
        RoyalDuelRankAwardData _data = DataManager.GetRoyalDuelYesterDayRewards(Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank.myrank);
        // With no reward row for the rank, the method stops before any label is written, so the
        // labels keep their earlier text.
        if (_data == null)
        {
            return;
        }

        string[] strs = Util.GetStringArrayFromString(_data.AwardItem, '|');
        if (strs == null)
        {
            return;
        }
        RankLbl.text = "上次排名：" + Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank.myrank.ToString();
        // With an empty history, the wave count shows as 0.
        if (Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.Count != 0)
        {
            DefanseCount.text = string.Format("守卫皇宫{0}波，获得", Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo[Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HistoryInfo.Count]);
        }
        else
        {
            DefanseCount.text = string.Format("守卫皇宫{0}波，获得", 0);
        }
        StarNum.text = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.LastDayStarsNum.ToString();
        AwardName.text = "获得守卫奖励";
        AwardNameExtra.text = "岳将军送来的奖赏";
        for (int i = 0; i < strs.Length; i++)
        {
            int[] _param = Util.GetIntArrayFromString(strs[i], ';');
            // Only entries made of exactly two integers (item id and count) become icons.
            // Positions come from i, so a skipped entry leaves its slot empty.
            if (_param != null && _param.Length == 2)
            {
                NewItem _item = Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
                _item.m_alignment = AlignMentType.OnlyPicAndNum;
                _item.Init(_param[0], _param[1]);
                _item.transform.parent = ItemsRoot;
                _item.transform.localScale = Vector3.one * 1.5f;
                // Integer division sets the x offsets. With four entries and Wight 80, i = 0..3
                // gives -80, 80, -240, 160. With three entries, i = 0..2 gives 0, -80, 80.
                if (strs.Length % 2 == 0)
                {
                    if ((i + 1) % 2 == 0)
                    {
                        _item.transform.localPosition = new Vector3((i + 1) / 2 * Wight, 0, 0);
                    }
                    else
                    {
                        _item.transform.localPosition = new Vector3((i + 1) * -Wight, 0, 0);
                    }

                }
                else
                {
                    if ((i + 1) % 2 == 0)
                    {
                        _item.transform.localPosition = new Vector3(i * -Wight, 0, 0);
                    }
                    else
                    {
                        _item.transform.localPosition = new Vector3(i / 2 * Wight, 0, 0);
                    }
                }
            }
        }
        string awards = string.Empty;
        // Checks run from the highest tier down: Default3 picks achievement 5, Default2 picks 3,
        // Default picks 1. If none pass, awards stays empty.
        if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, RoyalAchieveType.Default3))
        {
            awards = Ex.GetObject(DataManager.RoyalDuelAchievementData, 5).UnlockRewardS;
        }
        else
        {
            if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, RoyalAchieveType.Default2))
            {
                awards = Ex.GetObject(DataManager.RoyalDuelAchievementData, 3).UnlockRewardS;
            }
            else
            {
                if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, RoyalAchieveType.Default))
                {
                    awards = Ex.GetObject(DataManager.RoyalDuelAchievementData, 1).UnlockRewardS;
                }

            }
        }

        string[] strs1 = Util.GetStringArrayFromString(awards, '|');
        // The method ends here when the extra award string yields no array. The rank items above
        // are already built by then.
        if (strs1 == null)
        {
            return;
        }
        for (int i = 0; i < strs1.Length; i++)
        {
            int[] _param = Util.GetIntArrayFromString(strs1[i], ';');
            if (_param != null && _param.Length == 2)
            {
                NewItem _item = Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
                _item.m_alignment = AlignMentType.OnlyPicAndNum;
                _item.Init(_param[0], _param[1]);
                _item.transform.parent = ExtraRoot;
                _item.transform.localScale = Vector3.one * 1.5f;
                // The extra items use the same offset layout as the rank items, based on their own
                // count.
                if (strs1.Length % 2 == 0)
                {
                    if ((i + 1) % 2 == 0)
                    {
                        _item.transform.localPosition = new Vector3((i + 1) / 2 * Wight, 0, 0);
                    }
                    else
                    {
                        _item.transform.localPosition = new Vector3((i + 1) * -Wight, 0, 0);
                    }

                }
                else
                {
                    if ((i + 1) % 2 == 0)
                    {
                        _item.transform.localPosition = new Vector3(i * -Wight, 0, 0);
                    }
                    else
                    {
                        _item.transform.localPosition = new Vector3(i / 2 * Wight, 0, 0);
                    }
                }
            }
        }
    }

    public void OpenPanel(Callback callback = null)
    {
        this.PanelEffect.Do();
        CloseCallback = callback;
        // With no rank data, the effect has already played and the callback is stored, but the
        // panel stays hidden.
        if (Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank == null)
            return;
        gameObject.SetActive(true);
        UpdateUI();
    }


    public void GetAwardsCallback()
    {
        // Runs when the extra reward request succeeds. Both save copies are updated so the popup
        // is not shown again.
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopExtraReawrdUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopExtraReawrdUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }
    public void GetRankAwardsCallback()
    {
        // Runs when the rank reward request succeeds. It marks yesterday's reward as taken and
        // turns off the rank popup in both save copies.
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.HasGetYesterDayReward = true;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.HasGetYesterDayReward = true;
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.NeedPopRankUI = false;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.NeedPopRankUI = false;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
        // Both reward requests are sent only when the panel closes. This relies on RoyalDuelRank
        // having been non-null when the panel opened.
        Singleton<ProxyRoyalDuel>.Instance.ReqGetYesterDayRewards(Singleton<ProxyRoyalDuel>.Instance.RoyalDuelRank.myrank, GetRankAwardsCallback);
        Singleton<ProxyRoyalDuel>.Instance.ReqGetExtraRewards(GetAwardsCallback);
        if (CloseCallback != null)
        {
            CloseCallback();
        }
        // The manager's NeedPopNext is set after the close callback has run.
        _manager.NeedPopNext = true;
    }
}
