/*
 * Plain data holders for chat entries. WorldChatStruct and SystemChatStruct each wrap a received
 * notification with its start time, and they share the item-type field from ChatBase.
 * FriendChatStruct stores raw text and is not part of that hierarchy.
 */
using System;

public class WorldChatStruct : ChatBase
{
    public RecWorldChatNotify RecWorldChatNotify;
    public DateTime StartTime;
    public bool IsSelf;

    public WorldChatStruct(RecWorldChatNotify _RecWorldChatNotify, DateTime _StartTime, bool _isSelf, ChatItemType _ChatItemType)
    {
        this.RecWorldChatNotify = _RecWorldChatNotify;
        StartTime = _StartTime;
        IsSelf = _isSelf;
        this.ChatItemType = _ChatItemType;
    }
}

public class SystemChatStruct : ChatBase
{
    public RecSystemBroadcastNotify RecSystemBroadcastNotify;
    public DateTime StartTime;
    /// <summary>
    /// The constructor never sets IsRead, so it starts false.
    /// </summary>
    public bool IsRead;

    public SystemChatStruct(RecSystemBroadcastNotify _RecSystemBroadcastNotify, DateTime _StartTime, ChatItemType _ChatItemType)
    {
        this.RecSystemBroadcastNotify = _RecSystemBroadcastNotify;
        StartTime = _StartTime;
        this.ChatItemType = _ChatItemType;
    }
}

public class ChatBase
{
    public ChatItemType ChatItemType;

    public ChatBase()
    {

    }
}

public class FriendChatStruct
{
    public string Content;
    public DateTime StartTime;
    /// <summary>
    /// IsRead is not set by the constructor, so a new entry starts unread.
    /// </summary>
    public bool IsRead;
    public bool IsSelf;

    public FriendChatStruct(string _Content, DateTime _StartTime, bool _isSelf)
    {
        Content = _Content;
        StartTime = _StartTime;
        IsSelf = _isSelf;
    }
}
