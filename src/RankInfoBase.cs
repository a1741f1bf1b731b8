/*
 * A rank entry holding a position, a name and a team of skin and star-level pairs; TeamInfoBase
 * has no parameterless constructor.
 */
using System.Collections.Generic;

public class RankInfoBase
{
    public int Rank;
    public string Name;
    public List<TeamInfoBase> TeamLst;
}

public class TeamInfoBase
{
    public int SkinID;
    public int StarLevel;
    public TeamInfoBase(int _skinId,int _starLevel)
    {
        SkinID = _skinId;
        StarLevel = _starLevel;
    }
}
