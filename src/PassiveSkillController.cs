/*
 * Holds a character's passive skills in one list, sorted by probability with the highest first,
 * and passes game events on to them. Init builds the list from a type-to-parameter map through
 * PassiveSkillManager; skills can later be added, replaced and removed. TriggerAttack and
 * TriggerBeAttack run the matching skills on a hit and collect the types that fired. TriggerState
 * activates state skills, and End shuts them all down. Init and the add methods keep at most one
 * entry per PassiveSkillType.
 */
using System.Collections.Generic;

public class PassiveSkillController
{
    CharacterBase _character;
    Dictionary<PassiveSkillType, string> _passiveSkillParams;
    List<PassiveSkillBase> _passiveSkills = new List<PassiveSkillBase>();

    public CharacterBase Character
    {
        get { return _character; }
    }

    public Dictionary<PassiveSkillType, string> PassiveSkillParams
    {
        get { return _passiveSkillParams; }
    }

    /// <summary>
    /// Drops any previous list. Null keys, and types the manager returns no skill for, are skipped
    /// before sorting.
    /// </summary>
    public void Init(CharacterBase character, Dictionary<PassiveSkillType, string> passiveSkillParams)
    {
        _character = character;
        _passiveSkillParams = passiveSkillParams;

        _passiveSkills.Clear();

        if (passiveSkillParams != null)
        {
            foreach (KeyValuePair<PassiveSkillType, string> keyValue in passiveSkillParams)
            {
                if (keyValue.Key != PassiveSkillType.Null)
                {
                    PassiveSkillBase newPassiveSkill = PassiveSkillManager.Instance.GetPassiveSkill(this, keyValue.Key, keyValue.Value);
                    if (newPassiveSkill != null)
                        _passiveSkills.Add(newPassiveSkill);
                }
            }
            SortPassiveSkill(ref _passiveSkills);
        }
    }

    /// <summary>
    /// Replaces the first skill of the same type, or appends one, then re-sorts. Unlike the bool
    /// overload, it always inserts.
    /// </summary>
    public void AddPassiveSkill(PassiveSkillBase passiveSkill)
    {
        bool replace = false;
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i].PassiveSkillType == passiveSkill.PassiveSkillType)
            {
                _passiveSkills[i] = passiveSkill;
                replace = true;
                break;
            }
        }

        if (!replace)
            _passiveSkills.Add(passiveSkill);

        SortPassiveSkill(ref _passiveSkills);
    }

    /// <summary>
    /// Adds a skill built from the type and parameter only when that type is absent; an existing
    /// skill of the type is kept. A newly added State skill is triggered at once, so its effect
    /// applies without waiting for TriggerState.
    /// </summary>
    public void AddPassiveSkill(PassiveSkillType Type, string param)
    {
        PassiveSkillBase newPassiveSkill = PassiveSkillManager.Instance.GetPassiveSkill(this, Type, param);
        if (newPassiveSkill == null)
            return;
        bool isreplace = AddPassiveSkill(newPassiveSkill, false);
        UnityEngine.Debug.LogError("被动添加结果->>>>>"+isreplace);
        if (isreplace)
        {
            if (newPassiveSkill.PassiveSkillGlobalType == PassiveSkillGlobalType.State)
            {
                (newPassiveSkill as PassiveSkillState).Trigger();
            }
        }
    }

    /// <summary>
    /// Returns true when the list changed: a new type was appended, or an existing one was replaced
    /// because replace is true. With replace false and the type present, nothing changes and false
    /// is returned.
    /// </summary>
    public bool AddPassiveSkill(PassiveSkillBase passiveSkill, bool replace = true)
    {
        bool result = false;
        bool isReplace = false;
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i].PassiveSkillType == passiveSkill.PassiveSkillType)
            {
                if (replace)
                {
                    _passiveSkills[i] = passiveSkill;
                    result = true;
                }
                isReplace = true;
                break;
            }
        }

        if (!isReplace)
        {
            result = true;
            _passiveSkills.Add(passiveSkill);
        }

        SortPassiveSkill(ref _passiveSkills);

        return result;
    }

    /// <summary>
    /// Ends and removes the first skill of that type. Crit and Block are put back as fresh
    /// instances built from "0|0", with probability and rate of zero, appended at the end without
    /// re-sorting.
    /// </summary>
    public bool RemovePassiveSkill(PassiveSkillType passiveSkillType)
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i].PassiveSkillType == passiveSkillType)
            {
                _passiveSkills[i].End();
                _passiveSkills.RemoveAt(i);
                if (passiveSkillType == PassiveSkillType.Crit)
                {
                    _passiveSkills.Add(PassiveSkillManager.Instance.GetPassiveSkill(this, passiveSkillType, "0|0"));
                }
                else if (passiveSkillType == PassiveSkillType.Block)
                {
                    _passiveSkills.Add(PassiveSkillManager.Instance.GetPassiveSkill(this, passiveSkillType, "0|0"));
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Swap sort into descending Probability; equal values are not swapped. Example: 10, 40, 0 —
    /// i=0 swaps with 40, giving 40, 10, 0, and no further swaps follow.
    /// </summary>
    void SortPassiveSkill(ref List<PassiveSkillBase> passiveSkills)
    {
        for (int i = 0; i < passiveSkills.Count; i++)
        {
            for (int j = i; j < passiveSkills.Count; j++)
            {
                if (passiveSkills[i].Probability < passiveSkills[j].Probability)
                {
                    PassiveSkillBase temp = passiveSkills[i];
                    passiveSkills[i] = passiveSkills[j];
                    passiveSkills[j] = temp;
                }
            }
        }
    }

    public void Update()
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            _passiveSkills[i].Update();
        }
    }

    /// <summary>
    /// hasType collects the types that fired. Once it holds any entry, from an earlier skill or
    /// passed in by the caller, skills with positive probability are skipped and zero-probability
    /// ones still run. Example with probabilities 50, 20, 0: if 50 fires, 20 is skipped and 0 is
    /// still tried.
    /// </summary>
    public void TriggerBeAttack(ref float damage, ref List<PassiveSkillType> hasType, CharacterBase attackCharacter)
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i].PassiveSkillTriggerType == PassiveSkillTriggerType.BeAttack)
            {
                if (hasType.Count > 0 && _passiveSkills[i].Probability > 0)
                    continue;

                PassiveSkillBeAttack passiveSkill = _passiveSkills[i] as PassiveSkillBeAttack;

                if (passiveSkill.Trigger(attackCharacter, ref damage) && !hasType.Contains(passiveSkill.PassiveSkillType))
                {
                    hasType.Add(passiveSkill.PassiveSkillType);
                }
            }
        }
    }

    /// <summary>
    /// Same skip rule as TriggerBeAttack, for Attack skills. attackDamage is passed by ref, so each
    /// skill sees the value the previous one left.
    /// </summary>
    public void TriggerAttack(ref float attackDamage, ref List<PassiveSkillType> hasType, CharacterBase defenceCharacter)
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i].PassiveSkillTriggerType == PassiveSkillTriggerType.Attack)
            {
                if (hasType.Count > 0 && _passiveSkills[i].Probability > 0)
                    continue;

                PassiveSkillAttack passiveSkill = _passiveSkills[i] as PassiveSkillAttack;

                if (passiveSkill.Trigger(defenceCharacter, ref attackDamage) && !hasType.Contains(passiveSkill.PassiveSkillType))
                {
                    hasType.Add(passiveSkill.PassiveSkillType);
                }
            }
        }
    }

    public void TriggerState()
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i].PassiveSkillGlobalType == PassiveSkillGlobalType.State)
            {
                (_passiveSkills[i] as PassiveSkillState).Trigger();
            }
        }
    }

    public void End()
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i] != null)
                _passiveSkills[i].End();
        }
        _passiveSkills.Clear();
    }

    #region 客户端表演

    /// <summary>
    /// Presentation hooks reach only skills whose Using flag is set.
    /// </summary>
    public void OnBigSkillByIndex(int index)
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i] != null && _passiveSkills[i].Using)
                _passiveSkills[i].OnBigSkillByIndex(index);
        }
    }

    public void OnAttackToDamge(UnityEngine.Vector3 damagePoint, CharacterBase damageCharacter)
    {
        for (int i = 0; i < _passiveSkills.Count; i++)
        {
            if (_passiveSkills[i] != null && _passiveSkills[i].Using)
                _passiveSkills[i].OnAttackToDamge(damagePoint, damageCharacter);
        }
    }

    #endregion
}
