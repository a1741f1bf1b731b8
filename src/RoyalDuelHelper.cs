/*
 * Field holders for royal duel fights: star conditions and remaining blood percent, one enemy's
 * spawn, HP percent and wave, and a hero Id with its ZDL.
 */
using System.Collections.Generic;

public class RoyalDuelFightParam
{
    public List<LevelStarConditionType> Conditions;
    public int BloodRemianPct;
    public List<int> DieXieKes;
}

public class RoyalDuelEnemyInfo
{
    public int CharacterSpawnerID;
    public int SceneCharacterDataID;
    public int CurHPPct;
    public int Wave;
    public bool IsBoss;
}

public class RoyalDuelXiaKeData
{
    public int Id;
    public int ZDL;

    public RoyalDuelXiaKeData(int id, int zdl)
    {
        Id = id;
        ZDL = zdl;
    }
}
