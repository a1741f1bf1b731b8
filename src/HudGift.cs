/*
 * Screen type with no members beyond those of HudBase.
 */
using UnityEngine;
using PG;
using Broadcast;

public class HudGift : HudBase
{
    
}
