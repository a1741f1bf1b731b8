using System.Collections.Generic;
using UnityEngine;

public class SceneManager
{
    /// <summary>
    /// Current movable area; it starts as Common.DefaultMoveRange, adjusted by the active fight
    /// mode when one exists.
    /// </summary>
    public Rect MoveRange;
    /// <summary>
    /// Keeps its default value until SetMoveRange runs with a fight mode present and setConfigRange
    /// true.
    /// </summary>
    Rect m_ConfigMoveRange;
    public Rect ConfigMoveRange
    {
        get
        {
            return m_ConfigMoveRange;
        }
        private set
        {
            m_ConfigMoveRange = value;
        }
    }
    static SceneManager _instance;
    public SceneManager()
    {
        MoveRange = Common.DefaultMoveRange;
        if (FightManager.Instance.CurFightMode != null)
        {
            MoveRange = FightManager.Instance.CurFightMode.GetReallyMoveRange(MoveRange);
        }
    }
    /// <summary>
    /// Built on first access, so FightManager.Instance must be usable by then.
    /// </summary>
    public static SceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Each vector holds (min, max): rangeXVec (-5, 5) gives xMin -5 and xMax 5.
    /// </summary>
    public void SetMoveRange(Vector2 rangeXVec, Vector2 rangeYVec, bool setConfigRange = true)
    {
        MoveRange.xMin = rangeXVec.x;
        MoveRange.xMax = rangeXVec.y;
        MoveRange.yMin = rangeYVec.x;
        MoveRange.yMax = rangeYVec.y;
        // With no fight mode, the raw range is kept, and the config range, camera and characters
        // are left untouched.
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }
        MoveRange = FightManager.Instance.CurFightMode.GetReallyMoveRange(MoveRange);
        if (setConfigRange)
        {
            ConfigMoveRange = MoveRange;
        }
        // The camera gets the raw X range, not the range adjusted by the fight mode.
        CameraManager.Instance.SetRangeX(rangeXVec);
        // Every character in every group is given the adjusted range.
        foreach (KeyValuePair<int, List<CharacterBase>> kv in CharacterManager.Instance.AllCharacters)
        {
            foreach (CharacterBase character in kv.Value)
            {
                character.MoveCtrl.SetNextRange(MoveRange, false);
            }
        }
    }

    /// <summary>
    /// The active scene and scene loading, as the engine's SceneManager gives them.
    /// </summary>
    public static UnityEngine.SceneManagement.Scene GetActiveScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
    }

    /// <summary>
    /// Loads by name through the engine, and the returned operation can be polled for progress.
    /// </summary>
    public static AsyncOperation LoadSceneAsync(string sceneName)
    {
        return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
    }
}
