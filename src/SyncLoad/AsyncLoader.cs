/*
 * Loads assets from Resources asynchronously on a persistent singleton. LoadObject rejects
 * AssetBundle requests and starts a coroutine. The coroutine waits one frame, polls a
 * Resources.LoadAsync request each frame until it is done, then hands the asset, possibly null, to
 * the request's callback.
 */
using System.Collections;

namespace SyncLoad
{
    public class AsyncLoader : MonoSingleton<AsyncLoader>
    {
        public override void Init()
        {
            if (UnityEngine.Application.isPlaying)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// 异步加载Object
        /// </summary>
        public void LoadObject(LoadRequest _loadobj)
        {
            // Such requests are only logged and never get a callback.
            if(_loadobj.param.assetType == typeof(UnityEngine.AssetBundle))
            {//不能使用Resource.Load 加载AssetBundle
                UnityEngine.Debug.LogError("ResourcesLoad Error: Type is AssetBundle!!");
                return;
            }

            StartCoroutine(loadObject(_loadobj));
        }

        IEnumerator loadObject(LoadRequest _loadobj)
        {
            yield return StartCoroutine(doLoadFromFile(_loadobj));
        }

        IEnumerator doLoadFromFile(LoadRequest _req)
        {
            yield return null;

            UnityEngine.ResourceRequest resourceRequest = UnityEngine.Resources.LoadAsync(_req.param.info, _req.param.assetType);
            while (resourceRequest.isDone == false)
            {
                yield return null;
            }

            _req.DoCallBack(resourceRequest.asset);

            yield return true;
        }
    }
}
