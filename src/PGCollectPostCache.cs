/*
 * Keeps collect requests that could not be sent and persists them through the injected key-value
 * store under three keys: a key-to-payload map, an opcode list and a tick list. The constructor
 * loads what the last run left, merges in the older history set, moves the result into the history
 * keys and prepares one serialized payload array for SummitCachedData. A successful submit deletes
 * the history keys, while a failure leaves them for the next start. CacheRequest and ClearRequest
 * keep the live collections in step and rewrite all three keys after each change.
 */
using System;
using System.Collections.Generic;
using PGDebug = PG.PGDebug;

/// <summary>
/// 收集缓存 请求缓存
/// </summary>
public class PGCollectPostCache : IPGCollectCache {
	protected ISerialize serialize;
	protected IPlayerPrefs playerPrefs;

	/// <summary>
	/// Keys come from CollectKeyUtil.CachedKey(opcode, tick), and values are the payload strings.
	/// </summary>
	protected Dictionary<string, string> cachedMap;
	/// <summary>
	/// This list and cachedTickLst are parallel, so index i of each describes the same entry.
	/// </summary>
	protected List<PG_COLLECT_OPC> cachedOPCLst;
	protected List<long> cachedTickLst;

	/// <summary>
	/// A single serialized collection of payloads built at construction, set back to null after a
	/// successful submit.
	/// </summary>
	protected string cachedData2Sumbit;
	public PGCollectPostCache (ISerialize _serialize, IPlayerPrefs _playerPrefs)
	{
		serialize = _serialize;
		playerPrefs = _playerPrefs;
		// 读缓存
		cachedMap = serialize.DeserializeObject<Dictionary<string, string>> (playerPrefs.GetString ("cachedData", string.Empty));
		// When the stored map yields null, the else branch starts with empty collections instead.
		if (cachedMap != null) {
			cachedOPCLst = serialize.DeserializeObject<List<PG_COLLECT_OPC>> (playerPrefs.GetString ("cachedOPC", string.Empty));
			cachedTickLst = serialize.DeserializeObject<List<long>> (playerPrefs.GetString ("cachedTick", string.Empty));

			List<PG_COLLECT_OPC> tmpcachedOPCLst = serialize.DeserializeObject<List<PG_COLLECT_OPC>> (playerPrefs.GetString ("cachedOPCHistory", string.Empty));
			if (tmpcachedOPCLst != null) {
				var tmpcachedTickLst = serialize.DeserializeObject<List<long>> (playerPrefs.GetString ("cachedTickHistory", string.Empty));
				var tmpcachedMap = serialize.DeserializeObject<Dictionary<string, string>> (playerPrefs.GetString ("cachedDataHistory", string.Empty));
				for (int i = 0; i < tmpcachedOPCLst.Count; i++) {
					// A history entry is merged only if its opcode is not yet in the list. Once
					// one is added, later history entries with the same opcode are skipped.
					if (!cachedOPCLst.Contains (tmpcachedOPCLst [i])) {
						cachedOPCLst.Add (tmpcachedOPCLst [i]);
                        cachedTickLst.Add(tmpcachedTickLst [i]);

                        string exceptionKey = CollectKeyUtil.CachedKey(tmpcachedOPCLst [i], tmpcachedTickLst [i]);
						// Dictionary.Add throws if the key is already present, and the indexer
						// throws if the history map lacks the key for this opcode and tick pair.
						cachedMap.Add (exceptionKey, tmpcachedMap [exceptionKey]);
					}

				}
				tmpcachedMap.Clear ();
				tmpcachedOPCLst.Clear ();
				tmpcachedTickLst.Clear ();
			}

			// The live keys are dropped because their entries are now carried by the history keys
			// written below.
			playerPrefs.DeleteKey ("cachedData");
			playerPrefs.DeleteKey ("cachedOPC");
			playerPrefs.DeleteKey ("cachedTick");

			if(cachedMap.Count > 0){//有缓存数据
				playerPrefs.SetString ("cachedDataHistory", serialize.SerializeObject (cachedMap));
				playerPrefs.SetString ("cachedOPCHistory", serialize.SerializeObject (cachedOPCLst));
				playerPrefs.SetString ("cachedTickHistory", serialize.SerializeObject (cachedTickLst));

				// Only the payload values are serialized; keys, opcodes and ticks are not sent.
				cachedData2Sumbit = serialize.SerializeObject (cachedMap.Values);

                // The in-memory cache restarts empty for this session. The history keys hold the
                // data until a submit succeeds.
                cachedMap.Clear();
                cachedOPCLst.Clear();
                cachedTickLst.Clear();
            }
		} else {
			cachedMap = new Dictionary<string, string> ();
			cachedOPCLst = new List<PG_COLLECT_OPC> ();
			cachedTickLst = new List<long> ();
		}


	}












	// 检查缓存数据提交，提交成功，则重置所有数据
	public void SummitCachedData (Action<string,Action<string>,Action<string>> _summitLogic)
	{

		// Does nothing when nothing was loaded at startup, or after an earlier submit has
		// succeeded.
		if (!string.IsNullOrEmpty (cachedData2Sumbit)) {
			if (_summitLogic != null) {
				_summitLogic (cachedData2Sumbit, onsummitCachedDataSuccess, onsummitCachedDataFail);
			}
		}
	}

	protected void onsummitCachedDataSuccess (string _successParam)
	{
		PGDebug.LogError ("onsummitCachedDataSuccess");
		// Only the history keys are removed. Entries cached by CacheRequest during this run stay
		// under the live keys.
		playerPrefs.DeleteKey ("cachedDataHistory");
		playerPrefs.DeleteKey ("cachedOPCHistory");
		playerPrefs.DeleteKey ("cachedTickHistory");
		cachedData2Sumbit = null;
	}

	protected void onsummitCachedDataFail (string _failParam)
	{
		PGDebug.LogError ("onsummitCachedDataFail: " + _failParam);
	}

	public void CacheRequest (PG_COLLECT_OPC _opc, long _ticks, string _cachedDataStr)
	{
		// For a non-IAP opcode only the newest request is kept: caching tick 200 after tick 100
		// removes key "100"+op and overwrites the tick at the same index. IAP requests go into the
		// map only and are never added to the lists.
		if (_opc != PG_COLLECT_OPC.OPC_IAP) {
			int tmpIndex = cachedOPCLst.IndexOf (_opc);
			if (tmpIndex != -1) {
				cachedMap.Remove (CollectKeyUtil.CachedKey (_opc, cachedTickLst [tmpIndex]));
				cachedTickLst [tmpIndex] = _ticks;
			} else {
                cachedOPCLst.Add (_opc);
				cachedTickLst.Add (_ticks);
			}
		}
        // Throws on a duplicate key, such as the same opcode and tick cached twice.
        cachedMap.Add (CollectKeyUtil.CachedKey (_opc, _ticks), _cachedDataStr);

            playerPrefs.SetString ("cachedData", serialize.SerializeObject (cachedMap));
        playerPrefs.SetString ("cachedOPC", serialize.SerializeObject (cachedOPCLst));
        playerPrefs.SetString ("cachedTick", serialize.SerializeObject (cachedTickLst));
	}

	public void ClearRequest (PG_COLLECT_OPC _opc, long _ticks)
	{
		// Both opcode and tick must match. After a newer tick has replaced an entry, clearing with
		// the old tick finds nothing and only rewrites the stored keys.
		string key = CollectKeyUtil.CachedKey (_opc, _ticks);
		if (cachedMap.ContainsKey (key)) {
			cachedMap.Remove (key);
		}
		for (int i = 0; i < cachedTickLst.Count; i++) {
			if (cachedOPCLst [i] == _opc && cachedTickLst [i] == _ticks) {
                cachedOPCLst.RemoveAt(i);
                cachedTickLst.RemoveAt (i);
				break;
			}
		}

        playerPrefs.SetString ("cachedData", serialize.SerializeObject (cachedMap));
        playerPrefs.SetString ("cachedOPC", serialize.SerializeObject (cachedOPCLst));
        playerPrefs.SetString ("cachedTick", serialize.SerializeObject (cachedTickLst));
	}
}
