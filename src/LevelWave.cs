/*
 * The constructor turns a ';'-separated id string into spawners, and ChangeState then drives the
 * wave through its states; setting the current state again does nothing, so each state's action
 * runs once per change. Ready initialises the spawners again and hands off to LevelModeBase
 * through WaveAppearPlotEndCallback, InProgress switches the spawners on so that OnUpdate ticks
 * them, and Over ends them. Spawners report through OnLevelCharSpawn, and CheckWaveOver tells
 * whether the wave-controlled ones are done.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡的一波：这一波的刷怪点和它的状态（准备 → 进行中 → 结束）；地图与移动范围由 LevelModeBase 按波次下标管理。
/// 准备时播出场剧情，剧情结束后刷怪点开始工作；结束时收起刷怪点和空气墙，
/// 怪被清完（不是走过场门）且不是最后一波时播放波次结束剧情并进入下一波。
/// </summary>
public class LevelWave
{
    private LevelModeBase _levelMode;
    private LevelManager _manager;
    private int _waveIndex;
    private List<LevelCharSpawner> _charSpawnerLst = new List<LevelCharSpawner>();
    private LevelWaveStateType _state = LevelWaveStateType.None;
    /// <summary>
    /// Records that this wave raised the air wall, so the same wave lowers it and raises it at most
    /// once before Over.
    /// </summary>
    private bool _airWallShown;

    // 波次是否由过场门结束（由 LevelModeBase.ChangeWave 在结束前设置）
    public bool WaveOverBySceneDoor;

    public int WaveIndex
    {
        get { return _waveIndex; }
    }

    public List<LevelCharSpawner> CharSpawnerLst
    {
        get { return _charSpawnerLst; }
    }

    /// <param name="spawnerIds">这一波的刷怪点 Id，以 ';' 分隔</param>
    public LevelWave(LevelModeBase levelMode, LevelManager manager, int waveIndex, string spawnerIds, int mapId, Vector2 moveRange)
    {
        _levelMode = levelMode;
        _manager = manager;
        _waveIndex = waveIndex;
        // A null parse leaves the wave with no spawners, and zero ids are skipped, so "3;0;5"
        // gives two spawners.
        int[] ids = Util.GetIntArrayFromString(spawnerIds, ';');
        if (ids == null)
        {
            return;
        }
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] == 0)
            {
                continue;
            }
            LevelCharSpawner spawner = new LevelCharSpawner();
            spawner.Init(levelMode, ids[i], this);
            _charSpawnerLst.Add(spawner);
        }
    }

    public void ChangeState(LevelWaveStateType state)
    {
        if (_state == state)
        {
            return;
        }
        _state = state;
        switch (state)
        {
            case LevelWaveStateType.Ready:
                OnReady();
                break;
            case LevelWaveStateType.InProgress:
                for (int i = 0; i < _charSpawnerLst.Count; i++)
                {
                    _charSpawnerLst[i].Using = true;
                }
                break;
            case LevelWaveStateType.Over:
                OnOver();
                break;
        }
    }

    private void OnReady()
    {
        WaveOverBySceneDoor = false;
        for (int i = 0; i < _charSpawnerLst.Count; i++)
        {
            LevelCharSpawner spawner = _charSpawnerLst[i];
            if (spawner.Data != null)
            {
                // Each spawner is initialised again from its own data id, so a wave that is
                // entered again sets its spawners up once more.
                spawner.Init(_levelMode, spawner.Data.Id, this);
            }
        }
        // 本波出场剧情，没有剧情直接开始
        int plotId = 0;
        int[] roundPlots = _manager.LevelData.RoundPlotArr;
        if (roundPlots != null && _waveIndex < roundPlots.Length)
        {
            plotId = roundPlots[_waveIndex];
        }
        // When TriggerPlot returns null it is treated as if there were no plot, so the wave starts
        // through the same callback in both cases.
        if (plotId == 0 || PlotManager.Instance.TriggerPlot(plotId, _levelMode.WaveAppearPlotEndCallback) == null)
        {
            _levelMode.WaveAppearPlotEndCallback();
        }
    }

    private void OnOver()
    {
        for (int i = 0; i < _charSpawnerLst.Count; i++)
        {
            _charSpawnerLst[i].End(true);
        }
        if (_airWallShown)
        {
            _airWallShown = false;
            // The wall is hidden only when both wall characters still exist, but the flag is
            // cleared either way.
            if (Singleton<AirWallController>.Instance.LhsWallChar != null && Singleton<AirWallController>.Instance.RhsWallChar != null)
            {
                Singleton<AirWallController>.Instance.HideAirWall();
            }
        }
        // OnReady resets WaveOverBySceneDoor, so only a door exit during this wave skips the end
        // plot.
        if (!WaveOverBySceneDoor && !_levelMode.IsLastWave())
        {
            _levelMode.TriggerPlotDialoge();
        }
    }

    /// <summary>
    /// 受波次控制的刷怪点是否都已清完。
    /// </summary>
    public bool CheckWaveOver()
    {
        for (int i = 0; i < _charSpawnerLst.Count; i++)
        {
            LevelCharSpawner spawner = _charSpawnerLst[i];
            // Spawners without data or outside wave control never hold the wave open, so a wave
            // with no such spawners counts as over at once.
            if (spawner.Data != null && spawner.Data.JoinWaveControl && !spawner.IsAllOver())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 某个刷怪点开始刷怪：需要时竖起空气墙，把角色限制在当前范围内。
    /// </summary>
    public void OnLevelCharSpawn(LevelCharSpawner spawner)
    {
        // Only spawners whose data asks for a wall raise it, and only once; if either wall
        // character is missing the flag stays false and a later spawn tries again.
        if (spawner == null || spawner.Data == null || !spawner.Data.NeedShowAirWall || _airWallShown)
        {
            return;
        }
        AirWallController airWall = Singleton<AirWallController>.Instance;
        if (airWall.LhsWallChar != null && airWall.RhsWallChar != null)
        {
            airWall.ShowAirWall(SceneManager.Instance.MoveRange);
            _airWallShown = true;
        }
    }

    public void OnUpdate(float deltaTime)
    {
        if (_state != LevelWaveStateType.InProgress)
        {
            return;
        }
        for (int i = 0; i < _charSpawnerLst.Count; i++)
        {
            _charSpawnerLst[i].Update();
        }
    }
}
