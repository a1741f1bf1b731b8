/*
 * Base type whose virtual GetId returns 0 unless a subclass overrides it.
 */
using UnityEngine;
using PG;

/// <summary>
/// 物品基类
/// </summary>

public class DataBase
{
    public DataBase()
    {
    }

    public virtual int GetId()
    {
        return 0;
    }
}
