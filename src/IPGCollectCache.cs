/*
 * Caches collect requests keyed by opcode and ticks and clears them. Later it submits cached data
 * through a caller-supplied function that takes the data string and two string callbacks.
 */
using System;

public interface IPGCollectCache
{
	void CacheRequest(PG_COLLECT_OPC _opc, long _ticks, string _cachedDataStr);
	void ClearRequest(PG_COLLECT_OPC _opc, long _ticks);
	void SummitCachedData(Action<string, Action<string>, Action<string>> _summitLogic);
}
