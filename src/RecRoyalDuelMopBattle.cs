/*
 * A mop battle reply: a result flag that defaults to false, plus self and enemy lists.
 */
using System.Collections.Generic;
public class RecRoyalDuelMopBattle:RecWebBase
{
    public bool MopResult = false;
    public List<MopCharSelfData> SelfMopInfoLst;
    public List<MopCharEnemyData> EnemyMopInfoLst;
 

}
