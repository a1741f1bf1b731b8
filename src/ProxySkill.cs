/*
 * Receives skill-start, damage and buff messages from the broadcast bus and applies them to
 * characters found through CharacterManager by user and character id. A skill start is triggered
 * at once through SkillCallback2. Update also walks per-character pools of queued skill starts.
 * Once a character is idle, or its skill has reached NormalEndLink, it fires the first pending
 * entry through the same SkillCallback2, which removes that entry from its pool. End resets the
 * flags and empties the pools.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;

public class ProxySkill : ProxyBase
{
    static ProxySkill _instance;
    public bool PressingSkill = false;
    public bool MovingBecauseSkill = false;

    public bool OnStartSkillByRole = true;

    CharacterBase _tempCharacter;

    //角色->开始释技能的池
    Dictionary<CharacterBase, SyncSkillPool> _startSkillPools = new Dictionary<CharacterBase, SyncSkillPool>();
    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static ProxySkill Instance
    {
        get { if (_instance == null) _instance = new ProxySkill();return _instance; }
    }
    public int SkillTriggerFrameCount = 0;
    /// <summary>
    /// Each subscription here has a matching removal in ReleaseListener, and both must pass the
    /// same method so the bus can find the delegate to remove.
    /// </summary>
    public override void AddListener()
    {
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_START_SKILL.ToString(), OnStartSkill);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_ATTACK.ToString(), OnAttack);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_ADD_BUFF.ToString(), OnAddBuff);

    }

    public override void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_START_SKILL.ToString(), OnStartSkill);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_ATTACK.ToString(), OnAttack);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_ADD_BUFF.ToString(), OnAddBuff);

    }

    public override void End()
    {
        base.End();
        OnStartSkillByRole = true;
        // A new empty dictionary replaces the old one, so skill starts still queued from before
        // are dropped rather than fired.
        _startSkillPools = new Dictionary<CharacterBase, SyncSkillPool>();
        MovingBecauseSkill = false;
       
    }

    #region 开始释放技能
    public void OnStartSkill(MsgBase msg)
    {
        var resp = msg as RecStartSkill;

        // The lookup goes into a shared field that each incoming skill start overwrites; if no
        // character matches the ids, the message is ignored.
        _tempCharacter = CharacterManager.Instance.GetCharacter(resp.UserId, resp.CharId);

        if (_tempCharacter == null)
        {
            return;
        }
        SkillCallback2(resp, _tempCharacter);

    }
    #endregion

    #region 掉血
    public void OnAttack(MsgBase msg)
    {
        var resp = msg as RecAttack;

        // The damaged character is required, but the attacker looked up next may be null and is
        // passed on as null.
        CharacterBase characterBase = CharacterManager.Instance.GetCharacter(resp.UserId, resp.CharacterId);

        if (characterBase == null)
        {
            return;
        }

        CharacterBase teamCharacterBase = CharacterManager.Instance.GetCharacter(resp.AttackUserId, resp.AttackCharId);

        characterBase.UpdateHealth(resp.CurHealth, resp.DamageHealth, teamCharacterBase, resp.CommitSuicide,resp.BreakDir,resp.BreakRate,resp.Force,resp.PassiveSkillTypes, true);
        // Only negative health changes are credited to the attacker's statistics, e.g.
        // DamageHealth -30 from skill 5 is recorded under skill 5, while a change of +20 is not
        // recorded.
        if(resp.DamageHealth < 0 && teamCharacterBase != null)
        {
            teamCharacterBase.StatisticsCtrl.HandleStatistics(resp.SkillId, resp.DamageHealth);
           
        }
    }
    #endregion

    #region 加buff
    public void OnAddBuff(MsgBase msg)
    {
        var resp = msg as RecAddBuff;

        // The buff parameters are built before the target lookup, so when no character matches
        // they are created and then discarded.
        BuffParamBase buffMessageBase = BuffFactory.Instance.CreateBuffParam((BuffType)resp.BuffType, resp.BuffParam);

        CharacterBase characterBase = CharacterManager.Instance.GetCharacter(resp.UserId, resp.CharacterId);

        if (characterBase != null)
        {
            characterBase.AddBuff((BuffType)resp.BuffType, buffMessageBase);
        }
    }
    #endregion

    public override void Update()
    {
        base.Update();
        // Pools are handled one character at a time, and at most one queued skill start per
        // character is examined each frame.
        foreach (KeyValuePair<CharacterBase, SyncSkillPool> ppair in _startSkillPools)

        {
            if (ppair.Key == null || ppair.Value == null)
            {
                continue;
            }
            if (ppair.Value.RecStartSkills.Count <= 0)
            {
                continue;
            }
            //未经动画通过的技能
            foreach (KeyValuePair<RecStartSkill, bool> pair in ppair.Value.RecStartSkills)
            {
                if (pair.Key == null)
                {
                    continue;
                }
                // An entry marked true has already started playing, so the pool waits and nothing
                // queued behind it is looked at this frame.
                if (pair.Value)
                {
                    //已经经过播动画动作
                    break;
                }
                CharacterBase characterBase = CharacterManager.Instance.GetCharacter(ppair.Key.OneCharacterData.UserId, ppair.Key.CharacterData.Id);

                if (characterBase != null)
                {
                    
                    // A queued skill fires only when the character has no skill running or the
                    // running one has reached its NormalEndLink point; otherwise it stays queued
                    // for a later frame.
                    if (!characterBase.UsingSkill() || characterBase.SkillCtrl.NormalEndLink)
                    {
                        if (!MovingBecauseSkill)
                        {
                            RecStartSkill recStartSkill = pair.Key;
                            // The current skill is cleared before the entry is flagged and
                            // triggered, so TriggerSkill starts from an empty skill slot.
                            characterBase.SkillCtrl.SetCurSkillNull();
                            //移动会被技能打断
                            ppair.Value.RecStartSkills[pair.Key] = true;
                            MovingBecauseSkill = true;
                            // SkillCallback2 then takes the entry off the queue and clears MovingBecauseSkill.
                            SkillCallback2(recStartSkill, characterBase);
                           
                        }
                    }
                }
                // Only the first non-null entry of each pool is examined, whether or not it fired.
                break;
            }

        }
    }

    public void SkillCallback(object obj, object obj2)
    {
    }


    public void SkillCallback2(object obj, object obj2)
    {
        //replace 这个回掉可能是停止移动，释放技能的回掉，停止移动肯定是可以释放技能，所以没得判断CanMove一定为true
        CharacterBase teamCharacterBase = obj2 as CharacterBase;
        RecStartSkill resp = obj as RecStartSkill;
        // Flipped equal to 1 triggers the skill flipped; any other value, such as 0 or 2, triggers
        // it unflipped.
        teamCharacterBase.SkillCtrl.TriggerSkill(resp.SkillId, resp.Flipped == 1 ? true : false);
        MovingBecauseSkill = false;
        //从开技能的队列中删除
        foreach (KeyValuePair<CharacterBase, SyncSkillPool> pair in _startSkillPools)
        {
            if (pair.Value.RecStartSkills.ContainsKey(resp))
            {
                pair.Value.RecStartSkills.Remove(resp);
                break;
            }
        }
    }

}
