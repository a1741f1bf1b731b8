/*
 * Keeps one persistent MonoBehaviour that caches the login reply and stores server replies in
 * player prefs as JSON, keyed by the message type's name. SaveDataAndBroadcast writes a reply and
 * then hands the request and reply to _broadcast. GetLocalJsonData reads the stored text back and
 * undoes the encoding that the IsEncode flag records. If nothing is stored, it uses the initial
 * user data instead and trims one stray character from each end. Setting LoginData moves the
 * updateData listener from the old user's uid to the new one.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;

public partial class WebServerMonitor : MonoBehaviour {

    public int UserId;
    private ReqLogin _reqLoginmsgR;
    private RecLogin _recLogin;
    private ReqResourceLevelInfo _reqResource;

    private static WebServerMonitor instance;

    /// <summary>
    /// The constructor fills this with three entries, keyed 30, 60 and 80, and each entry maps two
    /// int keys to amounts.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> _levelRewardsDic;
    const int WAN = 10000;//万 0000

    /// <summary>
    /// The constructor fills this with three VipType entries, and each entry has five int key and
    /// amount pairs.
    /// </summary>
    private Dictionary<VipType, Dictionary<int, int>> _vipTypeRewardsDic;

    private List<ReqAddMail> _reqAddMailList;

    private int[] _tempIntArrays;
    private string _tempStr;
    private bool _saveLoginMsgPerFrame;

    public WebServerMonitor()
    {
        _levelRewardsDic = new Dictionary<int, Dictionary<int, int>>();
        _levelRewardsDic.Add(30, new Dictionary<int, int>() { { 1, 300 }, {853,1 } });
        _levelRewardsDic.Add(60, new Dictionary<int, int>() { { 1, 500 }, { 853, 1 } });
        _levelRewardsDic.Add(80, new Dictionary<int, int>() { { 1, 1000 }, { 853, 1 } });

        _vipTypeRewardsDic = new Dictionary<VipType, Dictionary<int, int>>();
        _vipTypeRewardsDic.Add(VipType.VIP_1_VHIGH, new Dictionary<int, int>() { { 18, 200 }, {2,500000}, { 1, 100 },{1005,1}, { 14, 140 } });
        _vipTypeRewardsDic.Add(VipType.VIP_2_HIGH, new Dictionary<int, int>() { { 18, 500 }, { 2, 1000000 }, { 1, 300 } , { 1006, 1 }, { 14, 240 } });
        _vipTypeRewardsDic.Add(VipType.VIP_3_MEDIUM, new Dictionary<int, int>() { { 18, 1000 }, { 2, 2000000 }, { 1, 500 }, { 1007, 1 }, { 14, 600 } });

        _reqAddMailList = new List<ReqAddMail>();
    }

    /// <summary>
    /// The getter loads the reply from _getUserSave on first read. The setter acts only when the
    /// value changes, and it re-registers updateData under the new user's uid.
    /// </summary>
    public RecLogin LoginData { get { if (_recLogin == null) _recLogin = _getUserSave(); return _recLogin; }
        set 
        {
            if (_recLogin != value)
            {
                if (_recLogin != null)
                    Broadcast.BroadcastMsg.Instance.ReleaseListener<UserInfo>(_recLogin.UserInfo.Uid.ToString(), updateData);
                _recLogin = value;
                Broadcast.BroadcastMsg.Instance.AddListener<UserInfo>(_recLogin.UserInfo.Uid.ToString(), updateData);
            }
        } }
    protected void updateData(UserInfo _userInfo)
    {
        if (ProxyUser.Instance.RecLogin == null || ProxyUser.Instance.UserId == -1) return;
        // Each vector component is cast to int, which drops any fractional part, before the three
        // values go to CalculateFightingCapacity.
        Vector3 _tempCharacterData = ProxyUser.Instance.CalculateMeasurements(ProxyUser.Instance.UserId, _userInfo.Lv, 0);
        int fightingCapacity = (int)Common.CalculateFightingCapacity((int)_tempCharacterData.x, (int)_tempCharacterData.y, (int)_tempCharacterData.z);
        PGCollectClient.Instance.UpdateData(_userInfo, fightingCapacity);
    }

    public static WebServerMonitor Instance
    {
        get
        {
            if (instance == null)
            {
                // Reuses a scene instance if one exists and creates one otherwise. AddListener
                // runs only when the instance is first resolved.
                instance = (WebServerMonitor)FindObjectOfType(typeof(WebServerMonitor));

                if (instance == null)
                    instance = new GameObject("WebServerMonitor").AddComponent<WebServerMonitor>();
                instance.AddListener();
            }
            return instance;
        }

    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // A second copy destroys itself, so only one instance survives across scene loads.
        if (instance != null && instance != this)
            Destroy(gameObject);
    }

    public void None()
    {
    }


    public string GetLocalJsonData(WEB_MSG_TYPE webMsgType, bool onlyGetInitData = false)
    {
        string _tempStr=string.Empty;

        if (!onlyGetInitData)
        {
            _tempStr = PGPlayerPrefs.GetString(webMsgType.ToString(), string.Empty);
            if (webMsgType == WEB_MSG_TYPE.REQ_LOGIN_WEB && !string.IsNullOrEmpty(_tempStr))
            {
                // Only login data is decoded. A flag value of 1 means DES and 2 means Base64, and
                // since both checks read the same flag, at most one decoding runs.
                if (PGPlayerPrefs.GetInt(PlayerPrefsEnum2.IsEncode.ToString(), 0) == 1)
                    _tempStr = DesEncrypt.Decrypt(_tempStr, "DES_KEY_PLACEHOLDER");
            }
            if (webMsgType == WEB_MSG_TYPE.REQ_LOGIN_WEB && !string.IsNullOrEmpty(_tempStr))
            {
                if (PGPlayerPrefs.GetInt(PlayerPrefsEnum2.IsEncode.ToString(), 0) == 2)
                    _tempStr = Base64Code.DecodeBase64(_tempStr);
            }
        }
        

        //数据可能过期
        if (string.IsNullOrEmpty (_tempStr) || onlyGetInitData) _tempStr = DataManager.UserInitData.GetObject((int) webMsgType,true).JsonData;
        //Note: Json string may contain an initial BOM character (U+EFBBBF).
        if (_tempStr[0] != '{') _tempStr = _tempStr.Remove(0, 1);
        // With the leading check, at most one character is removed from each end. For example, a
        // BOM, then {...}, then a newline becomes {...}.
        if (_tempStr[_tempStr.Length - 1] != '}') _tempStr = _tempStr.Remove(_tempStr.Length - 1, 1);
        return _tempStr;
    }

    public RecWebBase GetRecWebLocalData(ReqWebBase msgR)
    {
        // Uses the stored or fallback JSON for the request's type and lets the request itself
        // deserialize it.
        string _tempStr = GetLocalJsonData(msgR.WebMsgType);
        return msgR.DeserializeObject(msgR.WebMsgType, _tempStr);

    }

    public void SaveDataAndBroadcast(ReqWebBase req, RecWebBase rec)
    {
        _save(req.UserId, req.WebMsgType, rec);
        _broadcast(req, rec);
    }

    private void _save(int userId, WEB_MSG_TYPE webMsgType, RecWebBase rec)
    {
        _tempStr = JsonConvert.SerializeObject(rec);
        if (webMsgType == WEB_MSG_TYPE.REQ_LOGIN_WEB)
        {
            // Login replies are Base64-encoded and the flag is set to 2, so GetLocalJsonData
            // decodes them. Other types are stored as plain JSON.
            _tempStr = Base64Code.EncodeBase64(_tempStr);
            PGPlayerPrefs.SetInt(PlayerPrefsEnum2.IsEncode.ToString(), 2);
        }
        PGPlayerPrefs.SetString(webMsgType.ToString(), _tempStr);

    }

    private void _saveResource(int userId, WEB_MSG_TYPE webMsgType, RecWebBase rec)
    {
        // Stores the reply through _setNetWorkPlayerTags under the type's name instead of in
        // player prefs.
        _setNetWorkPlayerTags(webMsgType.ToString(), JsonConvert.SerializeObject(rec));
        SaveLoginMsgPerFrame = true;
    }
}
