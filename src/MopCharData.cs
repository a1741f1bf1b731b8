/*
 * A snapshot of a character's HP and ZDL; the self and enemy subclasses each add one ID.
 */
using UnityEngine;
public class MopCharData
{
    public int ZDL;
    public int MaxHP;
    public int CurHP;
}
public class MopCharSelfData : MopCharData
{ 
    public int CharacterDataID;
}
public class MopCharEnemyData : MopCharData
{

    public int CharacterID;
}
