/*
 * Holds the reply envelope that WWWRequest deserializes, where code decides success or failure.
 * Also holds the helper that builds cache keys from an opcode and a tick count.
 */
using PG;
using System;
using PGDebug = PG.PGDebug;

// 内部实用类:Serialize
/// <summary>
/// Code=0:业务正常
/// Code≠0:业务代码错误
/// Code=-1:自定义程序异常
/// Code=-2:服务器代码出错
/// </summary>

[System.Serializable]
public class PGCollectMsg
{
	public int code;
	public string message;
	public string result;

	public int Code
	{
		get
		{
			return code;
		}
	}

	public string Message
	{
		get
		{
			return message;
		}
	}

	public string Result
	{
		get
		{
			return result;
		}
	}

	public override string ToString()
	{
		return string.Format("[PGCollectMsg: Code={0}, Message={1}, Result={2}]", Code, Message, Result);
	}

}


// 内部实用类:CollectCachedKey
//格式: Tick + OPC(0)
public class CollectKeyUtil
{
	public static string CachedKey(PG_COLLECT_OPC _opc, long _ticks)
	{
        // The tick digits come first, then the opcode's integer value with no separator. For
        // example, ticks 123 and an opcode whose value is 4 give "1234".
        return _ticks.ToString()
            + ((int)_opc).ToString();
    }
}
