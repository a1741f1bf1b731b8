/*
 * Skill data page that forwards drawing to the DataGUI base.
 */
using UnityEngine;

public class SkillDataGUI : DataGUI {

	public override void OnGUI(SkillData skillData, CharacterBase character)
    {
        base.OnGUI(skillData, character);
    }
}
