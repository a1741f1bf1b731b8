/*
 * Provides one lazily created CourtineManager component through the Instance getter, reusing a
 * cached reference or a scene object named CourtineManager before creating a new one.
 */
using UnityEngine;

public class CourtineManager : MonoBehaviour
{
    private static CourtineManager instance;
    //单例模式的实现
    public static CourtineManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject prefab = GameObject.Find("CourtineManager");
                if (prefab)
                {
                    instance = prefab.GetComponent<CourtineManager>();  //获得第一个这类的实例
                    if (instance == null)
                    {
                        instance = prefab.AddComponent<CourtineManager>();
                    }
                }
                else
                {
                    prefab = new GameObject("CourtineManager");
                    instance = prefab.AddComponent<CourtineManager>();
                    // Only a newly created object is marked to survive scene loads; a found scene
                    // object keeps its normal lifetime.
                    DontDestroyOnLoad(prefab);
                }
            }
            return instance;
        }
    }
}
