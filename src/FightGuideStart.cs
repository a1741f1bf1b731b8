using Broadcast;
using UnityEngine;
/// <summary>
/// Entry state. It asks FightGuide where to begin and jumps there.
/// </summary>
public class FightGuideStart : FightGuideStateBase
{
    public FightGuideStart()
    {
    }

    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
        var state = FightGuide.Instance.GetStartGuideStateType();
        // If the start state itself comes back, this state stays active; this avoids re-entering
        // itself.
        // None (no guide in this level) keeps this state too.
        if (state != FightGuideStateType.FightGuideStart && state != FightGuideStateType.None)
        {
            fightGuide.ChangeState(state);
        }
    }
}
