/*
 * A rank reply holding the player's own rank and the entries of the rank list.
 */
using System.Collections.Generic;

public class RecRoyalDuelRank : RecWebBase
{
    public int myrank;
    public List<RoyalDuelRankInfo> ranklist;

}
