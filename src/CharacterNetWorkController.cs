/*
 * Turns a character's movement, damage and skill starts into network messages or local simulation,
 * according to the character's communication type. SEND characters build request messages and send
 * them only while the socket status is Connect. SINGLE characters build the matching receive
 * message and hand it straight to the local proxies or broadcaster, as if the server had answered.
 * RECEIVE characters send and simulate nothing here. Init must run with the owning character
 * before any other call, since every method reads it. Positions travel as shorts in hundredths of
 * a unit, truncated toward zero, so x = 1.239 is sent as 123.
 */
using Newtonsoft.Json;
using PG;
using System.Collections.Generic;
using UnityEngine;

public class CharacterNetWorkController
{
    CharacterBase _character;
    /// <summary>
    /// Seconds of frame time gathered since the last periodic move message; reset to zero on each
    /// send.
    /// </summary>
    float _moveSendTiming;
    /// <summary>
    /// Minimum gap between periodic move messages. At 60 fps, deltaTime is about 0.0167 s, so a
    /// message goes out every second frame; at most one per frame, since the timer resets to zero.
    /// </summary>
    float _moveSendInterval = 0.02f;
    /// <summary>
    /// Reused buffer: cleared at the start of each Damage call, passed by ref to GetDamageValue,
    /// then attached to the outgoing attack message.
    /// </summary>
    List<PassiveSkillType> _passiveSkillTypes = new List<PassiveSkillType>();
    /// <summary>
    /// Reused for every SINGLE mode hit; each call overwrites all the fields it sets before
    /// broadcasting.
    /// </summary>
    RecAttack _singleRecAttack = new RecAttack();
    /// <summary>
    /// Reused start-skill request for SEND characters; fields are overwritten on each TriggerSkill
    /// call.
    /// </summary>
    ReqStartSkill _reqStartSkill = new ReqStartSkill();
    /// <summary>
    /// Reused start-skill message for SINGLE characters, passed to ProxySkill as if received from
    /// the server.
    /// </summary>
    RecStartSkill _recStartSkill = new RecStartSkill();

    public CharacterNetWorkController()
    {

    }

    public void Init(CharacterBase character)
    {
        _character = character;
    }

    /// <summary>
    /// Meant to be called every frame. The timer only grows for SEND characters with a Connect
    /// socket; force sends at once and also restarts the interval.
    /// </summary>
    public void Moving(bool force = false)
    {
        if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            if (PhotonSocket.Instance.StatusCode != ExitGames.Client.Photon.StatusCode.Connect)
                return;
            _moveSendTiming += Time.deltaTime;
            if (_moveSendTiming >= _moveSendInterval || force)
            {
                _moveSendTiming = 0;

                ReqCharMove moveData = new ReqCharMove();
                moveData.UserId = _character.OneCharacterData.UserId;
                moveData.CharId = _character.CharacterData.Id;
                moveData.PosX = (short)(_character.transform.position.x * 100);
                moveData.PosY = (short)(_character.transform.position.y * 100);
                moveData.SendMessage();
            }
        }
    }

    /// <summary>
    /// Unlike Moving, sends the given target position right away with no interval check. In SINGLE
    /// mode a RecCharMove goes straight into ProxyCharMove.
    /// </summary>
    public void FixedMoving(Vector3 nextPos)
    {
        if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            if (PhotonSocket.Instance.StatusCode != ExitGames.Client.Photon.StatusCode.Connect)
                return;
            ReqCharMove moveData = new ReqCharMove();
            moveData.UserId = _character.OneCharacterData.UserId;
            moveData.CharId = _character.CharacterData.Id;
            moveData.PosX = (short)(nextPos.x * 100);
            moveData.PosY = (short)(nextPos.y * 100);
            moveData.SendMessage();
        }
        else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
        {

        }
        else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
        {
            RecCharMove moveData = new RecCharMove();
            moveData.UserId = _character.OneCharacterData.UserId;
            moveData.CharId = _character.CharacterData.Id;
            moveData.PosX = (short)(nextPos.x * 100);
            moveData.PosY = (short)(nextPos.y * 100);
            ProxyCharMove.Instance.OnCharMove(moveData);
        }
    }

    /// <summary>
    /// Same routing as FixedMoving, for the end of a move: a request when SEND, a direct proxy call
    /// when SINGLE.
    /// </summary>
    public void EndMove(Vector3 position)
    {
        if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            if (PhotonSocket.Instance.StatusCode != ExitGames.Client.Photon.StatusCode.Connect)
                return;
            ReqCharMoveEnd moveEndData = new ReqCharMoveEnd();
            moveEndData.UserId = _character.OneCharacterData.UserId;
            moveEndData.CharId = _character.CharacterData.Id;
            moveEndData.PosX = (short)(position.x * 100);
            moveEndData.PosY = (short)(position.y * 100);
            moveEndData.SendMessage();
        }
        else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
        {

        }
        else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
        {
            RecCharMoveEnd moveEndData = new RecCharMoveEnd();
            moveEndData.UserId = _character.OneCharacterData.UserId;
            moveEndData.CharId = _character.CharacterData.Id;
            moveEndData.PosX = (short)(position.x * 100);
            moveEndData.PosY = (short)(position.y * 100);
            ProxyCharMove.Instance.OnCharMoveEnd(moveEndData);
        }
    }

    /// <summary>
    /// The damageValue argument is replaced by the fight mode's GetDamageValue result before any
    /// use. The call exits early if the skill controller, its skill controller or the current fight
    /// mode is missing.
    /// </summary>
    public void Damage(int attackUserId, int attackCharId, int damageUserId, int damageCharId, SkillCompController skillCompCtrl, int damageValue)
    {
        if (skillCompCtrl == null || skillCompCtrl.SkillCtrl == null || FightManager.Instance.CurFightMode == null)
        {
            return;
        }

        _passiveSkillTypes.Clear();

        var damageCharacter = CharacterManager.Instance.GetCharacter(damageUserId, damageCharId);
        // Runs for every communication type, RECEIVE included, even though only SEND and SINGLE
        // use the result.
        damageValue = FightManager.Instance.CurFightMode.GetDamageValue(skillCompCtrl.SkillCtrl.Character, skillCompCtrl.SkillCtrl.CurSkillData, skillCompCtrl.Data, damageCharacter, ref _passiveSkillTypes);

        if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            if (PhotonSocket.Instance.StatusCode != ExitGames.Client.Photon.StatusCode.Connect)
                return;

            // Either character may be missing. Then its position fields, and the target's health,
            // are left at whatever the message object holds by default.
            CharacterBase attackCharacter = CharacterManager.Instance.GetCharacter(attackUserId, attackCharId);
            damageCharacter = CharacterManager.Instance.GetCharacter(damageUserId, damageCharId);

            if (damageCharacter != null)
                damageValue = (int)(damageValue * (1 + Mathf.Max(-0.75f, _character.CharacterUnit.DmgAddRate - damageCharacter.CharacterUnit.DmgCutRate)));
            ReqCharAttack reqCharAttack = new ReqCharAttack();
            reqCharAttack.DamageUserId = damageUserId;
            reqCharAttack.DamageCharId = damageCharId;
            reqCharAttack.AttackUserId = attackUserId;
            reqCharAttack.AttackCharId = attackCharId;
            reqCharAttack.SkillId = skillCompCtrl.SkillCtrl.CurSkillData.Id;
            reqCharAttack.SkillCompId = skillCompCtrl.Data.Id;
            reqCharAttack.DamageValue = damageValue;
            reqCharAttack.AttackBreakEndure = (byte)skillCompCtrl.Data.BreakEndureValue;
            reqCharAttack.PassiveSkillTypes = _passiveSkillTypes;
            if (attackCharacter != null)
            {
                reqCharAttack.AttackPosX = (short)(int)(attackCharacter.transform.position.x * 100);
                reqCharAttack.AttackPosY = (short)(int)(attackCharacter.transform.position.y * 100);
            }
            if (damageCharacter != null)
            {
                reqCharAttack.DamagePosX = (short)(int)(damageCharacter.transform.position.x * 100);
                reqCharAttack.DamagePosY = (short)(int)(damageCharacter.transform.position.y * 100);
                reqCharAttack.DamageCurHealth = damageCharacter.CharacterUnit.CurHealth;
            }
            reqCharAttack.SendMessage();
        }
        else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
        {
            // SINGLE mode works out the hit result locally; nothing happens for a missing or dying
            // target.
            CharacterBase damagedCharacter = CharacterManager.Instance.GetCharacter(damageUserId, damageCharId);

            if (damagedCharacter != null &&
                damagedCharacter.OneCharacterData.CharacterState != CharacterState.Dying)
            {
                _singleRecAttack.UserId = damageUserId;
                _singleRecAttack.CharacterId = damageCharId;
                damageValue = (int)(damageValue * (1 + Mathf.Max(-0.75f, _character.CharacterUnit.DmgAddRate - damagedCharacter.CharacterUnit.DmgCutRate)));
                // After the same rate scaling as SEND mode, the fight mode's DmgModify adjusts the
                // value once more.
                damageValue = FightManager.Instance.CurFightMode.DmgModify(_character, damagedCharacter, damageValue);

                // New health is current health plus damageValue, widened to long, then capped at
                // MaxHealth. Example: CurHealth 950, damageValue 100, MaxHealth 1000 gives 1050,
                // stored as 1000.
                _singleRecAttack.CurHealth = damagedCharacter.CharacterUnit.CurHealth + System.Convert.ToInt64(damageValue);

                if (_singleRecAttack.CurHealth > damagedCharacter.CharacterUnit.MaxHealth)
                    _singleRecAttack.CurHealth = damagedCharacter.CharacterUnit.MaxHealth;
                _singleRecAttack.DamageHealth = damageValue;
                _singleRecAttack.AttackUserId = attackUserId;
                _singleRecAttack.AttackCharId = attackCharId;
                _singleRecAttack.SkillId = skillCompCtrl.SkillCtrl.CurSkillData.Id;
                _singleRecAttack.BreakDir = skillCompCtrl.Data.BreakDirection;
                _singleRecAttack.BreakRate = skillCompCtrl.Data.BreakRate;
                _singleRecAttack.PassiveSkillTypes = _passiveSkillTypes;

                // Broadcast under the REC_ATTACK name, so local listeners handle it the same way
                // as an attack message from the network.
                Broadcast.BroadcastMsg.Instance.Broadcast<MsgBase>(MSG_TYPE.REC_ATTACK.ToString(), _singleRecAttack);
            }
        }
    }

    public void Update()
    {
    }

    /// <summary>
    /// Returns true once the skill start was sent or handed to ProxySkill. RECEIVE characters and
    /// anything PanDuan rejects return false first. SEND characters also need a Connect socket and
    /// ProxySkill not MovingBecauseSkill. filpped becomes the Flipped byte, 1 or 0.
    /// </summary>
    public bool TriggerSkill(int skillId, bool filpped, RecStartSkill recStartSkill = null)
    {
        if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
        {
            return false;
        }
        if (!PanDuan(_character,skillId))
        {
            return false;
        }

        if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND)
        {
            if (PhotonSocket.Instance.StatusCode != ExitGames.Client.Photon.StatusCode.Connect)
                return false;

            if (ProxySkill.Instance.MovingBecauseSkill)
                return false;

            if (_character.CharacterType == CharacterType.Role)
            {
                ProxySkill.Instance.OnStartSkillByRole = false;
            }

            _reqStartSkill.SkillId = skillId;
            _reqStartSkill.UserId = _character.OneCharacterData.UserId;
            _reqStartSkill.CharId = _character.CharacterData.Id;
            _reqStartSkill.PosX = (short)(int)(_character.transform.position.x * 100);
            _reqStartSkill.PosY = (short)(int)(_character.transform.position.y * 100);
            _reqStartSkill.Flipped = filpped ? (byte)1 : (byte)0;
            _reqStartSkill.SendMessage();
        }
        else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SINGLE)
        {
            if (_character.CharacterType == CharacterType.Role)
            {
                ProxySkill.Instance.OnStartSkillByRole = false;
            }

            _recStartSkill.SkillId = skillId;
            _recStartSkill.UserId = _character.OneCharacterData.UserId;
            _recStartSkill.CharId = _character.CharacterData.Id;
            _recStartSkill.PosX = (short)(int)(_character.transform.position.x * 100);
            _recStartSkill.PosY = (short)(int)(_character.transform.position.y * 100);
            _recStartSkill.Flipped = filpped ? (byte)1 : (byte)0;
            ProxySkill.Instance.OnStartSkill(_recStartSkill);
        }
        else if (_character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.RECEIVE)
        {
            if (_character.CharacterType == CharacterType.Role)
            {
                ProxySkill.Instance.OnStartSkillByRole = false;
            }

            ProxySkill.Instance.OnStartSkill(recStartSkill);
        }

        return true;
    }

    #region 判断是否能触发技能

    /// <summary>
    /// Gate for starting skillId, checked in order; any failed check returns false. A skill id with
    /// no SkillData passes both CanTriggerWhenHit checks.
    /// </summary>
    public bool PanDuan(CharacterBase character, int skillId)
    {
        SkillData curSkillData = Framework.Data.Ex.GetObject(DataManager.SkillData, skillId);

        // The body check reads the passed character, but the vertigo check reads this controller's
        // own character.
        if (character.FixedBody || _character.Vertigo)
            if (curSkillData != null && !curSkillData.CanTriggerWhenHit)
                return false;

        if (_character.CatchingState != CatchingState.Null) return false;
        if (character.OneCharacterData.CharacterState == CharacterState.Dying) return false;
        if (character.OneCharacterData.CharacterState == CharacterState.Null) return false;
        // With no current fight mode the IsPlaying check is skipped.
        if (FightManager.Instance.CurFightMode != null)
            if (FightManager.Instance.CurFightMode.IsPlaying == false) return false;

        if (character.CurHitBehavior != null)
            if (curSkillData != null && !curSkillData.CanTriggerWhenHit) return false;

        // Only SEND characters, or fight modes with ConnectNetwork off, are blocked while already
        // using a skill. The block is lifted when the current skill's NormalEndLink is set.
        if (character.OneCharacterData.CommucationType == MSG_COMMUCATION_TYPE.SEND ||
            (FightManager.Instance.CurFightMode != null && !FightManager.Instance.CurFightMode.ConnectNetwork))
        {
            if (!character.SkillCtrl.NormalEndLink && character.UsingSkill())
                return false;
        }

        return true;
    }

    #endregion
}
