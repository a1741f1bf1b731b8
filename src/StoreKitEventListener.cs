/*
 * Declares StoreKitEventListener as a MonoBehaviour with no members of its own.
 */
using UnityEngine;
using Prime31;
using PGDebug = PG.PGDebug;

public class StoreKitEventListener : MonoBehaviour
{
}
