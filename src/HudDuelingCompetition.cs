/*
 * Switches between three tabs (season awards, season instructions and the rank list) and marks the
 * open tab. Init sets up all three panels. Each Open method activates one panel, deactivates the
 * other two and then calls InitToggleCondition. While listening, a broadcast on PVPMRT_UPDATA
 * refreshes the rank list and the instructions.
 */
using UnityEngine;

public class HudDuelingCompetition : MonoBehaviour
{
    public MrtPanel m_MrtPanel;

    public SeasonInstructionPanel m_instruction;

    public DuanWeiPanel m_AwardPanel;

    public UI2DSprite[] SelectSprites;

    public  void Init()
    {
        m_AwardPanel.Init();
        m_instruction.Init(this);
        m_MrtPanel.Init();
    }

    public void InitToggleCondition()
    {
        // SelectSprites needs at least three entries, indexed award, instruction, rank list.
        // Panels are checked in that order, so the first active one wins; with none active, the
        // sprites are left as they were.
        if (m_AwardPanel.gameObject.activeSelf)
        {
            SelectSprites[0].gameObject.SetActive(true);
            SelectSprites[1].gameObject.SetActive(false);
            SelectSprites[2].gameObject.SetActive(false);
        }
        else if (m_instruction.gameObject.activeSelf)
        {
            SelectSprites[0].gameObject.SetActive(false);
            SelectSprites[1].gameObject.SetActive(true);
            SelectSprites[2].gameObject.SetActive(false);
        }
        else if (m_MrtPanel.gameObject.activeSelf)
        {
            SelectSprites[0].gameObject.SetActive(false);
            SelectSprites[1].gameObject.SetActive(false);
            SelectSprites[2].gameObject.SetActive(true);
        }
    }

    public void End()
    {

    }

    public void AddListener()
    {
        // Must be paired with ReleaseListener, which removes the same RefreshMrtData handler.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.PVPMRT_UPDATA.ToString(),new Broadcast.Callback(RefreshMrtData));
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PVPMRT_UPDATA.ToString(), new Broadcast.Callback(RefreshMrtData));
    }

    public void RefreshMrtData()
    {
        m_MrtPanel.SetData();
        m_instruction.UpdateUI();
    }

    public void OpenSeasonAwardPanel()
    {
        m_AwardPanel.gameObject.SetActive(true);
        m_MrtPanel.gameObject.SetActive(false);
        m_instruction.gameObject.SetActive(false);
        InitToggleCondition();
    }
    public void OpenSeasonInstructionPanel()
    {
        m_instruction.gameObject.SetActive(true);
        m_MrtPanel.gameObject.SetActive(false);
        m_AwardPanel.gameObject.SetActive(false);
        InitToggleCondition();
    }

    public void OpenMrtPanel()
    {
        m_MrtPanel.gameObject.SetActive(true);
        m_instruction.gameObject.SetActive(false);
        m_AwardPanel.gameObject.SetActive(false);
        InitToggleCondition();
    }
}
