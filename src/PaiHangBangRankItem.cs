/*
 * Shows one row of the combat-power leaderboard: a player's name, level, combat power, popularity,
 * rank badge or number, a title from the rank-award config, and a praise button. Init binds the
 * row to its list manager and data. The manager's DianZanLst holds today's praised uids and,
 * together with Common.DianZanCiShu, decides the button state. Clicking sends a praise request
 * through ProxyUser, and the HUD reacts when COMBAT_PRAISE_SUCCESS is broadcast.
 */
using Broadcast;
using Newtonsoft.Json;
using PG;
using System;
using UnityEngine;
using System.Linq;

public class PaiHangBangRankItem : MonoBehaviour, IComparable
{
    #region Icon控件

    public UILabel name;
    public UILabel Lv;
    public UILabel ChengHao;
    public UI2DSprite[] RankIcons;
    public UI2DSprite rankbg;
    public UI2DSprite Zan;
    public UI2DSprite BtnSprite;
    public GameObject BtnRoot;
    public UILabel rank;
    [HideInInspector]
    public int ranknum;
    public UILabel ZhanLi;
    public UILabel Popularity;
    private string _chengHao;
    private ZhanLiRankAwardData _awardData;
    /// <summary>
    /// True while this player may still be praised today.
    /// </summary>
    private bool _Zan;
    private PaiHangBangRank _manager;
    private CombatPowerRankInfo m_data;

    #endregion Icon控件

    #region 小红旗

    public bool ZZan
    {
        get
        {
            return _Zan;
        }
        set
        {
            _Zan = value;
        }
    }
    #endregion

    /// <summary>
    /// keZan defaults to true, which shows the row as praisable.
    /// </summary>
    public void Init(PaiHangBangRank manager,CombatPowerRankInfo data, bool keZan = true)
    {
        this.m_data = data;
        _manager = manager;
        _Zan = keZan;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_data == null)
            return;
        OnPraise();
        UpdateOther();
    }

    /// <summary>
    /// Sets one of three states. Praisable with quota left shows the button untinted. Praisable
    /// with the day's quota used up shows the button tinted black. Already praised hides the button
    /// and shows the praised sprite instead.
    /// </summary>
    public void OnPraise()
    {
        if (_Zan && _manager.DianZanLst.Count < Common.DianZanCiShu)
        {
            BtnRoot.SetActive(true);
            Zan.gameObject.SetActive(false);
            BtnSprite.color = Color.white;
        }
        else if (_Zan == true)
        {
            BtnRoot.SetActive(true);
            Zan.gameObject.SetActive(false);
            BtnSprite.color = Color.black;
        }
        else
        {
            BtnRoot.SetActive(false);
            Zan.gameObject.SetActive(true);
        }
    }

    private void UpdateOther()
    {
        name.text = m_data.name;
        Lv.text = m_data.lv.ToString();
        ZhanLi.text = m_data.cp.ToString();
        Popularity.text = m_data.cnt.ToString();
        ranknum = m_data.rank;
        // Ranks 1 to 3 use the icon at index rank minus 1 and a dedicated frame sprite with its
        // own nine-slice borders, and hide the number label. Other ranks use the plain frame and
        // show the number.
        if (m_data.rank <= 3)
        {
            name.color = new Color(118f / 255f, 39f / 255f, 15f / 255f);
            for (int i = 0; i < RankIcons.Length; i++)
            {
                if (i == m_data.rank - 1)
                {
                    RankIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    RankIcons[i].gameObject.SetActive(false);
                }
            }
            if (m_data.rank == 1)
            {
                rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang1");
                rankbg.type = UIBasicSprite.Type.Advanced;
                rankbg.border = new Vector4(203.5f, 59.2f, 152f, 5f);
            }
            else if (m_data.rank == 2)
            {
                rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang2");
                rankbg.type = UIBasicSprite.Type.Advanced;
                rankbg.border = new Vector4(132.2f, 55.61f, 151.3f, 9.1f);
            }
            else if (m_data.rank == 3)
            {
                rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang3");
                rankbg.type = UIBasicSprite.Type.Advanced;
                rankbg.border = new Vector4(132.2f, 55.61f, 151.3f, 9.1f);
            }
            rank.gameObject.SetActive(false);
        }
        else
        {
            name.color = new Color(12f / 255f, 69f / 255f, 48f / 255f);
            rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
            rankbg.type = UIBasicSprite.Type.Advanced;
            rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            rank.gameObject.SetActive(true);
            rank.text = m_data.rank.ToString();
            foreach (var item in RankIcons)
            {
                item.gameObject.SetActive(false);
            }
        }

        // Uses the same matching as HudPaiHangBang.UpdateRankData. "a;b" is an inclusive range. A
        // single number is an exact rank, except on the last row, where it covers that rank and
        // every larger one. A later match overrides an earlier one.
        foreach (var item in DataManager.ZhanLiRankAwardData)
        {
            int[] rankRanges = Util.GetIntArrayFromString(item.RankRange, ';');

            if (rankRanges.Length == 2)
            {
                if (rankRanges[0] <= ranknum && rankRanges[1] >= ranknum)
                {
                    _chengHao = item.OtherName;
                }
            }
            else if (rankRanges.Length == 1)
            {
                if (rankRanges[0] == ranknum &&
                    item != DataManager.ZhanLiRankAwardData[DataManager.ZhanLiRankAwardData.Count - 1])
                {
                    _chengHao = item.OtherName;
                }
                else if (rankRanges[0] <= ranknum &&
                         item == DataManager.ZhanLiRankAwardData[DataManager.ZhanLiRankAwardData.Count - 1])
                {
                    _chengHao = item.OtherName;

                }
            }
        }

        if (!string.IsNullOrEmpty(_chengHao))
        {
            ChengHao.text = _chengHao;
        }
        else
        {
            ChengHao.text = string.Empty;
        }
    }

    /// <summary>
    /// Orders rows by ascending rank number, so rank 1 comes first.
    /// </summary>
    public int CompareTo(object obj)
    {
        PaiHangBangRankItem temp = obj as PaiHangBangRankItem;
        return ranknum.CompareTo(temp.ranknum);
    }

    public void Invoke_OnClick()
    {
        // Once today's praise count reaches the limit, blocks the request and shows a tip instead.
        if (_manager.DianZanLst.Count >= Common.DianZanCiShu)
        {
            PGDebug.LogError("点赞次数已用完");
            HudTips.Instance.PlayTip("今天次数已用完");
            return;
        }
        // Sends the player's uid and current popularity count.
        ProxyUser.Instance.ReqOnPraise(m_data.uid, m_data.cnt);
    }

    public void Invoke_FriendInfo()
    {
        // Opens the friend info HUD and loads it with this row's uid.
        var hudTmp = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
        hudTmp.SetData(m_data.uid);
    }
}
