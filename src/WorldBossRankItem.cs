/*
 * One row of the world boss challenge ranking. It sets the name and damage text, then picks medal
 * art by rank from the owning panel set in Init. Ranks above 3 show the number as text with the
 * normal sprites and a sliced background. Ranks 1 to 3 blank the number and use their own medal,
 * number-background and row-background sprites drawn as simple.
 */
using UnityEngine;
/// <summary>
/// 世界Boss里面挑战列表的显示
/// </summary>
public class WorldBossRankItem : MonoBehaviour
{
    public UI2DSprite m_No123Sp;
    public UI2DSprite m_No123NumSp;
    public UI2DSprite m_BgSp;

    public UILabel m_NormalNoLb;
    public UILabel m_UserNameLbl;
    public UILabel m_UserDpsLb;

    private HudWorldBoss _manager;
    public void Init(HudWorldBoss manager)
    {
        _manager = manager;
    }
    public void SetData(int rank, string userName, long userDps)
    {
        m_UserNameLbl.text = userName;
        m_UserDpsLb.text = userDps.ToString();
        // For example, rank 7 shows "7" and returns early. Ranks 0 or below match no branch and
        // keep the previous art and number.
        if (rank > 3)
        {
            m_NormalNoLb.text = rank.ToString();
            m_No123Sp.sprite2D = _manager.m_NormalSp;
            m_No123NumSp.sprite2D = null;
            m_BgSp.sprite2D = _manager.m_Normal3BgSp;
            m_BgSp.type = UIBasicSprite.Type.Sliced;
            m_BgSp.border = _manager.NormalNoBorder;
            return;
        }
        if (rank == 1)
        {
            // For the top three, m_No123Sp gets the number background and m_No123NumSp gets the
            // medal.
            m_No123Sp.sprite2D = _manager.m_No1NumBgSp;
            m_No123NumSp.sprite2D = _manager.m_No1Sp;
            m_NormalNoLb.text = string.Empty;
            m_BgSp.sprite2D = _manager.m_No1BgSp;
            m_BgSp.type = UIBasicSprite.Type.Simple;
        }
        else if (rank == 2)
        {
            m_No123Sp.sprite2D = _manager.m_No2NumBgSp;
            m_No123NumSp.sprite2D = _manager.m_No2Sp;
            m_NormalNoLb.text = string.Empty;
            m_BgSp.sprite2D = _manager.m_No2BgSp;
            m_BgSp.type = UIBasicSprite.Type.Simple;
        }
        else if (rank == 3)
        {
            m_No123Sp.sprite2D = _manager.m_No3NumBgSp;
            m_No123NumSp.sprite2D = _manager.m_No3Sp;
            m_NormalNoLb.text = string.Empty;
            m_BgSp.sprite2D = _manager.m_No3BgSp;
            m_BgSp.type = UIBasicSprite.Type.Simple;
        }
    }
}
