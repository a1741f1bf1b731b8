using System;
using System.Reflection;

/// <summary>
/// Core.Singleton&lt;T&gt;.Instance reaches the one instance of a manager: the instance of a
/// Singleton&lt;T&gt; class, or of a class with its own static Instance (ProxyUser).
/// </summary>
public static class Core
{
    public static class Singleton<T> where T : class, new()
    {
        private static readonly Func<T> _get = _find();
        private static T _own;

        public static T Instance
        {
            get
            {
                if (_get != null)
                {
                    return _get();
                }
                if (_own == null)
                {
                    _own = new T();
                }
                return _own;
            }
        }

        private static Func<T> _find()
        {
            PropertyInfo p = typeof(T).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (p != null && p.CanRead && typeof(T).IsAssignableFrom(p.PropertyType))
            {
                return (Func<T>)Delegate.CreateDelegate(typeof(Func<T>), p.GetGetMethod());
            }
            return null;
        }
    }
}
