/*
 * Contracts that the integrating side implements for the collect client: an offline request cache,
 * a request runner that reports through success and fail callbacks, a source for the host URL, and
 * the environment choice.
 */
using System;
using UnityEngine;

// 接入者实现，断网缓存
public interface IPGCollectCache
{
    /// <summary>
    /// The argument is the send step: it receives the cached payload text plus the success and fail
    /// handlers to call when done.
    /// </summary>
    void SummitCachedData(Action<string, Action<string>, Action<string>> _summitLogic);

    void CacheRequest (PG_COLLECT_OPC _opc, long _ticks ,string _cachedDataStr);

    void ClearRequest (PG_COLLECT_OPC _opc, long _ticks);

}

// 接入者实现，在RESTRequset的WWW基础上集成回调拦截，错误信息主体则算success,异常则算fail
public interface IRequest
{
    bool IsNetReachable {get;}
    void RequestServer (WWW _www, Action<string> _successCallBack, Action<string> _failCallBack);

}
// 接入者实现，自定义Config,例：ScriptableObject
public interface IPGCollectConfig
{
    // host url
    string Url { get; }

}
public enum PG_COLLECT_ENV
{
    PRD,//正式环境
    TEST// 测试环境
    }
