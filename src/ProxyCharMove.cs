/*
 * Applies other clients' character movement locally by steering each character with its own
 * SyncPositionPlayer. Move and move-end broadcasts are turned into positions by dividing the
 * coordinates by 100. They are dropped when they echo the local user under MoveClintSync or when a
 * skill is active. The rest go through TriggerSyncPlayer, which creates or reuses the character's
 * player, overwrites its settings and triggers it. Update advances every registered player each
 * frame, while move-end handling also records the character in a table of move-end flags.
 */
using UnityEngine;
using Broadcast;
using System.Collections.Generic;
using DG.Tweening;

public class ProxyCharMove : ProxyBase
{
    /// <summary>
    /// Created on first access to Instance, so it is never built before it is first needed.
    /// </summary>
    private static ProxyCharMove _instance = null;
    private Vector3 _tempPos;
    private Dictionary<CharacterBase, SyncPositionPlayer> _syncPlayer = new Dictionary<CharacterBase, SyncPositionPlayer>();
    /// <summary>
    /// Each call to CharMovingLogic consumes the first entry of one non-empty list, and
    /// OnCharMoveEnd discards the whole dictionary.
    /// </summary>
    private Dictionary<CharacterBase, List<Vector3>> _movingPosPools = new Dictionary<CharacterBase, List<Vector3>>();//角色移动方式是逐帧逐个移动。
    /// <summary>
    /// The flag is true when the entry comes from OnCharMoveEnd and false when it comes from
    /// MoveEndCallback. Entries are only added, never changed, so the first writer wins until
    /// ClearSyncMove.
    /// </summary>
    private Dictionary<CharacterBase, bool> _moveEnds = new Dictionary<CharacterBase, bool>();

    public static ProxyCharMove Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ProxyCharMove();

            return _instance;
        }
    }

    public override void AddListener()
    {
        base.AddListener();

        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE.ToString(), OnCharMove);
        BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE_END.ToString(), OnCharMoveEnd);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();

        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE.ToString(), OnCharMove);
        BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE_END.ToString(), OnCharMoveEnd);
    }

    public override void End()
    {
        ClearSyncMove();
        base.End();
    }

    public void ClearSyncMove()
    {
        // All three dictionaries are replaced with empty ones, so Update stops advancing any
        // player created before this call.
        _syncPlayer = new Dictionary<CharacterBase, SyncPositionPlayer>();
        _movingPosPools = new Dictionary<CharacterBase, List<Vector3>>();
        _moveEnds = new Dictionary<CharacterBase, bool>();
    }

    /// <summary>
    /// 启动角色同步效果
    /// </summary>
    /// <param name="character">角色</param>
    /// <param name="lastSyncPosition">同步位置</param>
    /// <param name="syncPositionSpeed">同步速度</param>
    /// <param name="syncPositionStopToEnd">停止到同步位置</param>
    /// <param name="syncMoveBySkill">是否因为技能而移动</param>
    /// <param name="moveCallback">角色移动完成回调</param>
    /// <param name="moveCallbackParam1">角色移动完成回调参数1</param>
    /// <param name="moveCallbackParam2">角色移动完成回调参数2</param>
    public void TriggerSyncPlayer(CharacterBase character, Vector3 lastSyncPosition, float syncPositionSpeed, bool syncPositionStopToEnd, bool syncMoveBySkill, Callback<object, object> moveCallback = null, object moveCallbackParam1 = null, object moveCallbackParam2 = null)
    {
        if (character != null)
        {
            if (_syncPlayer == null)
            {
                _syncPlayer = new Dictionary<CharacterBase, SyncPositionPlayer>();
            }
            // Each character keeps one player across calls, and every call overwrites all its
            // settings, replacing any pending callback.
            if (!_syncPlayer.ContainsKey(character))
            {
                SyncPositionPlayer syncPlayer = new SyncPositionPlayer();
                syncPlayer.Init();
                _syncPlayer.Add(character, syncPlayer);
            }
            _syncPlayer[character].Character = character;
            _syncPlayer[character].LastSyncPosition = lastSyncPosition;
            _syncPlayer[character].SyncPositionSpeed = syncPositionSpeed;
            _syncPlayer[character].SyncPositionStopToEnd = syncPositionStopToEnd;
            _syncPlayer[character].SyncMoveBySkill = syncMoveBySkill;
            _syncPlayer[character].MoveCallback = moveCallback;
            _syncPlayer[character].MoveCallbackParam1 = moveCallbackParam1;
            _syncPlayer[character].MoveCallbackParam2 = moveCallbackParam2;
            _syncPlayer[character].Trigger();
        }
    }

    public void OnCharMove(MsgBase msg)
    {
        RecCharMove movemsg = msg as RecCharMove;

        //过滤自己发出的消息
        if (movemsg.UserId == ProxyUser.Instance.UserId)
        {
            // The own-message filter applies only under MoveClintSync. In any other sync mode the
            // local user's own moves are applied as well.
            if (ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync)
            {//自己发出的消息要过滤掉。
                return;
            }
        }

        if (CharacterManager.Instance.AllCharacters.ContainsKey(movemsg.UserId))
        {
            CharacterBase character = CharacterManager.Instance.GetCharacter(movemsg.UserId, movemsg.CharId);
            if (character != null)
            {
                //技能作用中不同步位置给角色
                if (!character.UsingSkill())
                {
                    // Wire positions are scaled by 100, so PosX 250 becomes x 2.5, and z is always
                    // 0. The call uses speed 1 and does not snap to the end.
                    TriggerSyncPlayer(character, new Vector3(movemsg.PosX / 100f, movemsg.PosY / 100f, 0), 1, false, false);
                }
            }
        }
    }
    //角色移动的每帧执行。
    public void CharMovingLogic()
    {
        // At most one position is handled per call, because the method returns after the first
        // non-empty list it finds, so other characters wait for later frames.
        foreach (KeyValuePair<CharacterBase, List<Vector3>> movingPosPool in _movingPosPools)
        {
            if (movingPosPool.Value != null && movingPosPool.Value.Count > 0)
            {
                if (movingPosPool.Key != null)
                {
                    //技能作用中不同步位置给角色
                    if (!movingPosPool.Key.UsingSkill() && !ProxySkill.Instance.MovingBecauseSkill)
                    {
                        TriggerSyncPlayer(movingPosPool.Key, movingPosPool.Value[0], 1, false, false);
                    }
                }

                // The position is removed even when a skill blocked the sync, so positions reached
                // during a skill are dropped rather than replayed.
                movingPosPool.Value.RemoveAt(0);
                return;
            }
            else if (_moveEnds.ContainsKey(movingPosPool.Key) && _moveEnds[movingPosPool.Key])
            {
                continue;
            }
        }
    }
    public void OnCharMoveEnd(MsgBase msg)
    {
        RecCharMoveEnd movemsg = msg as RecCharMoveEnd;

        //过滤自己发出的消息
        if (ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync && movemsg.UserId == ProxyUser.Instance.UserId)
        {//自己发出的消息要过滤掉。
            return;
        }

        CharacterBase character = CharacterManager.Instance.GetCharacter(movemsg.UserId, movemsg.CharId);
        if (character != null)
        {
            //技能作用中不同步位置给角色
            if (!character.UsingSkill() && !ProxySkill.Instance.MovingBecauseSkill)
            {
                _tempPos = new Vector3(movemsg.PosX / 100f, movemsg.PosY / 100f, 0);
                // The end position uses speed 3 and stops at the target, and the character is
                // passed as the first callback parameter so MoveEndCallback can mark it.
                TriggerSyncPlayer(character, _tempPos, 3, true, false, MoveEndCallback, character, null);
                //把移动的信息池去掉，不播进度，直接跳到尾部。
                _movingPosPools = new Dictionary<CharacterBase, List<Vector3>>();
                // A true flag is set here before the player can call back, so MoveEndCallback
                // later finds the key and leaves it true.
                if (!_moveEnds.ContainsKey(character))
                {
                    _moveEnds.Add(character, true);
                }

            }
        }
    }
    //标记移动结束，下一帧执行
    public void MoveEndCallback(object param1, object param2)
    {
        CharacterBase character = param1 as CharacterBase;
        // A false flag is added only when none exists yet, so an entry already set by
        // OnCharMoveEnd is kept.
        if (!_moveEnds.ContainsKey(character))
        {
            _moveEnds.Add(character, false);
        }
    }

    public override void Update()
    {
        base.Update();
        foreach (KeyValuePair<CharacterBase, SyncPositionPlayer> syncPlayer in _syncPlayer)
        {
            // Entries with a null key or a null player are skipped rather than updated.
            if (syncPlayer.Key != null)
            {
                if (syncPlayer.Value != null)
                {
                    syncPlayer.Value.Update();
                }
            }
        }
    }
}
