/*
 * Checks server status each time the component is enabled. Update starts a coroutine that posts
 * identifying fields and a hash to a web endpoint, then parses the reply into the static
 * ServerState. The same HUD message is broadcast when the request fails, when the reply can't be
 * parsed, or when the state is not 0. Separately, Update broadcasts it once _chaoshiTime seconds
 * after enabling, whether or not a reply came. OnEnable resets the flags, so re-enabling repeats
 * the whole check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class ServerTest : MonoBehaviour {

    private List<PostServerLoginInfo> _infos;
    private float _timing = 0;
    private bool _post = false;
    private bool _chaoshi = false;
    private string url = "http://plugin.example/control.php";
    private float _chaoshiTime = 4;

    public static ServerState ServerState = ServerState.Normal;

    private void OnEnable()
    {
        _timing = 0;
        _post = false;
        _chaoshi = false;
    }

    void Update () {
        _timing += Time.deltaTime;
        // _timing starts at 0, so this runs on the first frame. _post limits it to one request per
        // enable.
        if (!_post && _timing>=0)
        {
            StartCoroutine(StartServerTest());
            _chaoshi = false;
            _post = true;
        }
        if (!_chaoshi && _timing>= _chaoshiTime)
        {
            _chaoshi = true;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
        }
	}

    private void OnDisable()
    {
    }

    IEnumerator StartServerTest ()
    {

        _infos = new List<PostServerLoginInfo>();
        _infos.Add(new PostServerLoginInfo("idg", Constant.IDG));
        _infos.Add(new PostServerLoginInfo("idc", Constant.IDC));
        // The hash field is the MD5 of IDG, IDC and the key joined in that order.
        _infos.Add(new PostServerLoginInfo("hash", StringExtension.Md5Hash(Constant.IDG + Constant.IDC + Constant.SECRET_KEY)));

        WWWForm form = new WWWForm();
        foreach (PostServerLoginInfo info in _infos)
        {
            form.AddField(info.key, info.value);
        }

        WWW getData = new WWW(url, form);

        yield return getData;

        if (getData.error != null)
        {
            ServerState = ServerState.Error;
            BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
        }
        else {

            string[] split = getData.text.Split('|');
            if (split == null || split.Length < 2)
            {
                ServerState = ServerState.Error;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
                yield break;
            }

            try {
                int state = 0;
                // This takes the second '|' field, then its text after the first ':', and parses
                // only the first character of that text. For example, the reply "a|state:1x" sets
                // state 1. A non-digit leaves 0, and a missing ':' or empty text throws into the
                // catch below.
                int.TryParse(split[1].Split(':')[1][0].ToString(), out state);
                ServerState = (ServerState)(state);
                if (state != 0)
                {
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
                }
            }
            catch (Exception)
            {
                 ServerState = ServerState.Error;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.Get_SERVER_STATE_SUCCESS.ToString());
            }
        }
    }
}


public class PostServerLoginInfo
{
    public string key;
    public string value;
    public string win;
    public PostServerLoginInfo (string _key ,string _value)
    {
        key = _key;
        value = _value;
    }
}
