using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Network delay to the game server (the socket address from ServerPathTool): the callback gets
/// the round trip in milliseconds on the main loop, or -1 when the ping fails.
/// </summary>
public static class UnityPing
{
    private const int TimeoutMs = 2000;

    private static Runner _runner;

    public static void GetPing(Action<int> callback)
    {
        string ip;
        int port;
        Singleton<ServerPathTool>.Instance.GetServerIPAndPort(out ip, out port);
        if (string.IsNullOrEmpty(ip))
        {
            if (callback != null)
            {
                callback(-1);
            }
            return;
        }
        if (_runner == null)
        {
            GameObject go = new GameObject("UnityPing");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<Runner>();
        }
        _runner.StartCoroutine(_ping(ip, callback));
    }

    private static IEnumerator _ping(string ip, Action<int> callback)
    {
        Task<int> task = Task.Run(() => _send(ip));
        while (!task.IsCompleted)
        {
            yield return null;
        }
        if (callback != null)
        {
            callback(task.Status == TaskStatus.RanToCompletion ? task.Result : -1);
        }
    }

    private static int _send(string ip)
    {
        try
        {
            using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
            {
                PingReply reply = ping.Send(ip, TimeoutMs);
                return reply.Status == IPStatus.Success ? (int)reply.RoundtripTime : -1;
            }
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// Runs the wait for the reply on the main loop.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }
}
