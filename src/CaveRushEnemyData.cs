/*
 * Holds one cave-rush enemy's stats, deriving maximum HP from a measurements vector and
 * fake-player status from an optional reference.
 */
using UnityEngine;

public class CaveRushEnemyData
{
    public int m_CharacterID = 0;
    [System.Obsolete("请使用m_RecZDL进行替代")]
    public int m_ZDL;
    public int m_RecZDL;
    public Vector3 m_Measurements;
    public int LevelID;
    public CaveRushFakePlayer m_FakePlayer = null;
    public bool IsFakePlayer
    {
        get
        {
            return m_FakePlayer != null;
        }
    }

    public long CurHP
    {
        get;
        set;
    }

    public int MaxHP
    {
        get
        {
            // Maximum HP is the z component rounded to the nearest int, so z = 99.6 gives 100.
            return Mathf.RoundToInt(m_Measurements.z);
        }
    }
}
