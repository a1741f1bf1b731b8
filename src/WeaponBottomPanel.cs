/*
 * Shows three total bonus values, each prefixed with "+", and plays a set of Animation effects.
 * Init hides every effect so that PlayImprovementFx can activate and replay them.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponBottomPanel : MonoBehaviour
{
    public UILabel TotalAddAttack;
    public UILabel TotalAddDefence;
    public UILabel TotalAddHealth;
    public int ZDL;
    public Vector3 TotalEquipsValue;

    private EquipItem[] _equipItems;

    public List<Animation> Fxs;

    public void Init(HudWeaponForg manager)
    {
        
        foreach (Animation anim in Fxs)
        {
            anim.gameObject.SetActive(false);
        }
    }

    public void UpdateUI(string attack,string defanse,string health)
    {
        // For example, attack "120" is shown as "+120".
        TotalAddAttack.text = "+" + attack;
        TotalAddDefence.text = "+" + defanse;
        TotalAddHealth.text = "+" + health;
    }

    public void PlayImprovementFx()
    {
        foreach (Animation anim in Fxs)
        {
            anim.gameObject.SetActive(true);
            anim.Play();
        }
    }
}
