/*
 * A MonoBehaviour that prepares each scene based on sceneName. Awake publishes the static Instance
 * and resets both guide systems. Start registers HUD listeners and then runs Start_OnManual,
 * except on the first MainMenu load (m_InitCount still 0), when it must be called from elsewhere.
 * Start_OnManual branches by scene: None loads Test after one second; MainMenu clears test IDs,
 * warms shaders and handles binding relogin; Level and Test ensure login and run GameRunningData's
 * login handling. Level also preloads the models of the three current cards.
 */
#region using;
using UnityEngine;
using System.Collections.Generic;
using PG;
#endregion

public class InitScene : MonoBehaviour
{
    #region 静态数据
    /// <summary>
    /// Static, so the count of Start_OnManual calls persists across scene loads, and Start uses it
    /// to tell the first MainMenu entry apart.
    /// </summary>
    static int m_InitCount = 0;
    #endregion


    #region 单例
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one exposed.
    /// </summary>
    public static InitScene Instance = null;
    #endregion
    #region 字段;

    /// <summary>
    /// Compared against SceneName members by their string names.
    /// </summary>
    public  string sceneName = SceneName.MainMenu.ToString();
    bool    _serverControlPreLoad = false;
    #endregion

    #region 事件管理
    static Callback acr;
    #endregion

    #region Unity回调
    private void Awake()
    {
        Instance = this;
        FightGuide.Instance.Reset();
        GuideManager.Instance.Reset();
    }
    public void Start_OnManual()
    {
        // Counted before the None branch, so a None scene also counts as an initialisation.
        m_InitCount += 1;
        if (sceneName == SceneName.None.ToString())
        {
            //进入空界面;
            Invoke("NoneSceneDoing", 1.0f);
            return;
        }

        if(sceneName == SceneName.Level.ToString())
        {
            if (ProxyUser.Instance.RecLogin == null)
            {
                // Uses the stored user ID, or -1 when none is saved.
                ProxyUser.Instance.ReqLogin(PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1));
            }
        }
        CallJavaManager.Instance.hidePauseAD();
        AllHuds.Instance.Init();
        ProxyUser.Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), ConfigManager.Instance.DefaultServer);
        if (sceneName == SceneName.MainMenu.ToString())
        {
            ConfigManager.Instance.TestCharacterId = 0;
            ConfigManager.Instance.TestWeaponId = 0;
            ConfigManager.Instance.TestSkinId = 0;
            Shader.WarmupAllShaders();
            HandleBindingReLogin();
        }
        else if (sceneName == SceneName.Level.ToString())
        {
            VersionCorrectScript.Instance.InitLevelScene();
            ProxyUser.Instance.ReqMarkAsSkilledPlayer(false);
            ConfigManager.Instance.TestGiftBagWuGongId = 0;
            if (ProxyUser.Instance.RecLogin == null)
            {
                ProxyUser.Instance.ReqLogin(PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1));
            }
            // If a device change is detected, the callback sends the player back to MainMenu.
            GameRunningData.Instance.HandleDeviceChanged(delegate ()
            {
                HudLoading.Instance.ApplicationLoadLevel(SceneName.MainMenu, false);
            });
            GameRunningData.Instance.HandleLogin();
            ConfigManager.Instance.TestCharacterId = 0;
            ConfigManager.Instance.TestWeaponId = 0;
            ConfigManager.Instance.TestSkinId = 0;
            List<int> list = new List<int>();
            list.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard1);
            list.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard2);
            list.Add(ProxyUser.Instance.RecLogin.UserInfo.CurCard3);
            string modelname = string.Empty;
            foreach (int cid in list)
            {
                // Card IDs with no CharacterData are skipped; each found card loads the model of
                // its current skin with CacheResType.None.
                var cdata = DataManager.CharacterData.GetObject(cid);
                if (cdata != null)
                {
                    int curstyleId = ProxyUser.Instance.GetCurrectFashionId(cdata.Id, ItemType.Skin);
                    SkinData skindata = DataManager.GetSkinDataByID(cdata, curstyleId);
                    modelname = skindata.ModelName;
                    GameRunningData.Instance.Load(ResourceType.Model + "/" + modelname, CacheResType.None);
                }
            }
        }
        else if (sceneName == SceneName.Test.ToString())
        {
            GameRunningData.Instance.StartOnManual();
            if (ProxyUser.Instance.RecLogin == null)
            {
                ProxyUser.Instance.ReqLogin(PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1));
            }
            GameRunningData.Instance.HandleLogin();
        }
        OnServerControl();
        GameRunningData.Instance.AttackNormalAllDis = false;
    }

    void Start()
    {
        AllHuds.Instance.InitAddListener();
        // In this case m_InitCount stays 0 until Start_OnManual is called from elsewhere.
        if (sceneName == SceneName.MainMenu.ToString() && m_InitCount == 0)
        {
            //当进入Level时才调
            return;
        }
        Start_OnManual();
    }

    void NoneSceneDoing()
    {
        GameRunningData.Instance.StartLoadLevelAsync(SceneName.Test.ToString(), 0, true);
    }

    void OnEnable()
    {
        // Registered in OnEnable and released in OnDisable with the same delegate, so the
        // subscription lasts only while the object is enabled.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControl);
    }
    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REC_SERVER_CONTROL_SUCCESS.ToString(), OnServerControl);
    }
    #endregion

    #region 方法;
    void OnServerControl()
    {

    }

    //在主界面等待
    public void HandleBindingReLogin()
    {
        // Runs only for binding channels: it turns off automatic account switching first, then
        // starts the QQ login when NeedAuto_Login is set.
        if (ConfigManager.Instance.IsBindingChannels)
        {
            PGDebug.Log("IsBindingChannels and HandleBindingReLogin");
            CallJavaManager.Instance.needReLogin();
            ConfigManager.Instance.TencentListener.AutoChangeAccount = false;

            if (ConfigManager.Instance.NeedAuto_Login)
            {
                HudMainMenu.m_pIns.Invoke_TencentQQ();
            }
        }
    }
    #endregion
}
