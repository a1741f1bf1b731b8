using UnityEngine;

/// <summary>
/// A MonoBehaviour with one instance: instance finds the scene's component, or puts one on a new
/// object named after the type that outlives scene loads, and runs Init once when it first resolves it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
                if (_instance == null)
                {
                    // the singleton's object outlives scene loads
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                MonoSingleton<T> singleton = _instance as MonoSingleton<T>;
                if (singleton != null)
                {
                    singleton.Init();
                }
            }
            return _instance;
        }
    }

    public virtual void Init()
    {
    }
}
