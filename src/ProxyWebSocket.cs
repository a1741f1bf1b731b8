/*
 * Keeps one shared ProxyWebSocket, created on first access or replaced by whichever object
 * registers listeners last.
 */
using UnityEngine;

public class ProxyWebSocket : ProxyBase {
    private static ProxyWebSocket _instance;
    public ProxyWebSocket() {
    }
    public static ProxyWebSocket Instance
    {
        get {
            if(_instance == null) {
                _instance = new ProxyWebSocket();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Overwrites the shared instance, so Instance returns this object afterwards.
    /// </summary>
    public override void AddListener() {
        _instance = this;
    }
    public override void ReleaseListener() {

    }
}
