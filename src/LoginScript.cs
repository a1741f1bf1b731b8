/*
 * Persistent login controller. Instance finds or creates a GameObject named LoginScript, and Awake
 * keeps the first instance across scene loads while destroying duplicates. Init runs once: it
 * subscribes to the server-list and login-success broadcasts and requests the server list. When
 * the list arrives, OnServerListUpdate restores or creates the saved user id and name, StartGame
 * sends a login with that id, and OnLoginWeb, on the first success, saves the confirmed id and
 * name, fetches PVP data, reports matches left unfinished in player prefs and starts the first
 * guide step in the Level scene.
 */
using System;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;
using PG;
using UnityEngine.SceneManagement;
using Broadcast;


public class LoginScript : MonoBehaviour
{
    private bool _Init = false;
    public bool _destroy;

    public static LoginScript _instance;
    public static LoginScript Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("LoginScript");
                if (go == null)
                {
                    go = new GameObject("LoginScript");
                    go.AddComponent<LoginScript>();
                }

                // GetComponent covers both the found object and the newly created one;
                // AddComponent also runs Awake, which already sets _instance.
                _instance = go.GetComponent<LoginScript>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        _destroy = false;
        // Persistence is set before the duplicate check, so a duplicate is destroyed and flagged
        // with _destroy.
        DontDestroyOnLoad(gameObject);

        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            _destroy = true;
            return;
        }

        _instance = this;

    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Start and InitGame's bundle callback can both reach Init; the flag makes the later call
        // return.
        if (_Init)
        {
            return;
        }

        AddListener();
        
        ReqGetSeverList recGetSeverList = new ReqGetSeverList();
        recGetSeverList.HttpRequest();
        
        _Init = true;
    }

    public void AddListener()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.SEVERLIST_UPDATE.ToString(), OnServerListUpdate);
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginWeb);
    }

    public void OnServerListUpdate()
    {
        if (ProxyPath.Instance.RecGetSeverList == null)
        {
            return;
        }

        // -1 means no saved id; a random name is then made only as the default for the saved name,
        // so an existing saved name still wins.
        int userId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1, true, null);
        string name = string.Empty;

        if (userId == -1)
        {
            name = DataManager.RandomPlayerName();
        }

        string userName = String.Empty;
        userName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.UserName.ToString(), name, true, null);

        // The id is written back even when it is -1, and ProxyUser receives it for StartGame.
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), userId, true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), userName, true);

        ProxyUser.Instance.UserId = userId;
    }


    // 开始游戏
    public void StartGame()
    {
        ProxyUser.Instance.ReqLogin(ProxyUser.Instance.UserId);
    }

    // 主界面web登录成功回调
    private bool _loginWeb;
    public void OnLoginWeb()
    {
        // Only the first login success is handled; the flag is set at the end.
        if (_loginWeb)
        {
            return;
        }

        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), ProxyUser.Instance.UserId, true);
        PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), ProxyUser.Instance.RecLogin.UserInfo.Name, true);

        // PVP data is requested only for a non-negative id whose JueDouChang system is unlocked.
        if (ProxyUser.Instance.UserId >= 0)
        {
            if (SystemUtil.IsUnlockSystem(SystemType.JueDouChang))
            {
                ProxyUser.Instance.ReqPVPInfo(false);
                ProxyUser.Instance.ReqAttackDefenceHealth(true, true);
            }
        }

        if (ProxyUser.Instance.UserId != -1)
        {
            // The *_Over prefs default to "TRUE"; a stored false marks a match left unfinished,
            // and a non-zero saved opponent id is needed to report it.
            if (!bool.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.JFS_Over.ToString(), "TRUE", false, null)))
            {
                int JFS_LOUId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JFS_LOUId.ToString(), 0, false, null);
                if (JFS_LOUId != 0)
                {
                    ProxyRoom.Instance.ReqJiFenShaiResult(JFS_LOUId, ProxyUser.Instance.UserId, true, -1);
                }
            }
            if (!bool.Parse(PlayerPrefsUtil.GetString(PlayerPrefsEnum.JDC_Over.ToString(), "TRUE", false, null)))
            {
                int JDC_LOUId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.JDC_LOUId.ToString(), 0, false, null);
                if (JDC_LOUId != 0)
                {
                    ProxyRoom.Instance._reqingWinUserId = JDC_LOUId;
                    ProxyRoom.Instance._reqingLoseUserId = ProxyUser.Instance.UserId;
                    ProxyRoom.Instance._reqingFightOverType = FightOverType.DisConnnectOver;
                    // The duel is reported as a disconnect with the saved id as winner and this
                    // user as loser, then JDC_Over is set back to "TRUE".
                    ProxyRoom.Instance.ReqPvpRobotBattleResult(JDC_LOUId, JDC_LOUId, ProxyUser.Instance.UserId, FightOverType.DisConnnectOver, -1);
                    PlayerPrefsUtil.SetString(PlayerPrefsEnum.JDC_Over.ToString(), "TRUE", false);
                }
            }
        }

        //引导第一步
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Level.ToString())
        {
            GameRunningData.Instance.FirstGuide(false);
        }
        _loginWeb = true;
    }
}
