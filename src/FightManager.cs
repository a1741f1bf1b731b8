/*
 * Keeps one lazily created shared manager that holds the current fight mode, builds and
 * initializes it through the factory, and forwards polling to it.
 */
using UnityEngine;

public class FightManager
{
  private static FightManager _instance;
  private FightModeBase _curFightMode;

  public static FightManager Instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = new FightManager();
      }
      return _instance;
    }
  }

  public FightModeBase CurFightMode
  {
    get
    {
      return _curFightMode;
    }
    set
    {
      _curFightMode = value;
    }
  }

  // 创建战斗
  public void CreateFightMode(FightModeType fightModeType)
  {
    _curFightMode = FightModeFactory.CreateFightMode(fightModeType);
    // Init runs right after creation, before any Update reaches the new mode.
    _curFightMode.Init();
  }

  // 轮询
  public void Update()
  {
    // Polling does nothing until a mode exists.
    if (_curFightMode != null)
    {
      _curFightMode.Update();
    }
  }

}
