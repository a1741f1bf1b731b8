/*
 * Draws one row of the lottery ranking list: the player's name, points and rank. LotteryRankPanel
 * calls Init when it sets up rows and again whenever the loop scroll view reuses a row. Init
 * stores the entry, sets whether the row's collider takes input, and redraws. Ranks 1 to 3 show a
 * medal icon and a frame chosen by rank with the rank number hidden. Larger ranks show the number
 * on a plain frame.
 */
using UnityEngine;

//排名信息
public class LotteryRankItem : MonoBehaviour
{
    private BoxCollider2D myCollider;
    private LotteryRankPanel manager;
    private LotteryRandInfo data;
    private int integralNum;

    public UILabel IntegralLbl;
    public UILabel NameLbl;
    public UI2DSprite[] RankIcons;
    public UI2DSprite Rankbg;
    public UILabel Rank;

    public UIDragScrollView MyDragScrollView;

    public void Init(LotteryRankPanel _manager, LotteryRandInfo _data, bool _isActive)
    {
        if (myCollider == null)
        {
            // The collider is looked up only once, because rows are reused and Init runs many
            // times on the same object.
            myCollider = this.GetComponent<BoxCollider2D>();
        }
        data = _data;
        manager = _manager;
        updateCollider(_isActive);
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (data == null)
            return;

        UpdateOther();
    }

    private void updateCollider(bool _isActive)
    {
        // The panel passes false when the list has fewer than five entries, so those rows take no
        // touch input.
        myCollider.enabled = _isActive;
    }

    private void UpdateOther()
    {

        NameLbl.text = data.UserName;
        integralNum = data.GetIntegral;
        IntegralLbl.text = integralNum.ToString();
        // Any rank of 3 or less takes this branch. For rank 0 no icon index matches -1, so every
        // icon is hidden and no frame branch runs, leaving the previous sprite.
        if (data.UserRank <= 3)
        {
            IntegralLbl.color = new Color(253 / 255f, 239 / 255f, 130 / 255f);
            NameLbl.color = new Color(94 / 255f, 36 / 255f, 19 / 255f);
            for (int i = 0; i < RankIcons.Length; i++)
            {
                // The icon index is rank minus one: rank 2 shows only RankIcons[1].
                RankIcons[i].gameObject.SetActive(i == data.UserRank - 1);
            }

            if (data.UserRank == 1)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang1");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                // Rank 1 uses a zero border, while ranks 2, 3 and above share the same border
                // values.
                Rankbg.border = new Vector4(0, 0, 0, 0);
            }
            else if (data.UserRank == 2)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang2");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            }
            else if (data.UserRank == 3)
            {
                Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang3");
                Rankbg.type = UIBasicSprite.Type.Advanced;
                Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);
            }
            IntegralLbl.effectStyle = UILabel.Effect.Outline;
            Rank.gameObject.SetActive(false);
        }
        else if (data.UserRank > 3)
        {
            // Name colour, outline and rank label are set again on every call because a reused row
            // may last have shown a top-three entry.
            NameLbl.color = new Color(23 / 255f, 69 / 255f, 69 / 255f);
            IntegralLbl.effectStyle = UILabel.Effect.None;
            Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$BG/BianKuang");
            Rankbg.type = UIBasicSprite.Type.Advanced;
            Rankbg.border = new Vector4(21.1f, 47.2f, 7.38f, 16.01f);

            Rank.gameObject.SetActive(true);
            Rank.text = string.Format("{0}", data.UserRank.ToString());
            Rank.fontSize = 40;
            for (int i = 0, j = RankIcons.Length; i < j; i++)
            {
                RankIcons[i].gameObject.SetActive(false);
            }
        }
    }

    public void Invoke_FriendInfo()
    {
        HudFriendInfo handle = HudManager.Instance.OpenHud(HudType.HudFriendInfo) as HudFriendInfo;
        // Uses the uid of the entry passed to the last Init, so the row must be initialised before
        // this is invoked.
        handle.SetData(data.uid);
    }
}
