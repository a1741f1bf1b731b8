/*
 * Base for scripted trigger events: Init binds the owning character, Trigger keeps the raw
 * parameter string and its split parts for subclasses, and End and PreLoad are empty hooks.
 */
using UnityEngine;

public class TriggerEventBase
{
    protected string _paramStr;
    protected CharacterBase _character;
    protected string[] _paramStrs;
    public TriggerEventBase()
    {

    }

    public virtual void Init(CharacterBase character)
    {
        _character = character;
    }

    public virtual void Trigger(string paramStr, char split = ';')
    {
        _paramStr = paramStr;
        _paramStrs = Util.GetStringArrayFromString(paramStr, split);
    }

    public virtual void End()
    {

    }

    public virtual void PreLoad(string paramStr)
    {

    }
}
