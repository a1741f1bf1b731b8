public enum MSG_TYPE
{
    /// <summary>
    /// photon  接受 当前帧的操作信息
    /// </summary>
    REC_FRAME_PACKAGE = 36,
    /// <summary>
    /// photon  主机向服务端发送 当前帧的操作信息
    /// </summary>
    REQ_FRAME_PACKAGE = 35,
    /// <summary>
    /// photon 这轮KOF回合结束 可以开始下一轮
    /// </summary>
    REC_THIS_KOF_ROUND_OVER = 30,
    /// <summary>
    /// photon 请求添加BUFF
    /// </summary>
    REC_ADD_BUFF = 24,
    /// <summary>
    /// Request and receive codes come in adjacent pairs here, for example REQ_ADD_BUFF 23 and
    /// REC_ADD_BUFF 24.
    /// </summary>
    REQ_ADD_BUFF = 23,
    /// <summary>
    /// photon 游戏初始化状态信息
    /// </summary>
    REC_PHOTON_STATUS = 22,
    /// <summary>
    /// photon 接受 更新结果结果 和其它信息  比如那个角色死亡之类的
    /// </summary>
    REC_GAME_OVER = 20,

    /// <summary>
    /// photon 接受 角色死亡
    /// </summary>
    REC_CHAR_DEAD = 18,

    /// <summary>
    /// photon 接受 房间准备， 可以开始游戏
    /// </summary>
    REC_START_BATTLE = 16,

    /// <summary>
    /// photon 进入房间
    /// </summary>
    REQ_ROOM_READY = 13,

    /// <summary>
    /// photon 当我离开房间， 把我的状态广播给大家，然后调用夫类的DoMyLeaveRoom方法
    /// </summary>
    REC_ROOM_STATE = 14,
    /// <summary>
    /// Numbers 15, 17, 19 and 25 to 29 are not used by any member. A new code must not reuse an
    /// existing number.
    /// </summary>
    REC_ATTACK = 12,
    REQ_CHAR_ATTACK = 11,
    
    REC_LEAVE_ROOM = 10,
    REQ_LEAVE_ROOM = 9,
    REC_START_SKILL = 8,
    REQ_START_SKILL = 7,
    REC_CHAR_MOVE_END = 6,
    REC_CHAR_MOVE = 4,
    REC_JOIN_ROOM = 2,
    REQ_JOIN_ROOM = 1,
    REQ_CHAR_MOVE_END = 5,
    REQ_CHAR_MOVE = 3,
    /// <summary>
    /// REC_MATCH_RESULT is declared last, but its value 21 falls between REC_GAME_OVER and
    /// REC_PHOTON_STATUS.
    /// </summary>
    REC_MATCH_RESULT = 21,
}
