/*
 * Network request contract: Init supplies a serializer and a persistent MonoBehaviour, and
 * RequestServer sends a WWW with optional string callbacks for success and failure.
 */
using System;
using UnityEngine;

public interface IRequest
{
	void Init(ISerialize _serialize, MonoBehaviour _persistMonoBehaviour);
	bool IsNetReachable { get; }
	void RequestServer(WWW _www, Action<string> _successCallBack = null, Action<string> _failCallBack = null);
}
