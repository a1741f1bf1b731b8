/*
 * Sets the season instruction panel's title once rank data is available. Init and the owner's
 * refresh both call UpdateUI, which returns without changes while ProxyUser holds no rank data or
 * no rank list.
 */
#region

using UnityEngine;

#endregion

public class SeasonInstructionPanel : MonoBehaviour
{
    #region Public Fields

    public UILabel m_title;

    public UILabel m_content;

    #endregion

    #region Public Methods

    public void Init(HudDuelingCompetition manager)
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecGetMrtData == null ||
            ProxyUser.Instance.RecGetMrtData.ranklist == null)
        {
            return;
        }
        if (ProxyUser.Instance.RecGetMrtData != null)
        {
            int maxSeasonindex = 0;
            foreach (var rank in ProxyUser.Instance.RecGetMrtData.ranklist)
            {
                if (rank.Key > maxSeasonindex)
                {
                    maxSeasonindex = rank.Key;
                }
            }
            m_title.text = ("赛季说明");
        }
    }

    #endregion
}
