using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 配置表扩展: row lookups by id over any table list. A row's id is its Id property or field,
/// else its GetId() (DataBase rows); an item id is its ItemId (or ItemID) column.
/// </summary>
public static class Ex
{
    /// <summary>
    /// The first row whose id is id, or null (default) when there is none.
    /// </summary>
    public static T GetObject<T>(this IList<T> lst, int id)
    {
        if (lst == null)
        {
            return default(T);
        }
        Func<T, int> getId = RowKey<T>.Id;
        if (getId == null)
        {
            Debug.LogError("Ex.GetObject: " + typeof(T).Name + " has no Id");
            return default(T);
        }
        for (int i = 0, count = lst.Count; i < count; i++)
        {
            T row = lst[i];
            if (row != null && getId(row) == id)
            {
                return row;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Lookup by an enum id (AttrModRelation rows are keyed by their AttrSubModType).
    /// </summary>
    public static T GetObject<T>(this IList<T> lst, Enum id)
    {
        if (id == null)
        {
            return default(T);
        }
        return GetObject(lst, Convert.ToInt32(id));
    }

    /// <summary>
    /// The first row whose ItemId is itemId (a full-hero item gives its card row), or null.
    /// </summary>
    public static T GetObjectByItemId<T>(this IList<T> lst, int itemId)
    {
        if (lst == null)
        {
            return default(T);
        }
        Func<T, int> getItemId = RowKey<T>.ItemId;
        if (getItemId == null)
        {
            return default(T);
        }
        for (int i = 0, count = lst.Count; i < count; i++)
        {
            T row = lst[i];
            if (row != null && getItemId(row) == itemId)
            {
                return row;
            }
        }
        return default(T);
    }

    /// <summary>
    /// The card an item stands for: a card's fragments are counted under the card's own id, and a
    /// full-hero item names its card through ItemId.
    /// </summary>
    public static CardData GetCardDataByItemID(this IList<CardData> lst, int itemId)
    {
        CardData data = GetObject(lst, itemId);
        if (data == null)
        {
            data = GetObjectByItemId(lst, itemId);
        }
        return data;
    }

    /// <summary>
    /// The fragment (card) id an item stands for, or -1.
    /// </summary>
    public static int GetSuiPianIDByItemId(this IList<CardData> lst, int itemId)
    {
        CardData data = GetCardDataByItemID(lst, itemId);
        return data == null ? -1 : data.Id;
    }

    public static bool Contains<T>(IList<T> lst, int id)
    {
        return lst != null && GetObject(lst, id) != null;
    }

    public static bool Contains<T>(IList<T> lst, string id)
    {
        int value;
        return id != null && int.TryParse(id.Trim(), out value) && Contains(lst, value);
    }

    public static bool Contains(int[] arr, int value)
    {
        return arr != null && Array.IndexOf(arr, value) >= 0;
    }

    /// <summary>
    /// Table text to enum: a member name or its number. Text that names nothing gives the default
    /// value and an error in the log.
    /// </summary>
    public static T Convert2EnumType<T>(this string str) where T : struct
    {
        T result;
        if (str != null)
        {
            string s = str.Trim();
            if (Enum.TryParse<T>(s, false, out result) || Enum.TryParse<T>(s, true, out result))
            {
                return result;
            }
        }
        Debug.LogError("Convert2EnumType: '" + str + "' is not a " + typeof(T).Name);
        return default(T);
    }

    private static class RowKey<T>
    {
        public static readonly Func<T, int> Id = _build(new[] { "Id", "ID" }, true);
        public static readonly Func<T, int> ItemId = _build(new[] { "ItemId", "ItemID" }, false);

        private static Func<T, int> _build(string[] names, bool useGetId)
        {
            foreach (string name in names)
            {
                for (Type t = typeof(T); t != null && t != typeof(object); t = t.BaseType)
                {
                    PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (p != null && p.CanRead && p.GetIndexParameters().Length == 0)
                    {
                        if (p.PropertyType == typeof(int) && !typeof(T).IsValueType)
                        {
                            return (Func<T, int>)Delegate.CreateDelegate(typeof(Func<T, int>), p.GetGetMethod());
                        }
                        return row => _toInt(p.GetValue(row, null));
                    }
                    FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (f != null)
                    {
                        return row => _toInt(f.GetValue(row));
                    }
                }
            }
            if (useGetId)
            {
                MethodInfo m = typeof(T).GetMethod("GetId", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (m != null && m.ReturnType == typeof(int))
                {
                    return row => (int)m.Invoke(row, null);
                }
                // A row with no Id member is keyed by its one "...Id" member (AttrModRelation.ModuleId).
                MemberInfo only = null;
                int count = 0;
                foreach (MemberInfo member in typeof(T).GetMembers(BindingFlags.Public | BindingFlags.Instance))
                {
                    if ((member is PropertyInfo || member is FieldInfo) && member.Name.EndsWith("Id", StringComparison.Ordinal))
                    {
                        only = member;
                        count++;
                    }
                }
                if (count == 1)
                {
                    PropertyInfo op = only as PropertyInfo;
                    FieldInfo of = only as FieldInfo;
                    if (op != null && op.CanRead && op.GetIndexParameters().Length == 0)
                    {
                        return row => _toInt(op.GetValue(row, null));
                    }
                    if (of != null)
                    {
                        return row => _toInt(of.GetValue(row));
                    }
                }
                // Else by its first column, the key the table rows declare first (ActionBeHitSiftData.SiftType).
                foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (p.PropertyType == typeof(int) && p.CanRead && p.GetIndexParameters().Length == 0)
                    {
                        return row => _toInt(p.GetValue(row, null));
                    }
                    break;
                }
            }
            return null;
        }

        private static int _toInt(object value)
        {
            if (value is int)
            {
                return (int)value;
            }
            if (value is EncryptInt)
            {
                return (EncryptInt)value;
            }
            if (value is Enum)
            {
                return Convert.ToInt32(value);
            }
            string s = value as string;
            if (s != null)
            {
                int i;
                return int.TryParse(s.Trim(), out i) ? i : int.MinValue;
            }
            if (value is IConvertible && !(value is bool))
            {
                try
                {
                    return Convert.ToInt32(value);
                }
                catch (Exception)
                {
                }
            }
            return int.MinValue;
        }
    }
}
