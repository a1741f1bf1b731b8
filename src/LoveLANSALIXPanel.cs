/*
 * Shows the combined attack, defence and health bonus from all lovers as whole numbers. It plays
 * its effect animations whenever the totals differ from the last recorded value.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class LoveLANSALIXPanel : MonoBehaviour
{
    public UILabel AttackLbl;
    public UILabel DefenceLbl;
    public UILabel HealthLbl;

    public List<Animation> Fxs;
    //记录上次数值.
    Vector3 _oldLANSALIX = new Vector3(0, 0, 0);
    public void Init(HudLove manager)
    {
        foreach (Animation item in Fxs)
        {
            item.gameObject.SetActive(false);
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        Vector3 newLANSALIX = ProxyUser.Instance.CalculateAllLoverValue();
        if (_oldLANSALIX == Vector3.zero)
        {
            _oldLANSALIX = newLANSALIX;
        }
        else if (_oldLANSALIX != newLANSALIX)
        {
            PlayImprovementFx();
            _oldLANSALIX = newLANSALIX;
        }
        // Each component is cast to int, which truncates the fraction, so 12.9 shows as "+12".
        AttackLbl.text = "+" + ((int)newLANSALIX.x).ToString();
        DefenceLbl.text = "+" + ((int)newLANSALIX.y).ToString();
        HealthLbl.text = "+" + ((int)newLANSALIX.z).ToString();
    }

    public void PlayImprovementFx()
    { 
        foreach (Animation a in Fxs)
        {
            a.gameObject.SetActive(true);
            a.Play();
        }
    }
}
