/*
 * Reuses GameObjects keyed by resource path. BorrowResource tries DontDestroyOnLoadScript first,
 * then takes the newest live object from the path's list, and only then loads the asset through
 * GameRunningData and instantiates it. ReturnResource puts an object back, deactivating and
 * reparenting it, or destroys it when CanRecycle is off. Init must run before borrowing, returning
 * or checking, because it creates the dictionary those methods use.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : Singleton<PoolManager>
{
	
	private Dictionary<string, List<GameObject>> _poolDic;
    public bool CanRecycle = true;  //是否回收GameObject
 	public bool _destroy;

	public Transform m_PoolObjRoot;

	public override void Init ()
    {
		if (_poolDic == null)
		{
			_poolDic = new Dictionary<string, List<GameObject>>();
		}
	}	
	
	/// <summary>
	/// 借资源(可进DontDestroyOnLoad)
	/// </summary>
	/// <param name="path"></param>
	/// <returns></returns>
	public GameObject BorrowResource(string path,int advanceLv = 0,CacheResType advTag = CacheResType.None, bool addInstance = true)
	{
		GameObject prefab = null;

		if (string.IsNullOrEmpty(path)) {
			return null;
		}
		
		if(DontDestroyOnLoadScript.Instance != null)
		{
			GameObject tempGo = DontDestroyOnLoadScript.Instance.BorrowPoolObj(path);
			if 	(tempGo != null)
				return tempGo;
		}

		UnityEngine.Object asset = null;
		if (_poolDic.ContainsKey(path))
		{
			List<GameObject> poolList = _poolDic[path];
			if (poolList != null)
			{
				// Walks from the end and removes every entry it visits, so destroyed objects,
				// which compare equal to null, are discarded along the way. For [A, destroyed B],
				// B is dropped and A is returned.
				for (int i = poolList.Count - 1; i >= 0; i--)
				{
					prefab = poolList[i];
					poolList.RemoveAt(i);
					if (prefab != null)
					{
						if (prefab.activeSelf == false) prefab.SetActive(true);
						return prefab;
					}
				}
			}
		}

		if (prefab == null)
		{
		 	asset = GameRunningData.Instance.Load(path, advTag);

			if (asset == null) 
			{
				return null;
			}
            // A fresh instance; its name is stripped of the (Clone) suffix below so it matches the
            // prefab's name.
            prefab = UnityEngine.Object.Instantiate(asset) as GameObject;
			//消除Clone
            prefab.name = prefab.name.Replace("(Clone)", string.Empty);
        }
		if(prefab != null && (prefab.activeSelf == false))
		{
			prefab.SetActive(true);
		}

		return prefab;
	}

	/// <summary>
	/// 还GameObject资源
	/// </summary>
	/// <param name="path"></param>
	/// <param name="go"></param>
	public void ReturnResource(string path, GameObject go,bool hide = true)
	{
		if (go == null || string.IsNullOrEmpty(path))
			return;
		//若不需回收，直接销毁
		if (!CanRecycle)
		{
			UnityEngine.Object.Destroy(go);
			return;
		}

		
			// A path's list is created on its first return, so no path needs to be registered in
			// advance.
			if (!_poolDic.ContainsKey(path))
			{
				_poolDic.Add(path,new List<GameObject>());
			}
			
			_poolDic[path].Add(go);
	
			if (hide)
				go.gameObject.SetActive(false);
				
			if(m_PoolObjRoot != null)
				go.transform.parent = m_PoolObjRoot;
	}
	
	/// <summary>
    ///  对象池中是否存在对象，若存在返回true
	/// </summary>
	/// <param name="path"></param>
	/// <returns></returns>
	public bool IsHaveResource(string path)
	{
		GameObject prefab = null;
		// Only looks for a live entry and, unlike BorrowResource, removes nothing.
		if (_poolDic.ContainsKey(path))
		{
			List<GameObject> poolList = _poolDic[path];
			if (poolList != null)
			{
				for (int i = poolList.Count - 1; i >= 0; i--)
				{
					prefab = poolList[i];
					if (prefab != null)
					{
						return true;
					}
				}
			}
		}

		return false;
	}
	
	
	
	/// <summary>
	/// 清空对象池
	/// </summary>
	public void Clear()
	{
		m_PoolObjRoot = null;

		// Drops the lists without destroying their objects. With the root cleared, returned
		// objects keep their parent until m_PoolObjRoot is set again.
		_poolDic.Clear();
		if(DontDestroyOnLoadScript.Instance != null)
		{
			DontDestroyOnLoadScript.Instance.ReturnAllPoolObjs();
		}
	}
	
	//测试用的池里包含的对象
	public void ShowPoolContent()
	{
		string str = string.Empty;
		
		if (_poolDic == null || _poolDic.Count == 0)
			str = string.Empty;
		else
		{
			foreach (KeyValuePair<string, List<GameObject>> pair in _poolDic)
			{
				if(pair.Value.Count != 0)
				str += "path: " +  pair.Key + "\t count: " + pair.Value.Count + "\n";

			}
		}
	
        PG.PGDebug.LogError("对象池内内容为:\n" + str);
	}

}
