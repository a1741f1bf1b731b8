/*
 * Shows the in-game pause panel and handles its buttons: continue, restart, back to the level
 * scene, music and sound toggles, and a screen-filter toggle. Init plays a short pop-in scale
 * tween. Only when that tween completes does the panel pause the music, save the current time
 * scale and freeze time at zero. Invoke_Close reverses this by resuming music and restoring the
 * saved time scale. The restart and back handlers each check for a world-boss level in single-test
 * mode first, because such a level cannot be restarted and must upload its damage before leaving.
 */
using System;
using UnityEngine;
using DG.Tweening;
using PGDebug = PG.PGDebug;

/// <summary>
/// 游戏暂停界面
///  有两个大部分： 
///  1.继续游戏，退出游戏的事件处理
///  2.游戏设置，音乐，音效处理
/// 
/// </summary>
public class HudPause : HudBase
{
    /// <summary>
    /// 进入暂停前的时间压缩比，用于退出暂停时恢复
    /// </summary>
    float _timeScale;
    /// <summary>
    /// 音效控制按钮
    /// </summary>
    public Transform SoundCtrl;
    /// <summary>
    /// 音乐控制按钮
    /// </summary>
    public Transform MusicCtrl;
    /// <summary>
    /// 继续游戏事件处理Transform
    /// </summary>
    public Transform ContinueTrans;
    /// <summary>
    /// 退出游戏事件处理Transform
    /// </summary>
    public Transform ExitTrans;

    /// <summary>
    /// 测试界面显示：重新开始按钮
    /// </summary>
    public GameObject RestartBtnRoot;

    /// <summary>
    /// Shown or hidden by ConfigManager.ShowFpsFrame when the pop-in finishes.
    /// </summary>
    public GameObject TeXiao;

    /// <summary>
    /// 根GameObject，用于隐藏显示界面
    /// </summary>
    public Transform PanelRoot;
    /// <summary>
    /// Starts true, so the first Invoke_TeXiao call disables the camera pre-filters.
    /// </summary>
    private bool _texiaoOpen = true;

    public override void Init()
    {
        base.Init();

        // Starting from zero scale lets the tween below grow the panel to full size.
        PanelRoot.localScale = Vector3.zero;
        // Saved here as well as in the callback, so Invoke_Close still has a value to restore if
        // it runs before the tween completes.
        _timeScale = Time.timeScale;
        // Takes 0.2 seconds with an overshooting ease. Time is frozen only in OnComplete, so the
        // tween itself runs while the time scale is still non-zero.
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            //暂停的时候暂停音乐播放
            AudioManager.Instance.PauseMusic(true);
            // Re-read right before freezing time, so the restored value is the scale in effect at
            // the moment of pausing.
            _timeScale = Time.timeScale;
            Time.timeScale = 0;

            CallJavaManager.Instance.ShowBaiduPause();

            // 设置按钮状态
            SoundCtrl.SetChildActive(GameStaticData.Instance.soundVolume > 0.5f ? "ON" : "OFF");
            MusicCtrl.SetChildActive(GameStaticData.Instance.musicVolume > 0.5f ? "ON" : "OFF");

            TeXiao.SetActive(ConfigManager.Instance.ShowFpsFrame);
        });

    }

    /// <summary>
    ///  设置界面数据
    /// </summary>
    /// <param name="hasRestart">是否有重新开始游戏按钮</param>
    public void SetData(bool hasRestart = true)
    {
        // When there is a restart button, only its activation is ensured. Otherwise the two
        // remaining buttons move to fixed positions, about 154 units apart on the same row, to
        // fill the gap.
        if (hasRestart)
        {
            if (!RestartBtnRoot.activeSelf)
                RestartBtnRoot.SetActive(true);    
        }
        else
        {
            ContinueTrans.localPosition =new Vector3(-67.3f, -85, 0);
            ExitTrans.localPosition = new Vector3(87f, -85f, 0);
            RestartBtnRoot.SetActive(false);
        }
    }

    /// <summary>
    /// 重新开始按钮单击事件的处理
    /// </summary>
    public void OnAgainClick()
    {
        // A world-boss level in single-test mode shows a tip and returns, without reloading
        // anything.
        if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
        {
            var fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
            if (fightModeSingleTest != null && fightModeSingleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
            {
                HudTips.Instance.PlayTip("此关卡不可重新开始");
                return;
            }
        }

        GameRunningData.Instance.InitSceneLateGC = false;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        // Reloads the test scene for the configured test character.
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true, ConfigManager.Instance.TestCharacterId);
    }

    /// <summary>
    /// 继续按钮单击事件的处理
    /// </summary>
    /// 
    public override void Invoke_Close()
    {
        //退出暂停的时候恢复音乐播放
        AudioManager.Instance.PauseMusic(false);
        // A pop-in tween still running is killed, so its callback cannot zero the time scale after closing.
        PanelRoot.DOKill();
        // Restores the scale saved in Init, not a fixed 1, so any slow or fast motion in effect
        // before pausing comes back.
        Time.timeScale = _timeScale;

        base.Invoke_Close();

        CallJavaManager.Instance.hidePauseAD();
    }

    /// <summary>
    /// 返回按钮单击事件的处理
    /// </summary>
    public void OnBackClick()
    {
        if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.SingleTest)
        {
            var fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;
            if (fightModeSingleTest != null && fightModeSingleTest.LevelManager.LevelData.LevelSystemType == LevelSystemType.WorldBoss)
            {
                var req = new ReqWorldBossUpLoadPlayerDamage();
                req.m_BossId = Singleton<ProxyWorldBoss>.Instance.WorldBossActivity.m_BossId;
                // The recorded damage is sent as a 64-bit integer together with the active boss
                // id.
                req.m_PlayerDamage = Convert.ToInt64(fightModeSingleTest.RecordDamageValue);
                req.HttpRequest();
            }
        }

        // Test data is cleared before the level scene is requested. Resources are unloaded after
        // the load call is issued.
        GameRunningData.Instance.TestClear(true);
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(
            //返回到部落场景
            SceneName.Level, false, true, ConfigManager.Instance.TestCharacterId);
        GameRunningData.Instance.TestUnloadResources();
    }

    #region 【音乐】

    /// <summary>
    /// Musics the on click.
    /// </summary>
    public void OnMusicClick()
    {
        // Switches between full volume and mute using the same 0.5 threshold as Init. For example,
        // 0.7 mutes to 0, and 0.3 goes to 1.
        if (GameStaticData.Instance.musicVolume > 0.5f)
        {
            AudioManager.Instance.UpdateMusicVolume(0);


            MusicCtrl.SetChildActive("OFF");
        }
        else
        {
            AudioManager.Instance.UpdateMusicVolume(1f);

            MusicCtrl.SetChildActive("ON");
        }

        // Music is paused again after the volume change, which keeps it silent while the panel
        // stays open.
        AudioManager.Instance.PauseMusic(true);
    }

    /// <summary>
    /// Sounds the on click.
    /// </summary>
    public void OnSoundClick()
    {
        // Same toggle as OnMusicClick, applied to sound effects, with no music pause afterwards.
        if (GameStaticData.Instance.soundVolume > 0.5f)
        {
            AudioManager.Instance.UpdateSoundVolum(0);

            SoundCtrl.SetChildActive("OFF");
        }
        else
        {
            AudioManager.Instance.UpdateSoundVolum(1f);

            SoundCtrl.SetChildActive("ON");
        }
    }
    #endregion


    public void Invoke_TeXiao()
    {
        _texiaoOpen = !_texiaoOpen;

        CameraManager.Instance.PreFilters.enabled = _texiaoOpen;
    }
}
