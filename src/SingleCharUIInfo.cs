/*
 * Shows the player's own character in a single fight: health goes through FightCharacterPanel, and
 * the energy label is read from the character's statistics once AddCharacter has set it.
 */
using UnityEngine;

/// <summary>
/// 单人战斗中自己角色的信息：血条（FightCharacterPanel）与怒气
/// </summary>
public class SingleCharUIInfo : MonoBehaviour
{
    public FightCharacterPanel FightCharacterPanel;
    public UILabel EnergyPointLbl;

    public CharacterBase Character;

    public void Init(HudSingle manager)
    {
        Character = null;
        FightCharacterPanel.Init();
    }

    public void AddCharacter(CharacterBase character)
    {
        Character = character;
        FightCharacterPanel.AddCharacter(character);
        UpdateEnergyPointUI();
    }

    public void UpdateHealthUI()
    {
        FightCharacterPanel.UpdateHealthUI();
    }

    public void OnCharacterLose()
    {
        FightCharacterPanel.OnCharacterLose();
    }

    public void UpdateEnergyPointUI()
    {
        // Before AddCharacter, or after Init clears the character, the label keeps whatever text
        // it had.
        if (Character == null)
        {
            return;
        }
        EnergyPointLbl.text = Character.StatisticsCtrl.CurEnerge.ToString();
    }
}
