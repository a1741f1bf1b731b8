/*
 * Declares StoreKitGUIManager deriving from MonoBehaviourGUI, adding no members.
 */
using UnityEngine;
using Prime31;


public class StoreKitGUIManager : MonoBehaviourGUI
{
}
