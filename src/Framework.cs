using System.Collections.Generic;

/// <summary>
/// 框架: Data.Ex finds table rows by id; SceneName names the scenes.
/// </summary>
public static class Framework
{
    public static class Data
    {
        public static class Ex
        {
            public static T GetObject<T>(IList<T> lst, int id)
            {
                return global::Ex.GetObject(lst, id);
            }
        }
    }

    public static class SceneName
    {
        public const global::SceneName Level = global::SceneName.Level;
    }
}
