/*
 * Holds a single Transform reference set in the Unity inspector.
 */
using UnityEngine;

public class LotteryButton : MonoBehaviour {

    public Transform trans;
}
