/*
 * Declares StoreKitManager deriving from AbstractManager, adding no members.
 */
using UnityEngine;
using Prime31;
using PGDebug = PG.PGDebug;

public class StoreKitManager : AbstractManager
{
}
