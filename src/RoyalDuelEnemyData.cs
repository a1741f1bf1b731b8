/*
 * Holds an enemy's character Id, HP, ZDL and level for a royal duel.
 */
using UnityEngine;

public class RoyalDuelEnemyData
{
    public int m_CharacterID;
    public int CurHP { get;  set; }
    /// <summary>
    /// The rounded z component, for example 99.6 gives 100.
    /// </summary>
    public int MaxHP { get { return Mathf.RoundToInt(m_Measurements.z); } }
    public int m_RecZDL;

    public Vector3 m_Measurements;
    public int LevelID;
}
