/*
 * Default per-style hooks that a level mode calls: the ready-over reaction, rewarding and
 * reporting a level pass, damage adjustment, starting health, spawn positions and the camera
 * feature. Init must run first, because the hooks reach the level manager through the stored mode.
 * Subclasses override single hooks, and the base versions do nothing, pass values through, or
 * apply plain defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LevelStyleBase
{
    protected LevelModeBase _levelMode;

    public LevelStyleBase()
    {
    }

    public virtual void Init(LevelModeBase levelMode)
    {
        _levelMode = levelMode;
    }

    public virtual void OnLevelReadyOver()
    {
    }

    /// <summary>
    /// Builds the reward list and stores it on ProxyUser. It then sends the pass request with that
    /// list turned into a dictionary, and fires the completion event only on a first pass.
    /// </summary>
    public virtual void OnPassLevelPlotCallback(int levelId, bool firstPassLevel, List<LevelStarConditionType> passLevelStarTypes, Dictionary<int, int> dropItems, Callback callback)
    {
        List<LevelRewardItemData> levelPassRewardItems = null;
        // Drop items are added to the reward only when the manager has a fight mode. Otherwise
        // null is passed.
        if (_levelMode.Manager.FightMode != null)
        {
            levelPassRewardItems = Common.GetLevelPassReward(levelId, firstPassLevel, false, dropItems);
        }
        else
        {
            levelPassRewardItems = Common.GetLevelPassReward(levelId, firstPassLevel, false, null);
        }
        ProxyUser.Instance.LevelRewardItemDatas = levelPassRewardItems;
        ReqPassLevel(levelId, passLevelStarTypes, Common.LevelRewardItemDatasToDict(levelPassRewardItems), callback);

        if(firstPassLevel)
        {
            _LevelCompleteEvent(levelId, _levelMode.Manager.LevelData.LevelSystemType.ToString());
        }
    }

    protected virtual void ReqPassLevel(int levelId, List<LevelStarConditionType> conditions, Dictionary<int, int> rewardRewards, Callback callback, int count = 1, int costGold = 0, bool isMopping = false, bool isCaveRushLevelPass = false)
    {
        ProxyUser.Instance.ReqPassLevel(levelId, conditions, rewardRewards, callback, 1, 0, false, false);
    }

    //伤害修正
    public virtual int DmgModify(CharacterBase atkChar, CharacterBase dmgChar, int dmgValue)
    {
        return dmgValue;  
    }

    public virtual void SetCurHealth(CharacterBase character)
    {
        character.CharacterUnit.CurHealth = character.CharacterUnit.MaxHealth;
    }

    public virtual Vector3 GetInitPos(CharacterType charType)
    {
        if(charType == CharacterType.Role)
        {
            return new Vector3(-0.5f, -0.5f, 0);
        }

        // Non-role characters spawn at x 0.5 with a random y from -1 to 0.5, since the float
        // Random.Range includes both ends.
        return new Vector3(0.5f, Random.Range(-1f, 0.5f), 0);
    }

    public virtual void TriggerCameraFeature(DG.Tweening.TweenCallback enterCallBack = null, DG.Tweening.TweenCallback waitingEndCallBack = null, DG.Tweening.TweenCallback endCallBack = null)
    {
        CameraManager.Instance.TriggerCameraFeature(true, 2f, 0.3f, 0.3f, 0.3f, null, waitingEndCallBack, endCallBack);
    }

    protected virtual void _LevelCompleteEvent(int levelID, string levelSystemType)
    {
    }

    /// <summary>
    /// For SevenDayCele this starts the event only when the system has just unlocked and the
    /// highest adventure level equals its unlock level. Other system types do nothing.
    /// </summary>
    protected void _LevelFirstPassAction(SystemType systemType)
    {
        var systemData = DataManager.GetSystemData(systemType);

        switch(systemType)
        {
            case SystemType.SevenDayCele://七天乐
                {
                    if(systemData != null && systemData.JustUnlock && ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, true) == systemData.UnlockLevel)
                    {
                        Singleton<ProxySevenDay>.Instance.StartSevenDayCele();
                    }
                }
                break;
        }
    }
}
