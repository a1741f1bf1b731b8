/// <summary>
/// Two values, 1 and 2, each with two names.
/// </summary>
public enum DailyAwardType{
    LOOP = 1,
    NOLOOP = 2,
    LoopLogin = 1,
    NoLoopLogin = 2,
}
