/*
 * Shows the total attack, defence and health bonus from all placed soul stones, and plays the
 * improvement effects on request. Init sets the manager and fills the labels at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class XiangQianBottomPanel : MonoBehaviour
{
    public UILabel AddAttack;
    public UILabel AddDefence;
    public UILabel AddHealth;
    public List<Animation> Fxs;
    private HudXiangQian _manager;

    public void Init(HudXiangQian manager)
    {
        _manager = manager;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // The vector packs attack in x, defence in y and health in z. Each is cut to int before
        // formatting.
        Vector3 usedHunShiValue = ProxyUser.Instance.CalculateUsedHunShisValue();
        AddAttack.text = "+" + Common.GetEasyNumStr((int)usedHunShiValue.x);
        AddDefence.text = "+" + Common.GetEasyNumStr((int)usedHunShiValue.y);
        AddHealth.text = "+" + Common.GetEasyNumStr((int)usedHunShiValue.z);
    }

    public void PlayImprovementFx()
    {
        foreach (Animation fx in Fxs)
        {
            // Activation comes before Play, so an effect that starts hidden can still play.
            fx.gameObject.SetActive(true);
            fx.Play();
        }
    }
}
