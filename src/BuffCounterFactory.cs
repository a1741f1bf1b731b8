/// <summary>
/// 计数类工厂类
/// </summary>
public class BuffCounterFactory
{
    public static BuffCounterBase CreateBuffCounter(BuffBase buff, BuffCounterType type, string buffCounterParam)
    {
        BuffCounterBase counter = null;
        switch (type)
        {
            // None and unknown types give null, which BuffCount treats as having no counter, so
            // such a buff never fires its event.
            case BuffCounterType.None:
                break;
            case BuffCounterType.Add:
                counter = new BuffCounterAdd();
                break;
            case BuffCounterType.TimeBomb:
                counter = new BuffCounterTimeBomb();
                break;
            case BuffCounterType.Attack:
                counter = new BuffCounterAttack();
                break;
            case BuffCounterType.BeAttack:
                counter = new BuffCounterBeAttack();
                break;
            default:
                break;
        }
        if (counter != null)
        {
            // Init runs before Parse so the counter knows its buff and type before it reads the
            // parameter string.
            counter.Init(buff, type);
            counter.Parse(buffCounterParam);
        }
        return counter;
    }
}
