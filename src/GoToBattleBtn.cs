/*
 * Toggles whether one character is sent to battle: SetData stores the state and shows the matching
 * flag. A click broadcasts REQ_CHARACTER_CHANGE_GO_TO_BATTLE with the opposite state and the
 * character id.
 */
using UnityEngine;

public class GoToBattleBtn : MonoBehaviour
{
    bool _goToBattle;
    int _characterId;
    public UI2DSprite Bac;
    public UI2DSprite GoFlag;
    public UI2DSprite NoFlag;

    public void SetData(bool goToBattle, int characterId)
    {
        _goToBattle = goToBattle;
        _characterId = characterId;

        UpdateUI();
    }

    public void UpdateUI()
    {
        // The flags are inverted: GoFlag shows while _goToBattle is false, and NoFlag shows while
        // it is true.
        if (_goToBattle)
        {
            GoFlag.gameObject.SetActive(false);
            NoFlag.gameObject.SetActive(true);
        }
        else
        {
            GoFlag.gameObject.SetActive(true);
            NoFlag.gameObject.SetActive(false);
        }
    }

    public void Invoke_GoToBattle()
    {
        // Clicks are ignored while this button object is inactive.
        if (!gameObject.activeSelf) { return; }

        Broadcast.BroadcastMsg.Instance.
            Broadcast(MSG_HUD.REQ_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), !_goToBattle, _characterId);
    }
}
