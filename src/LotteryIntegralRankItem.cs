/*
 * Fills one leaderboard row from a rank, a nickname and a points value, given either as a data
 * object or as three values that are wrapped into one. Ranks 1 to 3 get their own frame sprite,
 * border and icon. Any other rank uses the shared frame and prints the number, and -1 shows the
 * unranked text in a smaller font.
 */
using UnityEngine;

public class LotteryIntegralRankItem : MonoBehaviour
{
    public UI2DSprite[] m_RankIcons;//1-3为排行榜样式1 大于这4为排行榜样式2
    public UILabel m_NickNameLbl;
    public UILabel m_RankLbl;
    public UILabel m_IntegralLbl;
    public UI2DSprite m_RankBg;

    private LotteryIntegralRankItemData _awardData;

    /// <summary>
    /// Frame borders for each style. Ranks 1 to 3 use index rank minus one, and all other ranks use
    /// index 3; rank 2 gives border (132.2, 55.61, 151.3, 9.1).
    /// </summary>
    private readonly float[] m_BorderXArr = { 132.2f, 132.2f, 132.2f, 21.1f };
    private readonly float[] m_BorderYArr = { 59.2f, 55.61f, 55.61f, 47.2f };
    private readonly float[] m_BorderZArr = { 151.3f, 151.3f, 151.3f, 7.38f };
    private readonly float[] m_BorderWArr = { 5f, 9.1f, 9.1f, 16.01f };
    public void Init(LotteryIntegralRankItemData data)
    {
        _awardData = data;
        _UpdateUI();
    }

    public void Init(int rank, string nickName, int integral)
    {
        var data = new LotteryIntegralRankItemData
        {
            Rank = rank,
            NickName = nickName,
            Integral = integral
        };
        Init(data);
    }

    private void _UpdateUI()
    {
        int rank = _awardData.Rank;
        // Cleared first so a top-three row reused from a lower rank does not keep its old number.
        m_RankLbl.text = string.Empty;
        if (1<=rank&&rank<=3)
        {
            m_RankBg.sprite2D = Common.GetSpriteFromResources(
                ResourceType.Textures.ToString() + "/$BG/BianKuang" + _awardData.Rank.ToString());
            m_RankBg.type = UIBasicSprite.Type.Advanced;
            m_RankBg.border =new Vector4(m_BorderXArr[rank-1], m_BorderYArr[rank-1], m_BorderZArr[rank-1], m_BorderWArr[rank-1]);
        }
        else
        {
            m_RankBg.sprite2D = Common.GetSpriteFromResources(
                ResourceType.Textures.ToString() + "/$BG/BianKuang");
            m_RankBg.type = UIBasicSprite.Type.Advanced;
            m_RankBg.border = new Vector4(m_BorderXArr[3], m_BorderYArr[3], m_BorderZArr[3], m_BorderWArr[3]);
            if (rank!=-1)
            {
                m_RankLbl.fontSize = 40;
                m_RankLbl.text = rank.ToString();
            }
            else
            {
                m_RankLbl.fontSize = 20;
                m_RankLbl.text = "未上榜";
            }
        }

        // Each icon is shown only when its index plus one equals the rank, so -1 or any rank past
        // the icon count shows none.
        for (int _i = 0, iMax = m_RankIcons.Length; _i < iMax; _i++)
        {
            m_RankIcons[_i].gameObject.SetActive(rank == _i + 1);
        }

        m_NickNameLbl.text = _awardData.NickName;
        // A points value of -1 prints "--" instead of a number.
        if (_awardData.Integral != -1)
        {
            m_IntegralLbl.text = _awardData.Integral.ToString();
        }
        else
        {
            m_IntegralLbl.text = "--";
        }
    }
}
