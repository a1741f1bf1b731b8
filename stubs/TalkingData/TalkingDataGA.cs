// Stand-in for the TalkingData game analytics SDK: every call is written to the log, nothing is sent anywhere.
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public static class TalkingDataGA
{
	internal static void Log(string text)
	{
		Debug.Log("[TalkingData] " + text);
	}

	internal static string Format(IDictionary parameters)
	{
		if (parameters == null) return "{}";
		StringBuilder sb = new StringBuilder("{");
		bool first = true;
		foreach (DictionaryEntry e in parameters)
		{
			if (!first) sb.Append(", ");
			first = false;
			sb.Append(e.Key).Append('=').Append(e.Value);
		}
		return sb.Append('}').ToString();
	}

	public static void OnStart(string appId, string channelId)
	{
		Log("OnStart " + appId + " " + channelId);
	}

	public static void OnEnd()
	{
		Log("OnEnd");
	}

	// Takes both the Dictionary<string, string> and the Dictionary<string, object> the callers build.
	public static void OnEvent(string actionId, IDictionary parameters)
	{
		Log("OnEvent " + actionId + " " + Format(parameters));
	}

	// The device's id (SystemInfo's, kept in the save folder); nothing is asked of a server.
	public static string GetDeviceId()
	{
		string id = SystemInfo.deviceUniqueIdentifier;
		return string.IsNullOrEmpty(id) ? "local-device" : id;
	}
}
