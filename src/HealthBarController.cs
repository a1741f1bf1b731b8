/*
 * Draws a segmented health bar. Init derives the segment size from max health, places the segment
 * markers and colours the bar by character type. UpdateUI tweens the bar's width to the current
 * health fraction.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class HealthBarController : MonoBehaviour
{
    private CharacterUIController _manager;

    public List<GameObject> HealthDuans;
    public int HealthPerDuan;
    public SpriteRenderer CurHealthBar;
    public GameObject WhiteHealthBar;
    float valuee;
    public HealthBarController()
    {
    }
    public void Init(CharacterUIController manager)
    {
        _manager = manager;
        // A fifth of max health, truncated: 1000 gives 200.
        HealthPerDuan = (int)(_manager.Character.CharacterUnit.MaxHealth / 5f);
        UpdateUI();
        UpdateHealthDuanDisplay();
        if (_manager.Character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
        {
            CurHealthBar.color = new Color(174f / 255f, 51f / 255f, 8f / 255f);
        }
        else {
            CurHealthBar.color = new Color(59f / 255f, 117f / 255f, 212f / 255f);
        }
    }

    public void UpdateUI()
    {
        // 250 of 1000 gives 0.25; at zero or below the bar hides.
        valuee = (float)_manager.Character.CharacterUnit.CurHealth / _manager.Character.CharacterUnit.MaxHealth;
        if (valuee <= 0)
        {
            gameObject.SetActive(false);
        }
        else {
            gameObject.SetActive(true);
        }
        // The coloured bar reaches the new fraction in 0.1s, and the white bar follows after a
        // 0.1s delay over 1s, so a recent loss stays visible briefly.
        CurHealthBar.transform.DOScaleX(valuee, 0.1f).SetEase(Ease.InOutBounce);
        WhiteHealthBar.transform.DOScaleX(valuee, 1f).SetDelay(0.1f).SetEase(Ease.InOutCirc);
    }

    public void UpdateHealthDuanDisplay()
    {

        // Max health 1000 gives 5 markers at 0.2, 0.4 ... 1.0; truncation can give more, as max 12
        // gives a segment size of 2 and 6 markers.
        long curDua = _manager.Character.CharacterUnit.MaxHealth / HealthPerDuan;
        for (int i = 0; i < HealthDuans.Count; i++)
        {
            if (i < curDua)
            {
                HealthDuans[i].gameObject.SetActive(true);

                HealthDuans[i].transform.localPosition = new Vector3((float)(i + 1) / curDua, 0f, 0f);
            }
            else
            {
                HealthDuans[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetHealthColor(Color color)
    {
        CurHealthBar.color = color;
    }


}
