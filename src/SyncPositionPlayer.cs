/*
 * Moves a character toward its last synced position. MovingTo (also reached through Trigger)
 * passes the target to the character's move controller, with MoveCallBack as the completion
 * handler, and marks the player as moving. When that handler runs, it clears the moving and skill
 * flags and then calls the user-set MoveCallback once.
 */
using UnityEngine;

// --------------------------------------------------
// 說明:
//   角色行進器
// --------------------------------------------------

public class SyncPositionPlayer
{
    public CharacterBase Character;

    public Vector3 LastSyncPosition; // 最後同步過來的位置
    public bool NeedSyncPosition;    // 是否需要同步
    public bool SyncPositionStopToEnd; // 同步位置時是否停住
    public float SyncPositionSpeed = 1f; // 同步位置時,移動片項速度
    public void MovingTo()
    {
        // Only x and y come from the synced position; the character keeps its current z.
        Character.MoveCtrl.MovingTo(new Vector3(this.LastSyncPosition.x, this.LastSyncPosition.y, this.Character.transform.position.z), new Callback<object, object>(this.MoveCallBack), this.MoveCallbackParam1, this.MoveCallbackParam2, this.SyncPositionSpeed, this.SyncPositionStopToEnd, true);
        this._moving = true;
    }

    private bool _moving;
    public bool SyncMoveBySkill;

    public void Init()
    {
        this._moving = false;
    }
    public void Trigger()
    {
        this.MovingTo();
    }
    public void Update()
    {
    }

    public Callback<object, object> MoveCallback; // 行進中的Callback函數
    public object MoveCallbackParam1;    // 行進中的Callback函數參數1
    public object MoveCallbackParam2;    // 行進中的Callback函數參數2
    public void MoveCallBack(object param1, object param2)
    {
        this._moving = false;
        this.SyncMoveBySkill = false;
        if (this.MoveCallback != null)
        {
            this.MoveCallback(param1, param2);
        }
        // MoveCallback is cleared after the call, so it fires only once and must be set again
        // before the next move.
        this.MoveCallback = null;
    }
}
