/*
 * Stands still for a random time. Trigger draws the wait from the param range and stops movement,
 * and Update ends the state once _timing reaches that wait.
 */
using UnityEngine;

/// <summary>
/// 等待：站着不动一段时间，然后结束。
/// </summary>
public class AIBehaviorWait : StateBase
{
    private float _waitTime;

    public override bool Trigger(Callback endCallback = null, bool isEventTrigger = false)
    {
        base.Trigger(endCallback, isEventTrigger);
        AIBehaviorParamWait param = _stateParam as AIBehaviorParamWait;
        // Max is raised to Min when lower, so Min 3 with Max 1 gives exactly 3. Unity's float
        // Random.Range can return either end.
        _waitTime = Random.Range(param.MinTime, Mathf.Max(param.MinTime, param.MaxTime));
        AIBehaviorUtil.StopMove(AIBehaviorUtil.GetCharacter(this));
        return true;
    }

    public override void Update()
    {
        if (!Using)
        {
            return;
        }
        base.Update();
        if (Using && _timing >= _waitTime)
        {
            End();
        }
    }
}
