/*
 * Displays one player's row in the shake-tree silver ranking: the name and the silver total in
 * units of 10,000. The rank appears either as a top-three icon with its own frame or as a number
 * on the generic frame. Init caches the row's collider, sets whether it is enabled, stores the
 * entry and redraws. Invoke_FriendInfo opens the friend info screen for that entry's user.
 */
using UnityEngine;
using System;

public class ShakeTreeRankItem : MonoBehaviour, IComparable
{
    private ShakeTreeRankPanel manager;

    private BoxCollider2D myCollider;

    public UILabel SilverLbl;                               //银币
    public UILabel NameLbl;                                 //玩家昵称
    public UI2DSprite[] RankIcons;                          //排名图标
    public UI2DSprite Rankbg;                               //背景图
    public UILabel Rank;                                    //排名

    public UIDragScrollView MyDragScrollView;

    //数据
    private ShakeRandInfo data;
    private int silverNum;

    public void Init(ShakeTreeRankPanel _manager, ShakeRandInfo _data, bool _isActive)
    {
        if (myCollider == null)
        {
            // Cached on the first Init; later Inits reuse it.
            myCollider = GetComponent<BoxCollider2D>();
        }
        data = _data;
        manager = _manager;
        updateCollider(_isActive);
        UpdateUI();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        if (data == null)
        {
            return;
        }
        UpdateOther();
    }

    private void updateCollider(bool _isActive)
    {
        // The owning panel passes false when the ranking has fewer than 5 entries, which switches
        // this row's collider off.
        myCollider.enabled = _isActive;
    }

    private void UpdateOther()
    {
        NameLbl.text = data.UserName;
        silverNum = data.GetSilver;
        // This uses the same format as the panel total: 25000 gives "2.5W".
        SilverLbl.text = (silverNum / 10000) + "." + (silverNum % 10000) / 1000 + "W";
        // The top three get coloured silver text with an outline, the icon at index rank-1 and a
        // per-rank frame.
        if (data.UserRank <= 3)
        {
            SilverLbl.color = new Color(253 / 255.0f, 239 / 255.0f, 130 / 255.0f);
            NameLbl.color = new Color(94 / 255.0f, 36 / 255.0f, 19 / 255.0f);
            for (int i = 0; i < RankIcons.Length; i++)
            {
                RankIcons[i].gameObject.SetActive(i == data.UserRank - 1);
            }
            if (data.UserRank == 1)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang1");
            }
            else if (data.UserRank == 2)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang2");
            }
            else if (data.UserRank == 3)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang3");
            }
            SilverLbl.effectStyle = UILabel.Effect.Outline;
            Rank.gameObject.SetActive(false);
        }
        else
        {
            // Rows are reused across ranks, so this branch sets the name colour, label effect,
            // frame and icons for a numbered rank.
            NameLbl.color = new Color(23 / 255.0f, 69 / 255.0f, 69 / 255.0f);
            SilverLbl.effectStyle = UILabel.Effect.None;
            Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$BG/BianKuang");
            Rankbg.type = UIBasicSprite.Type.Advanced;
            Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            Rank.gameObject.SetActive(true);
            Rank.text = string.Format("{0}", data.UserRank.ToString());
            Rank.fontSize = 40;
            foreach (UI2DSprite icon in RankIcons)
            {
                icon.gameObject.SetActive(false);
            }
        }
    }

    public int CompareTo(object _obj)
    {
        PaiHangBangRankItem info = _obj as PaiHangBangRankItem;

        return this.silverNum.CompareTo(info.ranknum);
    }

    public void Invoke_FriendInfo()
    {
        HudFriendInfo _info = HudManager.Instance.OpenHud(HudType.HudFriendInfo, false, null, true, string.Empty) as HudFriendInfo;
        // Passes the entry's uid so the opened screen shows that player.
        _info.SetData(data.uid);
    }
}
