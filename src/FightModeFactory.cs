/*
 * Builds the fight mode object for a requested mode type; an unknown type logs an error and falls
 * back to the duel mode, and the returned object's type field is always set to the requested
 * value.
 */
using PG;
using UnityEngine;

/// <summary>
/// 工厂类
/// </summary>
public class FightModeFactory
{
    public static FightModeBase CreateFightMode(FightModeType fightModeType)
    {
        FightModeBase fightMode = null;
        switch (fightModeType)
        {
            case FightModeType.SingleTest: fightMode = new FightModeSingleTest(); break;
            case FightModeType.KOF: fightMode = new FightModeKOF(); break;
            case FightModeType.ThreeVSThree: fightMode = new FightMode3vs3(); break;
            default:
                PGDebug.LogError("没有找到对应的战斗模式");
                fightMode = new FightModeKOF();
                break;
        }
        fightMode.FightModeType = fightModeType;
        return fightMode;
    }
}
