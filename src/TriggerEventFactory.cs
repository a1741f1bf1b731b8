/*
 * Builds trigger events by type. CreateTriggerEvent keeps one instance per type in a static pool
 * and re-inits it with the given character on every later request, so all callers share that
 * instance. PreLoad instead makes a fresh, unpooled instance on each call just to run its PreLoad.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerEventFactory
{
    private static Dictionary<TriggerEventType, TriggerEventBase> _pools = new Dictionary<TriggerEventType, TriggerEventBase>();

    public TriggerEventFactory()
    {

    }

    public static TriggerEventBase CreateTriggerEvent(TriggerEventType type, CharacterBase character)
    {
        TriggerEventBase trigger = null;

        // A pooled instance keeps its fields from its last use until Trigger overwrites them.
        if (_pools.ContainsKey(type))
        {
            trigger = _pools[type];
            trigger.Init(character);
            return trigger;
        }

        if (type == TriggerEventType.TriggerEvent_CreateCharacter)
        {
            trigger = new TriggerEvent_CreateCharacter();
        }
        else if(type == TriggerEventType.TriggerEvent_ChangeSkills)
        {
            trigger = new TriggerEvent_ChangeSkills();
        }

        trigger.Init(character);
        _pools.Add(type, trigger);

        return trigger;
    }

    public static void PreLoad(TriggerEventType type, string paramStr)
    {
        TriggerEventBase trigger = null;
        if (type == TriggerEventType.TriggerEvent_CreateCharacter)
        {
            trigger = new TriggerEvent_CreateCharacter();
        }
        else if (type == TriggerEventType.TriggerEvent_ChangeSkills)
        {
            trigger = new TriggerEvent_ChangeSkills();
        }

        if (trigger != null)
        {
            trigger.PreLoad(paramStr);
        }
    }
}
