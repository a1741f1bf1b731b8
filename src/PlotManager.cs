/*
 * Runs one scripted plot at a time and keeps a lookup of characters by avatar id. TriggerPlot
 * classifies the id by numeric range, creates a dialog, story or director plot, pauses the current
 * fight, initializes and starts the plot, tells the HUD, then ends any skill a character is
 * casting. Update passes through to the current plot. EndPlot asks that plot to end and closes the
 * dialog HUD, while OnEndPlot clears the plotting flag and broadcasts the ended id. All of this
 * state sits in a lazily created singleton.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class PlotManager
{
    #region 单例对象
    private static PlotManager _instance = null;
    
    /// <summary>
    /// 队列管理单例对象
    /// </summary>
    public static PlotManager Instance
    {
        get
        {
            // Created on first access, so no setup call is needed before Instance is used.
            if (_instance == null)
            {
                _instance = new PlotManager();
            }
            return _instance;
        }
    }
    #endregion


    private bool _isPlotting = false;
    private PlotBase _curPlot = null;
    public PlotType CurPlotType = PlotType.None;

    //存储角色的dictionary
    private Dictionary<int, List<CharacterBase>> avatarDic = new Dictionary<int, List<CharacterBase>>();

    public bool IsPlotting
    {
        get { return _isPlotting; }
    }

    public PlotBase CurPlot
    {
        get { return _curPlot; }
    }

    public void ClearAvatarDic()
    {
        avatarDic.Clear();
    }

    public void AddAvatar(CharacterBase avatar)
    {
        if (avatar == null)
        {
            return;
        }

        // Several avatars can share one id, so each id maps to a list, and adding the same object
        // twice stores it twice.
        if (!avatarDic.ContainsKey(avatar.AvatarID))
        {
            avatarDic.Add(avatar.AvatarID, new List<CharacterBase>());
        }
        avatarDic[avatar.AvatarID].Add(avatar);
    }

    public List<CharacterBase> FindAvatars(int avatarId)
    {
        List<CharacterBase> ret = null;
        // Returns null, not an empty list, when no avatar with that id has been added.
        avatarDic.TryGetValue(avatarId, out ret);
        return ret;
    }

    public void Update()
    {
        if (_curPlot != null)
        {
            _curPlot.Update();
        }
    }

    /// <summary>
    /// 触发剧情
    /// </summary>
    /// <param name="plotId"> 剧情ID，类型由 GetPlotType 判定 </param>
    public PlotBase TriggerPlot(int plotId, Callback endCallback = null, string param = "")
    {
        // When plots are skipped, this returns null without touching state, broadcasting or
        // calling endCallback.
        if (ConfigManager.Instance.JumpPlot)
        {
            return null;
        }

        if (plotId == 0)
        {
            return null;
        }
        // Set before the type is known; cleared in OnEndPlot, or below when no plot object is made.
        _isPlotting = true;
        PlotType plotType = GetPlotType(plotId);
        _curPlot = null;
        // Dialog plots pause with CharPause, while director and story plots use FightBtnPause.
        if (plotType == PlotType.PlotDialog)
        {
            _curPlot = new PlotDialog();

            if (FightManager.Instance.CurFightMode != null)
            {
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.CharPause, false);
            }

        }
        else if (plotType == PlotType.PlotDirector)
        {
            _curPlot = new PlotDirector();
            if (FightManager.Instance.CurFightMode != null)
            {

                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.FightBtnPause, false);
            }
        }
        else if (plotType == PlotType.PlotStory)
        {
            _curPlot = new PlotStory();
            if (FightManager.Instance.CurFightMode != null)
            {
                FightManager.Instance.CurFightMode.SetFightRunningType(FightRunningType.FightBtnPause, false);
            }
        }

        // For a video id (200000-299999) no branch builds an object, so the flag is reset here and
        // the HUD receives PlotType.None below.
        if (_curPlot != null)
        {
            _curPlot.Init(param);
            _curPlot.Trigger(plotId, endCallback);
        }
        else
        {
            _isPlotting = false;
        }

        if (_curPlot != null)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), _curPlot.PlotType);
        }
        else
        {
            Broadcast.BroadcastMsg.Instance.Broadcast<PlotType>(MSG_HUD.ON_TRIGGER_PLOT.ToString(), PlotType.None);
        }

        // 结束角色技能
        foreach (KeyValuePair<int, List<CharacterBase>> pair in CharacterManager.Instance.AllCharacters)
        {
            // This runs even when no plot object was made, so a skill still in progress is ended
            // with EndSkill(false) either way.
            foreach (CharacterBase item in pair.Value)
            {
                // 角色技能没有结束
                if (item.SkillCtrl.CurSkillData != null)
                {
                    item.SkillCtrl.EndSkill(false);
                }

            }
        }


        return _curPlot;
    }

    public void OnEndPlot(int plotId)
    {
        _isPlotting = false;

        // _curPlot is left in place, so CurPlot still returns the finished plot after this.
        PlotManager.Instance.CurPlotType = PlotType.None; ;

        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ON_END_PLOT.ToString(), plotId);
    }
    public void EndPlot()
    {
        if (_curPlot != null)
        {
            _curPlot.End();
        }
        // The dialog HUD is closed even when there is no current plot.
        HudManager.Instance.CloseHud(HudType.HudPlotDialog, true, null, false);
    }

    /// <summary>
    /// 10,000-99,999 类型:对话        
    /// 100,000-199,999 类型:STORY       
    /// 200,000-299,999  类型:视频                
    /// 300,000-399,999   类型:剧情导演     Director
    /// </summary>
    public PlotType GetPlotType(int plotId)
    {
        // For example, 150000 gives PlotStory, while 5000 or 400000 match no range and fall
        // through to PlotDialog.
        if (plotId >= 10000 && plotId <= 99999)
        {
            return PlotType.PlotDialog;
        }
        else if (plotId >= 100000 && plotId <= 199999)
        {
            return PlotType.PlotStory;
        }
        else if (plotId >= 200000 && plotId <= 299999)
        {
            return PlotType.PlotVideo;
        }
        else if (plotId >= 300000 && plotId <= 399999)
        {
            return PlotType.PlotDirector;
        }

        return PlotType.PlotDialog;
    }
}
