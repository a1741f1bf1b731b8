/*
 * Runs an already-created WWW request on a host MonoBehaviour's coroutine and turns the outcome
 * into one of two callbacks. Init must be called first to supply the deserializer and the
 * MonoBehaviour. RequestServer then starts requestServer, which polls until the download finishes
 * or ten seconds pass. Timeouts, transport errors and replies with a nonzero code count as
 * failures, and either callback receives the reply's message.
 */
using System;
using UnityEngine;
using System.Collections;
using Debug = PG.PGDebug;

// 内部实用类:WWWRequest
public class WWWRequest : IRequest
{

    protected ISerialize serialize;
    protected MonoBehaviour persistMonoBehaviour;
    private float waitTime = 10f;
    private float yieldWait = 0.5f;

    public void Init(ISerialize _serialize, MonoBehaviour _persistMonoBehaviour)
    {
        serialize = _serialize;
        persistMonoBehaviour = _persistMonoBehaviour;
    }

    public bool IsNetReachable
    {
	get
	{
		 return !(Application.internetReachability == NetworkReachability.NotReachable);
	}
    }

    public void RequestServer(WWW _www, Action<string> _successCallBack = null, Action<string> _failCallBack = null)
    {

        // When offline, the fail callback fires here, but the coroutine still starts and can
        // report "WWW Error" through the same callback later.
        if (!IsNetReachable && _failCallBack != null)
        {
            _failCallBack("No Work");
        }
        persistMonoBehaviour.StartCoroutine(requestServer(_www, _successCallBack, _failCallBack));
    }


    IEnumerator requestServer(WWW _www, Action<string> _successCallBack, Action<string> _failCallBack)
    {


        // Polling every 0.5 seconds against a 10-second limit gives about 20 checks. Both
        // Time.time and WaitForSeconds follow the game's time scale.
        var stop = Time.time + waitTime;
        while (!_www.isDone && stop > Time.time) {
            yield return new WaitForSeconds(yieldWait);
        }

        if (!_www.isDone || _www.error != null)
        {
            if (_failCallBack != null)
            {
                _failCallBack("WWW Error");
            }
        }
        else
        {
            // A reply that parses with code 0 counts as success; any other code sends its message
            // to the fail callback.
            PGCollectMsg msg = serialize.DeserializeObject<PGCollectMsg>(_www.text);

            if (msg.Code != 0)
            {
                if (_failCallBack != null)
                {
                    _failCallBack(msg.Message);
                }
            }
            else
            {
                if (_successCallBack != null)
                {
                    _successCallBack(msg.Message);
                }
            }
        }

    }

}
