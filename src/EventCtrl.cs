/*
 * Plays a named sound from the Sounds folder at volume ratio 1. It stays silent in the Level scene
 * and once the current fight has reached its Over state.
 */
using UnityEngine;
using PG;

public class EventCtrl : MonoBehaviour {
    private float _tempValue = 1;

	/// <summary>
	/// 播放音效
	/// </summary>
	public void PlaySoundByName(string name) {
        if (Application.loadedLevelName == SceneName.Level.ToString()) {
            return;
        }
        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.Over) {
            return;
        }

        AudioManager.PlaySound("Sounds/" + name, 0f, _tempValue);
    }


}
