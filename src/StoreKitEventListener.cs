using UnityEngine;
using Servers.Uri.Dynamic;
using Prime31;
using PGDebug = PG.PGDebug;

/// <summary>
/// Empty placeholder component.
/// </summary>
public class StoreKitEventListener : MonoBehaviour
{
}
