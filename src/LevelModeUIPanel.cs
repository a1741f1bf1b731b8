/*
 * Base panel for a level mode. It counts down the level's time limit each frame while the fight
 * runs, and HudSingle calls Init with itself and may forward wave events to it.
 */
using UnityEngine;


public class LevelModeUIPanel : MonoBehaviour {
    public UILabel m_TitleLb;
    public UILabel LimitTimeLbl;
    protected HudSingle _manager = null;
    public LevelModeType LevelModeType;
    public bool MoreJingQue;
    private int cachedCountDown = 0;

    public virtual void Init(HudSingle manager) {
        _manager = manager;
    }

    public virtual void Update() {
        if (_manager.LevelMode.Manager.FightMode != null && _manager.LevelMode.Manager.FightMode.FightRunningType == FightRunningType.Running) {
            float timeLeft = 0;
            timeLeft = _manager.FightModeSingle.LevelManager.LevelData.LimitTime - _manager.LevelMode.Timing; //限制时长不再写在levelmode表里.
            if (timeLeft < 0) {
                timeLeft = 0;
            }

            // The label changes only when the whole seconds change. For example, a limit of 60
            // with timing 12.4 gives 47.6, shown as 47.
            if (cachedCountDown != (int)timeLeft)
            {
                cachedCountDown = (int)timeLeft;
                LimitTimeLbl.text = cachedCountDown.ToString();
            }
        }
    }

    public virtual void OnLevelWaveTrigger(int index) {
    }
}
