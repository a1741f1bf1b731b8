/*
 * Relays animation end points: each method broadcasts a HUD message. The next-layer one also runs
 * the pending callback held on CaveRushReqUtils and then clears it, so it cannot fire twice.
 */
using UnityEngine;
using Broadcast;

public class CaveRushAnimationCallback : MonoBehaviour
{
    public void GoToNextLayerAnimCallback()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_GO_TO_NEXT_LAYER.ToString());

        if (CaveRushReqUtils.Instance.m_OnGotoNextLayerFinishedCallback != null)
        {
            CaveRushReqUtils.Instance.m_OnGotoNextLayerFinishedCallback();
            CaveRushReqUtils.Instance.m_OnGotoNextLayerFinishedCallback = null;
        }
    }

    public void GetPackageRewardsCallback()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.CAVE_RUSH_FIREWORKDS_END.ToString());
    }
}
