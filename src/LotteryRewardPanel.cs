/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using Broadcast;

public class LotteryRewardPanel : MonoBehaviour
{

}
