/*
 * A reply type with no members beyond those inherited from RecWebBase.
 */
using UnityEngine;
public class RecRoyalDuelBattleLose : RecWebBase
{
    
}
