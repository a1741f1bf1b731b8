/*
 * Web socket message that carries a single broadcast tip.
 */
using LitJson;
using UnityEngine;

public class RecWorldBroadCastTips : WebSocketMsgBase
{
    public BroadcastTip m_BroadCastTips;
}
