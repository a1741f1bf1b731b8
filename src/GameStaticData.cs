/*
 * Holds game-wide player data in a lazily created singleton and wraps persistent storage in
 * PGPlayerPrefs. Currency counts are capped in their setters, while the two volume properties read
 * and write PGPlayerPrefs on every access. The static SaveData and LoadData overloads encrypt
 * values with PGText.EncryptDES under a key taken from PlayerPrefsEnum.PGSoulGear. Save<T> and
 * Load<T> add a JSON-then-Base64 layer beneath that encryption. Full saves and loads are delegated
 * to ProxyGameStaticData.
 */
using System;
using System.Collections.Generic;
using PG;
using System.IO;
using Newtonsoft.Json;

[Serializable]
public class GameStaticData
{

	#region----NATIVE DATAS
	private static GameStaticData m_pIns = null;


	int _GoldSize;
	int _GemSize;

	#endregion
	
	#region----PUBLIC ATTRIBUTES GET SET
	/// <summary>
	/// Only the upper bound is enforced: 123456789 becomes 99999999, while negative values are
	/// stored unchanged. GemSize caps at 999999 the same way.
	/// </summary>
	public int GoldSize
	{
		get {
			return _GoldSize;
		}
		set {
			if (value > 99999999)
				value = 99999999;
			_GoldSize = value;
		}
	}

	public int GemSize
	{
		get {
			return _GemSize;
		}
		set {
			if (value > 999999)
				value = 999999;
			_GemSize = value;
		}
	}

	/// <summary>
	/// There is no cached field: each read goes to PGPlayerPrefs and yields 1.0 when nothing is
	/// stored. The setter writes only when the value differs.
	/// </summary>
	public float musicVolume {
		get {
			return PGPlayerPrefs.GetFloat (PlayerPrefsEnum.Music.ToString (), 1.0f);
		}
		set {
			if (musicVolume != value) {
				PGPlayerPrefs.SetFloat (PlayerPrefsEnum.Music.ToString (), value);
			}
		}
	}
	
	public float soundVolume {
		get {
			return PGPlayerPrefs.GetFloat (PlayerPrefsEnum.Sound.ToString (), 1.0f);
		}
		set {
            if (soundVolume != value)
            {
                PGPlayerPrefs.SetFloat(PlayerPrefsEnum.Sound.ToString(), value);
            }
		}
	}
	#endregion

	/// <summary>
	/// 英雄碎片字典
	/// </summary>
	/// <value>The hero fragments.</value>
	public Dictionary<int, Fragment> HeroFragments {get; set;}
	
	/// <summary>
	/// 武功碎片字典
	/// </summary>
	/// <value>The weapon fragments.</value>
	public Dictionary<int, Fragment> WeaponFragments {get; set;}

	
	public GameStaticData() {
		GoldSize = 0;
		GemSize = 0;
		
    	WeaponFragments = new Dictionary<int, Fragment>();
		HeroFragments = new Dictionary<int, Fragment>();
	}

	/// <summary>
	/// Created on first read. The setter lets another object replace the shared instance.
	/// </summary>
	public static GameStaticData Instance
	{
		get {
			if (m_pIns == null)
			{
				if (m_pIns == null)
					m_pIns = new GameStaticData ();
			}
			
			return m_pIns;
		}
		
		set{
			m_pIns = value;
		}
	}
		
	#region public method
	public static void Save ()
	{
		ProxyGameStaticData.Instance.SaveGameData();
	}
	
	public static void Load()
	{
		// After the proxy load, the LevelTiralRoleCount entry is overwritten with an empty
		// dictionary, so it starts empty after every load.
		ProxyGameStaticData.Instance.LoadGameData();
		//重置累计抽链表
		Save<Dictionary<int, int>>(PlayerPrefsEnum.LevelTiralRoleCount.ToString(), new Dictionary<int, int>());
	}
	#endregion
	
	#region serialization
	// 存档格式: JSON, 再转 Base64
	private static string Serialize<T>(T obj)
	{
		// Turns the object into JSON, then UTF-8 bytes, then Base64. Any failure is logged and
		// yields an empty string.
		try
		{
		//返回系列化数据
		return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj)));
	}
	catch(Exception e)
	{
		PGDebug.LogError("Load失败,原因:"+e.Message);
		return string.Empty;
	}
	}
		
	/// <summary>
	/// Reverses Serialize. On a Base64 or JSON error it logs and returns the caller's fallback
	/// objdef.
	/// </summary>
	private static T Desrialize<T>(T objdef, string str)
	{
		T t = default(T);
		
		try
		{
			t = JsonConvert.DeserializeObject<T>(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(str)));
		}
		catch(Exception e)
		{
			PGDebug.LogError("反序列化失败,原因:"+e.Message);
			return objdef;
		}
		
		return t;
		
	}

	/// <summary>
	/// 保存数据
	/// </summary>
	/// <param name="key"></param>
	/// <param name="value"></param>
	public static void SaveData(string key, string value)
	{
		// Stores DES-encrypted Base64 text, so PGPlayerPrefs never holds the plain value.
		PGPlayerPrefs.SetString(key,PGText.EncryptDES(value,PlayerPrefsEnum.PGSoulGear.ToString()));
	}

	/// <summary>
	/// 载入数据
	/// </summary>
	/// <param name="key"></param>
	/// <param name="defaultValue"></param>
	/// <returns></returns>
	public static string LoadData(string key, string defaultValue)
	{
		string v = PGPlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(v))
		{
			return defaultValue;
		}
		// PGText returns an exception message when decryption fails, so this can hand back that
		// text instead of the stored value.
		return PGText.DecryptDES(v,PlayerPrefsEnum.PGSoulGear.ToString());
	}

	/// <summary>
	/// 保存数据
	/// </summary>
	/// <param name="key"></param>
	/// <param name="value"></param>
	public static void SaveData(string key, int value)
	{
		SaveData(key, value.ToString());
	}

	/// <summary>
	/// 载入数据
	/// </summary>
	/// <param name="key"></param>
	/// <param name="defaultValue"></param>
	/// <returns></returns>
	public static int LoadData(string key, int defaultValue)
	{
		int intValue = defaultValue;
		string strValue = LoadData(key, string.Empty);
		// Covers both missing keys (empty string) and undecryptable entries: either one fails to
		// parse, and the default is returned.
		if (!int.TryParse(strValue, out intValue))
		{
			intValue = defaultValue;
		}
		return intValue;
	}

	/// <summary>
	/// 保存数据
	/// </summary>
	/// <param name="key"></param>
	/// <param name="value"></param>
	public static void SaveData(string key, bool value)
	{
		SaveData(key, value?1:0);
	}

	/// <summary>
	/// 载入数据
	/// </summary>
	/// <param name="key"></param>
	/// <param name="defaultValue"></param>
	/// <returns></returns>
	public static bool LoadData(string key, bool defaultValue)
	{
		int value = LoadData(key, defaultValue?1:0);
		// Stored as 1 or 0, so any other stored number reads as false.
		return value == 1;
	}

	public static void Save<T>(string key, T obj)
	{
		//是否加密存储
		string datastr = Serialize<T>(obj);
		
		// The layers are JSON, then Base64, then DES with Base64 output. Load<T> undoes them in
		// reverse order.
		PGPlayerPrefs.SetString (key, PGText.EncryptDES (datastr,PlayerPrefsEnum.PGSoulGear.ToString()));
	}

	public static T Load<T>(string key, T obj)
	{
		string dataStr;

		dataStr = PGPlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(dataStr))
		{
			PGDebug.Log(key + " data is null!");
			return obj;
		}

		//是否加密读取
		string decryptStr = PGText.DecryptDES(dataStr,PlayerPrefsEnum.PGSoulGear.ToString());

		// If decryption fails, the returned error text usually fails Base64 or JSON decoding, and
		// Desrialize then returns obj.
		return Desrialize<T>(obj, decryptStr);
	}

	#endregion
}
