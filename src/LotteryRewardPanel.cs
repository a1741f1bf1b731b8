using UnityEngine;
using Broadcast;
using Boomlagoon.JSON;

/// <summary>
/// Has no members; it only exists as a component type.
/// </summary>
public class LotteryRewardPanel : MonoBehaviour
{

}
