/// <summary>
/// 提示: a tip that knows when to show and what a tap does. IsCloseState turns it off;
/// IsTipsModerateremind gives the gentle reminder.
/// </summary>
public abstract class ITip
{
    public bool IsCloseState;
    public bool IsTipsModerateremind;

    /// <summary>
    /// Seconds before the tip takes effect.
    /// </summary>
    public abstract float ExcuteSpendTime();

    public abstract void Excute();
}
