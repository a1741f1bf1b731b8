/*
 * Web reply holding the combat-power rank list and the player's own rank, on top of the base
 * result fields.
 */
using System.Collections.Generic;

public class RecCombatPowerRankList : RecWebBase
{
    public List<CombatPowerRankInfo> ranklist = new List<CombatPowerRankInfo>();

    /// <summary>
    ///     自己的排名
    /// </summary>
    public int urank;
}
