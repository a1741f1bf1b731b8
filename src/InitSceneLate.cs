/*
 * On its first Update, runs Common.GCCollect only if InitSceneLateGC is already true, then sets
 * that flag, so the very first instance skips the collection and later ones perform it.
 */
using UnityEngine;

public class InitSceneLate : MonoBehaviour
{
    bool _init;
	void Start ()
    {
	}

    private void Update()
    {
        // _init limits this to one run for each component instance.
        if (_init == false)
        {
            if (GameRunningData.Instance.InitSceneLateGC)
            {
                Common.GCCollect();
            }
            GameRunningData.Instance.InitSceneLateGC = true;
            _init = true;
        }
    }
}
