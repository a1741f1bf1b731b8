/*
 * Fills one tier-reward row from an IntegralDuanWeiAwardsData record: a colour chosen by star
 * level, the name, the score range and two reward counts.
 */
using UnityEngine;

public class IntegralDuanWeiItem : MonoBehaviour 
{
    public Color[] m_colors;
    public UI2DSprite m_sprite;
    public UILabel m_name;
    public UILabel m_score;
    public UILabel m_gemnum;
    public UILabel m_integrialnum;
    IntegralDuanWeiAwardsData m_data;
    public void Init(IntegralDuanWeiPanel manager,IntegralDuanWeiAwardsData data) 
    {
        m_data = data;
        UpdateUI();
    }

    public void UpdateUI() 
    {
        if (m_data == null)
            return;
        // Each colour covers five star levels: LevelStar 1–5 uses m_colors[0] and 6–10 uses
        // m_colors[1].
        int index = (m_data.LevelStar - 1) / 5;
        m_sprite.color = m_colors[index];
        m_name.text = m_data.AwardName;
        int[] ints = Util.GetIntArrayFromString(m_data.scores, ';');
        // One number reads as a minimum score and two as a range. Any other count leaves m_score
        // unchanged.
        if (ints.Length == 1)
        {
            m_score.text = string.Format("{0}分以上", ints[0]);

        }
        else if (ints.Length == 2) 
        {
            m_score.text = string.Format("{0}-{1}分", ints[0],ints[1]);
        }
        m_gemnum.text = m_data.Gemnum.ToString();
        m_integrialnum.text = m_data.Points.ToString();
        
    }
}
