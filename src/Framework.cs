using System.Collections.Generic;

/// <summary>
/// Names some files reach through "Framework.": Framework.Data.Ex (the table lookups) and
/// Framework.SceneName (the scene names).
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
