/// <summary>
/// 简单的范型数组
/// </summary>
/// <typeparam name="T1">类型1</typeparam>
public class SimpleTuple<T1>
{
    /// <summary>
    /// Assigned only by the constructor and exposed through a getter with no setter, so the held
    /// value cannot be replaced.
    /// </summary>
    private T1 m_Item1;

    public SimpleTuple(T1 item1)
    {
        m_Item1 = item1;
    }

    public T1 Item1
    {
        get { return m_Item1; }
    }
};

/// <summary>
/// A read-only pair. Item1 and Item2 keep the values given at construction, though a mutable
/// reference item can still change through its own members.
/// </summary>
public class SimpleTuple<T1, T2>
{
    private T1 m_Item1;
    private T2 m_Item2;

    public SimpleTuple(T1 item1, T2 item2)
    {
        m_Item1 = item1;
        m_Item2 = item2;
    }

    public T1 Item1
    {
        get { return m_Item1; }
    }

    public T2 Item2
    {
        get { return m_Item2; }
    }
};

/// <summary>
/// 简单的范型数组
/// </summary>
/// <typeparam name="T1">类型1</typeparam>
/// <typeparam name="T2">类型2</typeparam>
/// <typeparam name="T3">类型3</typeparam>
public class SimpleTuple<T1, T2, T3>
{
    /// <summary>
    /// Same rule as the pair: fixed at construction, read through getters only.
    /// </summary>
    private T1 m_Item1;
    private T2 m_Item2;
    private T3 m_Item3;

    public SimpleTuple(T1 item1, T2 item2, T3 item3)
    {
        m_Item1 = item1;
        m_Item2 = item2;
        m_Item3 = item3;
    }

    public T1 Item1
    {
        get { return m_Item1; }
    }

    public T2 Item2
    {
        get { return m_Item2; }
    }

    public T3 Item3
    {
        get { return m_Item3; }
    }
};
