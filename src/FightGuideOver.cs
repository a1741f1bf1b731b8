/*
 * Final state of the fight guide; it subscribes to nothing and adds no behaviour of its own beyond
 * the base class, so the guide rests here.
 */
using UnityEngine;
using Broadcast;

public class FightGuideOver : FightGuideStateBase
{
    public FightGuideOver()
    {
    }

    public override void Trigger(FightGuide fightGuide)
    {
        base.Trigger(fightGuide);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        base.Update();
    }
}
