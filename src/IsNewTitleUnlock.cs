/// <summary>
/// 新头像框解锁标记: the HeadFrameUnLock pref holds 1 once a new frame unlocks and 0 after the
/// frame tab has been opened.
/// </summary>
public enum IsNewTitleUnlock
{
    Yes = 1,
}
