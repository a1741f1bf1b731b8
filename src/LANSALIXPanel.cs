/*
 * Writes attack, defence and health bonuses into three labels with a leading plus sign, so attack
 * 25 shows as "+25".
 */
using UnityEngine;

public class LANSALIXPanel : MonoBehaviour
{
    public UILabel AddAttackLbl;
    public UILabel AddDefenceLbl;
    public UILabel AddHealthLbl;

    public void UpdateUI(int attack, int defence, int health)
    {
        AddAttackLbl.text = "+" + attack.ToString();
        AddDefenceLbl.text = "+" + defence.ToString();
        AddHealthLbl.text = "+" + health.ToString();
    }
}
