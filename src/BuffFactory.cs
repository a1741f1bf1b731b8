/*
 * Maps each BuffType value to its concrete buff, buff-parameter and parameter-editor classes, and
 * the shared instance is created on first use. CreateBuff first checks the target character for a
 * buff of the same type. A request with a lower level is refused. Otherwise the old buff is ended
 * and a fresh one is initialised with the character, parameters and level. CreateBuffParam builds
 * the parameter object that CreateBuff takes, giving it its type and then parsing a string into
 * it. CreateBuffParamGUI picks the matching editor class.
 */
using System.Collections.Generic;

public class BuffFactory
{
    List<BuffBase> _buffsPool;

    public BuffFactory()
    {
        _buffsPool = new List<BuffBase>();
        BuffBase buff = new BuffFixedBody();
        buff.Init(null);
        _buffsPool.Add(buff);

        buff = new BuffFixedBody();
        buff.Init(null);
        _buffsPool.Add(buff);

        buff = new BuffFixedBody();
        buff.Init(null);
        _buffsPool.Add(buff);

        buff = new BuffFixedBody();
        buff.Init(null);
        _buffsPool.Add(buff);

        buff = new BuffInvincible();
        buff.Init(null);
        _buffsPool.Add(buff);

        buff = new BuffInvincible();
        buff.Init(null);
        _buffsPool.Add(buff);
    }

    static BuffFactory _instance;
    /// <summary>
    /// The instance is built on the first read of this property, and later reads return that same
    /// object.
    /// </summary>
    public static BuffFactory Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuffFactory();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Returns null for any type with no branch below. CreateBuff then skips Init and hands that
    /// null back to its caller.
    /// </summary>
    BuffBase _createBuff(BuffType buffType)
    {
        BuffBase buff = null;

        if (buffType == BuffType.BuffFixedBody)
        {
            buff = new BuffFixedBody();
        }
        else if (buffType == BuffType.BuffInvincible)
        {
            buff = new BuffInvincible();
        }
        else if (buffType == BuffType.BuffAddSpeed)
        {
            buff = new BuffAddSpeed();
        }
        else if (buffType == BuffType.BuffReduceSpeed)
        {
            buff = new BuffReduceSpeed();
        }
        else if (buffType == BuffType.BuffAddHealth)
        {
            buff = new BuffAddHealth();
        }

        else if (buffType == BuffType.BuffPoison)
        {
            buff = new BuffPoison();
        }
        else if (buffType == BuffType.BuffBaTi)
        {
            buff = new BuffBaTi();
        }
        else if (buffType == BuffType.BuffVertigo)
        {
            buff = new BuffVertigo();
        }
        else if (buffType == BuffType.BuffAddAttack)
        {
            buff = new BuffAddAttack();
        }
        else if (buffType == BuffType.BuffGanDian)
        {
            buff = new BuffGanDian();
        }
        else if (buffType == BuffType.BuffCount)
        {
            buff = new BuffCount();
        }

        return buff;
    }

    /// <summary>
    /// Levels decide replacement, and equal levels replace. With an existing level-2 buff, a
    /// level-1 request returns null and leaves the old buff running, while a level-2 or level-3
    /// request ends it and returns a new buff.
    /// </summary>
    public BuffBase CreateBuff(BuffType buffType, CharacterBase character, BuffParamBase buffParam, int level=1)
    {
        BuffBase oldBuff = character.GetBuff(buffType);
        if (oldBuff != null)
        {
            if (level < oldBuff.Level)
            {
                return null;
            }

            // The old buff is ended before _createBuff runs. If no class matches buffType, the
            // caller gets null with the old buff already ended.
            oldBuff.End();
        }

        BuffBase buff = _createBuff(buffType);
        if (buff != null)
        {
            // Init receives the caller's character, parameters and level, so the new buff is bound
            // to the same character that GetBuff was queried on.
            buff.Init(character, buffParam, level);
        }

        return buff;
    }

    public BuffParamBase CreateBuffParam(BuffType buffType, string paramStr)
    {
        // The base instance is the fallback for any type not matched below, and each matching
        // branch replaces it with a subclass.
        BuffParamBase buffParam = new BuffParamBase();

        if (buffType == BuffType.BuffFixedBody)
        {
            buffParam = new BuffFixedBodyParam();
        }
        else if (buffType == BuffType.BuffInvincible)
        {
            buffParam = new BuffInvincibleParam();
        }
        else if (buffType == BuffType.BuffAddSpeed)
        {
            buffParam = new BuffAddSpeedParam();
        }
        else if (buffType == BuffType.BuffReduceSpeed)
        {
            buffParam = new BuffReduceSpeedParam();
        }
        else if (buffType == BuffType.BuffAddHealth)
        {
            buffParam = new BuffAddHealthParam();
        }
        else if (buffType == BuffType.BuffPoison)
        {
            buffParam = new BuffPoisonParam();
        }
        else if (buffType == BuffType.BuffBaTi)
        {
            buffParam = new BuffBaTiParam();
        }
        else if (buffType == BuffType.BuffVertigo)
        {
            buffParam = new BuffVertigoParam();
        }
        else if (buffType == BuffType.BuffAddAttack)
        {
            buffParam = new BuffAddAttackParam();
        }
        else if (buffType == BuffType.BuffGanDian)
        {
            buffParam = new BuffGanDianParam();
        }
        else if (buffType == BuffType.BuffCount)
        {
            buffParam = new BuffCountParam();
        }

        // Init runs before Parse so the object already carries its buff type when it reads
        // paramStr.
        buffParam.Init(buffType);
        // The parsed object is returned even if the type fell through to the base class, so
        // callers always receive a non-null parameter object.
        buffParam.Parse(paramStr);
        return buffParam;
    }

    public BuffParamGUIBase CreateBuffParamGUI(BuffType buffType)
    {
        // BuffCount has no editor branch, so it and any other unmatched type get this base editor
        // rather than null.
        BuffParamGUIBase paramGUI = new BuffParamGUIBase();
        if (buffType == BuffType.BuffFixedBody)
        {
            paramGUI = new BuffParamGUIFixedBody();
        }
        else if (buffType == BuffType.BuffInvincible)
        {
            paramGUI = new BuffParamGUIInvincible();
        }
        else if (buffType == BuffType.BuffAddSpeed)
        {
            paramGUI = new BuffParamGUIAddSpeed();
        }
        else if (buffType == BuffType.BuffReduceSpeed)
        {
            paramGUI = new BuffParamGUIReduceSpeed();
        }
        else if (buffType == BuffType.BuffAddHealth)
        {
            paramGUI = new BuffParamGUIAddHealth();
        }
        else if (buffType == BuffType.BuffPoison)
        {
            paramGUI = new BuffParamGUIPoison();
        }
        else if (buffType == BuffType.BuffBaTi)
        {
            paramGUI = new BuffParamGUIBaTi();
        }
        else if (buffType == BuffType.BuffVertigo)
        {
            paramGUI = new BuffParamGUIVertigo();
        }
        else if (buffType == BuffType.BuffAddAttack)
        {
            paramGUI = new BuffParamGUIAddAttack();
        }
        else if (buffType == BuffType.BuffGanDian)
        {
            paramGUI = new BuffParamGUIGanDian();
        }

        return paramGUI;
    }
}
