/*
 * Shows one fighter's name and health in battle. AddCharacter binds a character and fills the
 * name, UpdateHealthUI redraws the bar and the current/max text from that character's unit, and
 * OnCharacterLose empties the bar and shows the defeat marker. Partner heads follow the partner
 * slots by index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗中一个角色的血条面板（敌人、Boss、或自己），附带同伴头像
/// </summary>
public class FightCharacterPanel : MonoBehaviour
{
    public UILabel NameLbl;
    public UILabel HealthLbl;
    public UISlider HealthSlider;

    /// <summary>
    /// 角色阵亡时显示
    /// </summary>
    public GameObject LoseObj;

    /// <summary>
    /// 同伴头像，第i个对应第i个同伴
    /// </summary>
    public List<GameObject> PartnerHeads = new List<GameObject>();

    public CharacterBase Character;

    public void Init()
    {
        // Clearing the character turns UpdateHealthUI into a no-op until AddCharacter binds
        // another one.
        Character = null;
        LoseObj.SetActive(false);
    }

    public void AddCharacter(CharacterBase character)
    {
        Character = character;
        NameLbl.text = character.CharacterData.Name;
        LoseObj.SetActive(false);
        UpdateHealthUI();
    }

    public void UpdateHealthUI()
    {
        if (Character == null)
        {
            return;
        }
        long curHealth = Character.CharacterUnit.CurHealth;
        long maxHealth = Character.CharacterUnit.MaxHealth;
        // Negative health is shown as 0, so -30 of 500 draws 0/500 and an empty bar.
        if (curHealth < 0)
        {
            curHealth = 0;
        }
        // A max of 0 gives an empty bar instead of a division by zero, and Clamp01 keeps
        // overhealed units such as 600/500 at a full bar.
        HealthSlider.value = maxHealth > 0 ? Mathf.Clamp01((float)curHealth / maxHealth) : 0f;
        HealthLbl.text = string.Format("{0}/{1}", curHealth, maxHealth);
    }

    public void OnCharacterLose()
    {
        HealthSlider.value = 0f;
        LoseObj.SetActive(true);
    }

    /// <summary>
    /// 刷新同伴头像：没有或阵亡的同伴隐藏
    /// </summary>
    public void UpdateSinglePartnerHeadsPanel()
    {
        for (int i = 0; i < PartnerHeads.Count; i++)
        {
            CharacterBase partner = CharacterManager.Instance.GetPartnerCharacter(i);
            PartnerHeads[i].SetActive(partner != null && partner.OneCharacterData.CharacterState != CharacterState.Dying);
        }
    }
}
