/*
 * A ScriptableObject asset that supplies the collect service endpoint. Url joins the server base
 * address from ServerPathTool, the serialized version and the lower-cased environment name into
 * one string, and caches the result in url on the first read.
 */
using System;
using UnityEngine;

// 大数据服务接口相关配置
public class PGCollectConfig : ScriptableObject , IPGCollectConfig{
    #region Private SerializeField Fields
    [SerializeField]
	public PG_COLLECT_ENV _pgCollectEnv;
    #endregion

    #region Private Fields
    //总URL
    protected string url;

    [SerializeField]
    private string _pgCollectVersion = "1.0";
    #endregion

    #region Public Properties

    protected string pgCollectUrl
	{
		get
		{
            return Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.PG_COLLECT);
		}
	}


	protected string pgCollectVersion
	{
		get
		{ 
			return _pgCollectVersion;
		}
	}


	protected PG_COLLECT_ENV pgCollectEnv
	{
		get
		{
			return _pgCollectEnv;
		}
	}
	/// <summary>
	/// 总URL
	/// </summary>
	public string Url
	{
		get
		{
			if (string.IsNullOrEmpty(url))
            {
                // Example: base "B", version "1.0" and PRD give "B1.0/prd/index.php". No separator
                // is added after the base, so the base must end with one. Because the result is
                // cached, later changes to the version or environment do not change Url.
                url = pgCollectUrl + pgCollectVersion + '/' + pgCollectEnv.ToString().ToLower() + "/index.php";
            }
			return url;
		}
	}
    #endregion
}
