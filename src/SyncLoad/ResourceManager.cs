/*
 * Loads assets by path and shares each load among all callers. Each path gets one ResourceTask
 * stored in ResourceCacheManager. Async callers queue on that task while it loads, and the shared
 * resourceLoadCallback finds the task by the request's info path and delivers the result to every
 * queued caller. Paths found in the bundle table load through AssetBundleManager; other paths load
 * from Resources, through AsyncLoader or Resources.Load. The cache keeps a least-recently-used
 * list with a fixed capacity for each category. Eviction only retags a task as None, and Clear
 * later drops every entry tagged None.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace SyncLoad
{
    public class ResLoadHudParams : ResLoadParams
    {
        /// <summary>
        /// LoadHud fills these HUD options, and they travel with the request to the load callback.
        /// </summary>
        public Callback<HudBase, HudType, string, Callback<HudBase>> callBack;
        public HudType hudType;
        public bool force;
        public string hudName;
        public Callback<HudBase> openCallBack;
    }

    /// <summary>
    /// 使用该类加载非prefab资源
    /// </summary>
    public class ResLoadGameObjectParams : ResLoadParams
    {
        //回传object
        public Callback<UnityEngine.Object> callBack;
    }

    public class ResourceManager : Singleton<ResourceManager>
    {
        public override void Init()
        {
            MonoSingleton<AsyncLoader>.instance.Init();
            CacheManager.Init();
        }

        class TaskParam
        {
            public ResLoadDelegate mCallback;
            public ResLoadParams mParam;
        }

        /// <summary>
        /// One task per resource path, holding the loaded object or a failure flag and the
        /// callbacks waiting for it. A null mObject with mFailed false means the load is still
        /// running.
        /// </summary>
        class ResourceTask
        {
            public string mResPath;
            public UnityEngine.Object mObject;
            public ResLoadParams mParam;

            public bool mFailed;
            List<TaskParam> tasks = new List<TaskParam>();

            public int TaskCount
            {
                get { return tasks.Count; }
            }

            public void AddCallback(ResLoadDelegate _callback, ResLoadParams _param)
            {
                // Null callbacks are ignored, so synchronous loads create tasks with no waiters.
                if (_callback == null)
                {
                    return;
                }

                var task = new TaskParam { mCallback = _callback, mParam = _param };
                tasks.Add(task);
            }

            public void OnLoadFinished(UnityEngine.Object _obj)
            {
                mObject = _obj;

                // A null result marks the task as failed for good. Later requests for the same
                // path get null at once instead of a retry.
                if (mObject == null)
                {
                    mFailed = true;
                }

                for (int i = 0; i < tasks.Count; i++)
                {
                    var task = tasks[i];

                    if (task.mCallback != null)
                    {
                        // Callbacks run in the order they were added. Outside the editor each call
                        // is wrapped, so a throwing callback is logged and the rest still run. In
                        // the editor an exception propagates and ends the loop.
                        if (UnityEngine.Application.isEditor)
                        {
                            task.mCallback(task.mParam, mObject);
                        }
                        else
                        {
                            try
                            {
                                task.mCallback(task.mParam, mObject);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError(task.mCallback.Method.Name + "\n" + e.Message + "\n" + e.StackTrace);
                            }
                        }
                    }
                }

                // Callbacks are run once only. Requests that arrive after completion are served
                // from mObject by _HandleResourceTask.
                tasks.Clear();
            }

        }

        #region Cache
        /// <summary>
        /// m_ResourceDB maps each path to a linked-list node. Nodes of any category other than None
        /// also sit in their category's list, where First is the least recently used.
        /// </summary>
        private class ResourceCacheManager
        {
            public ResourceCacheManager()
            {
                m_ResourceDB = new Dictionary<string, LinkedListNode<ResourceTask>>();
                m_LRUCacheDic = new Dictionary<CacheResType, LinkedList<ResourceTask>>();
                // A value of -1 means no limit, so Resistent entries are never evicted. For
                // example, Hero holds 6, and adding a seventh evicts the least recently used Hero
                // entry.
                m_CacheResCountDic = new Dictionary<CacheResType, int>()
                {
                    { CacheResType.Resistent, -1 },
                    { CacheResType.Hero, 6 },
                    { CacheResType.Adventure, 6 },
                    { CacheResType.WuLinDaHui, 3 },
                    { CacheResType.HuaShanLunJian, 3 },
                    { CacheResType.CaveRush, 1 },
                    { CacheResType.WuGong, 3 },
                    { CacheResType.HeroCard_Simple, 20 },
                    { CacheResType.FixedObj, 30 },
                    { CacheResType.Hud, 5 },
                    { CacheResType.Fx, 30 },
                };
            }

            public void Init()
            {
            }

            public ResourceTask Get(string key)
            {
                LinkedListNode<ResourceTask> go = null;

                if (m_ResourceDB.TryGetValue(key, out go))
                {
                    // Hits in LRU categories move to the end of their list. This check also keeps
                    // evicted nodes, which are tagged None and belong to no list, away from
                    // _RefreshNode, which reads node.List.
                    if (go.Value.mParam.cacheResType != CacheResType.None && go.Value.mParam.cacheResType != CacheResType.Resistent)
                        _RefreshNode(go);
                    return go.Value;
                }

                return null;
            }

            public void Add(string key, ResourceTask resTask)
            {
                // A duplicate key is ignored and the first task is kept.
                if (!m_ResourceDB.ContainsKey(key))
                {
                    LinkedListNode<ResourceTask> go = new LinkedListNode<ResourceTask>(resTask);
                    m_ResourceDB.Add(key, go);

                    CacheResType cacheResType = resTask.mParam.cacheResType;
                    if (cacheResType != CacheResType.None)
                    {
                        if (m_LRUCacheDic.ContainsKey(cacheResType) && m_CacheResCountDic[cacheResType] != -1 && m_LRUCacheDic[cacheResType].Count >= m_CacheResCountDic[cacheResType])//超出缓存个数，开始淘汰最久没使用的
                        {
                            // The evicted node is retagged None, which writes into its shared
                            // ResLoadParams, and unlinked. It stays in m_ResourceDB until Clear,
                            // so Get still returns it.
                            _RemoveNode(m_LRUCacheDic[cacheResType].First, true);
                        }

                        _AddNode(go);
                    }
                }
            }

            public void Clear()
            {
                StringBuilder sb = new StringBuilder();
                List<string> noneTypeList = new List<string>();
                foreach (var pair in m_ResourceDB)
                {
                    sb.Append(pair.Key + ':' + pair.Value.Value.mParam.cacheResType.ToString() + "\n");
                    // Only entries tagged None are removed, including evicted ones; LRU and
                    // Resistent entries stay.
                    if (pair.Value.Value.mParam.cacheResType == CacheResType.None)
                        noneTypeList.Add(pair.Key);
                }

                foreach (string noneTypeKey in noneTypeList)
                {
                    // Releasing the object reference first lets Resources.UnloadUnusedAssets free
                    // the asset. A full GC follows.
                    m_ResourceDB[noneTypeKey].Value.mObject = null;
                    m_ResourceDB.Remove(noneTypeKey);
                }

                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }

            private void _RefreshNode(LinkedListNode<ResourceTask> node)
            {
                // A node that is already last is already the most recent. Any other node is
                // unlinked and appended.
                if (node.List.Last == node)
                    return;

                _RemoveNode(node);
                _AddNode(node);
            }

            private void _RemoveNode(LinkedListNode<ResourceTask> node, bool clearCacheResType = false)
            {
                if (clearCacheResType)
                    node.Value.mParam.cacheResType = CacheResType.None;
                node.List.Remove(node);
            }

            private void _AddNode(LinkedListNode<ResourceTask> node)
            {
                CacheResType cacheResType = node.Value.mParam.cacheResType;

                // Category lists are created the first time a node of that category is added.
                if (!m_LRUCacheDic.ContainsKey(cacheResType))
                {
                    m_LRUCacheDic.Add(cacheResType, new LinkedList<ResourceTask>());
                }

                m_LRUCacheDic[cacheResType].AddLast(node);
            }

            private Dictionary<string, LinkedListNode<ResourceTask>> m_ResourceDB = null;
            private Dictionary<CacheResType, LinkedList<ResourceTask>> m_LRUCacheDic;   //根据缓存资源类型分
            private Dictionary<CacheResType, int> m_CacheResCountDic;
        }

        /// <summary>
        /// 缓存管理器
        /// </summary>
        private ResourceCacheManager m_CacheManager = new ResourceCacheManager();

        private ResourceCacheManager CacheManager
        {
            get { return m_CacheManager; }
        }
        #endregion

        #region Public
        public UnityEngine.Object GetCachedObj(string resPath)
        {
            // Returns null on a miss or while the load is still running. A hit also counts as a
            // use for the LRU order.
            var resTask = CacheManager.Get(resPath);
            if (resTask == null) return null;
            return resTask.mObject;
        }

        public void Clear()
        {
            CacheManager.Clear();
        }

        private void addTask(ResLoadParams loadParam)
        {
            SimpleTuple<string, string> abNameAndAssetName;
            // Bundle-table paths load from their bundle, with the bundle name lower-cased, and
            // every other path goes to Resources through AsyncLoader. Both routes finish in
            // resourceLoadCallback, which looks up the task by param.info, so info must equal the
            // path the task was cached under.
            if (AssetBundleManager.TryGetAssetBundleInfoByPath(loadParam.info, out abNameAndAssetName))//通过配置表能找到对应的Bundle和asset
            {
                loadParam.bundleName = abNameAndAssetName.Item1.ToLower();
                loadParam.assetName = abNameAndAssetName.Item2;
                LoadRequest request = new LoadRequest(loadParam, resourceLoadCallback);
                MonoSingleton<AssetBundleManager>.instance.StartCoroutine(MonoSingleton<AssetBundleManager>.instance.LoadObjectAsync(request));
            }
            else
            {
                MonoSingleton<AsyncLoader>.instance.LoadObject(new LoadRequest { param = loadParam, callbackFunc = resourceLoadCallback });
            }
        }

        //addTask不能判断加载失败  由API接口返回加载失败
        private T addTaskSync<T>(ResLoadParams param) where T : UnityEngine.Object
        {
            SimpleTuple<string, string> abNameAndAssetName;
            if (AssetBundleManager.TryGetAssetBundleInfoByPath(param.info, out abNameAndAssetName))//通过配置表能找到对应的Bundle和asset
            {
                param.bundleName = abNameAndAssetName.Item1.ToLower();
                param.assetName = abNameAndAssetName.Item2;
                LoadRequest loadReq = new LoadRequest(param, resourceLoadCallback);
                return AssetBundleManager.LoadObjectSync<T>(loadReq);
            }
            else
            {
                // This branch returns the asset directly and also runs the callback. The callback
                // completes the cached task, so later async requests for the path are served from
                // the cache.
                T asset = Resources.Load<T>(param.info);
                LoadRequest loadReq = new LoadRequest(param, resourceLoadCallback);
                loadReq.DoCallBack(asset);
                return asset;
            }
        }

        private void _HandleResourceTask(string resPath, ResLoadDelegate _callbackFunc, ResLoadParams param)
        {
            // A finished task, whether loaded or failed, calls back at once with the cached
            // result, which is null after a failure. A task still loading queues the callback. A
            // missing task is created, cached and started, so concurrent requests for one path
            // trigger a single load whose params come from the first request.
            ResourceTask resTask = CacheManager.Get(resPath);
            if (resTask != null)
            {
                if (resTask.mObject != null || resTask.mFailed)
                {
                    if (UnityEngine.Application.isEditor)
                    {
                        _callbackFunc(param, resTask.mObject);
                    }
                    else
                    {
                        try
                        {
                            _callbackFunc(param, resTask.mObject);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(_callbackFunc.Method.Name + "\n" + e.Message + "\n" + e.StackTrace);
                        }
                    }
                }
                else
                {
                    resTask.AddCallback(_callbackFunc, param);
                }
            }
            else
            {
                ResourceTask task = new ResourceTask() { mResPath = resPath, mParam = param };
                task.AddCallback(_callbackFunc, param);
                CacheManager.Add(resPath, task);
                addTask(param);
            }
        }
        #endregion

        #region Loading Resource
        public void LoadResource(string _path, ResLoadDelegate _cb, ResLoadParams _param)
        {
            LoadResource(_path, _cb, _param, typeof(UnityEngine.Object));
        }

        public void LoadResource(string _path, ResLoadDelegate _cb, ResLoadParams _param, Type _type)
        {
            // A null callback returns without loading anything.
            if (_cb == null)
            {
                return;
            }

            _HandleResourceTask(_path, _cb, _param);
        }

        /// <summary>
        /// 只加载bundle里的资源路径  只能加载ngui的prefab，不能实例化Loadmeterial的gameobj
        /// 以后不要在加载前获取asset了，若加载bundle没有，会打印发现没资源的错误。（还有计算不准，后端改表。。等等好多烦恼）
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public T LoadBundleResourceSync<T>(string path, ResourceType resType = ResourceType.None) where T : UnityEngine.Object
        {
            string resPath = path;
            if (resType != ResourceType.None)
            {
                // With a resource type, the path is converted to its bundle path, which then
                // serves as both the cache key and info.
                resPath = AssetBundleManager.Convert2AssetBundlePath(path, resType);
            }
            ResLoadParams resLoadParam = new ResLoadParams() { info = resPath };
            return LoadBundleResourceSync<T>(resPath, resLoadParam);
        }

        public T LoadBundleResourceSync<T>(string path, ResLoadParams param) where T : UnityEngine.Object
        {
            //1. 加载bundle
            //2. 通过bundle加载资源

            //在缓存管理器检查是否存在
            #region 不加载直接返回缓存的Res
            ResourceTask go = CacheManager.Get(path);
            // A cached success is returned cast to T, which gives null if the type differs. A
            // cached failure, or a task still loading asynchronously, logs an error and returns
            // null.
            if (go != null)
            {
                if (go.mObject != null && !go.mFailed)
                {
                    return go.mObject as T;
                }
                else
                {
                    //缓存失败 return;
                    Debug.LogError("缓存的资源错误: " + path);
                    return null;
                }
            }
            #endregion

            // The task is cached before loading so the load callback can find it under the same
            // path.
            ResourceTask task = new ResourceTask() { mResPath = path, mParam = param };
            CacheManager.Add(path, task);
            return addTaskSync<T>(param);
        }
        #endregion
        #region Loading Special Resource
        public void LoadHud(string _objName, HudType _hudType, bool _force, Callback<HudBase, HudType, string, Callback<HudBase>> _callBack, Callback<HudBase> _openCallBack, ResLoadDelegate _callbackFunc, Type _type, string _hudName)
        {
            // HUD names are converted to bundle paths under the Hud resource type, which serve as
            // both the cache key and info.
            string resPath = AssetBundleManager.Convert2AssetBundlePath(_objName, ResourceType.Hud);
            ResLoadHudParams param = new ResLoadHudParams() { info = resPath, hudType = _hudType, force = _force, callBack = _callBack, openCallBack = _openCallBack, hudName = _hudName, assetType = _type };
            _HandleResourceTask(resPath, _callbackFunc, param);
        }
        #endregion

        #region Special Loading Help Function
        #region LoadIcon
        /// <summary>
        /// 加载iconGroup并且返回
        /// </summary>
        public void LoadIcon(string _path, IconLoadDelegate _ld)
        {
            LoadResource(_path, (_param, _obj) =>
            {
                // When _ld is null the arguments are not evaluated, including the GetComponent
                // lookup, but the load still happens.
                _ld?.Invoke((_obj as GameObject).GetComponent<UIAtlas>());
            }, new ResLoadParams() { info = _path });
        }

        /// <summary>
        /// 加载Icon并且设置到传入控件上
        /// </summary>
        public void LoadIcon(string _path, UISprite _spIcon, IconLoadDelegateToSprite _ld)
        {
            LoadResource(_path, (_param, _obj) =>
            {
                // Works like the other overload, and also passes the target sprite through to _ld.
                _ld?.Invoke((_obj as GameObject).GetComponent<UIAtlas>(), _spIcon);
            }, new ResLoadParams() { info = _path });
        }
        #endregion

        #region Load2dSprite
        public void Load2dSprite(string _path, ResLoadDelegate _ld)
        {
            LoadResource(_path, (_param, _obj) =>
            {
                _ld?.Invoke(_param, _obj);
            }, new ResLoadParams() { info = _path }, typeof(Sprite));
        }
        #endregion
        #endregion

        #region Callback
        private void resourceLoadCallback(ResLoadParams _param, UnityEngine.Object _obj)
        {
            // Shared completion for every load: it finds the task by _param.info and completes it,
            // which runs each queued callback. A missing task is only logged.
            ResourceTask resTask = CacheManager.Get(_param.info);
            if (resTask == null)
            {
                Debug.LogErrorFormat("", _param.info);
                return;
            }

            resTask.OnLoadFinished(_obj);
        }
        #endregion
    }
}
