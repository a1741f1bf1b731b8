/*
 * Holds the game's global settings on one persistent scene object. Inspector values serve as
 * defaults, and Awake overwrites many of them from native Android calls and, when one exists, an
 * Android build config; the rest of the game reads them through the lazily found or created
 * Instance. Awake also keeps only the first instance, creates the Tencent listener child, and sets
 * global logging, billing and analytics options, while Start runs the test plot and initializes
 * that listener. Derived values such as the TalkingData key, HTTP path, platform string and code
 * version are computed on each read, except GlobalVersion, which is cached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PG;
/// <summary>
/// Inspector-editable timing, positions and scale for award item tips; ConfigManager keeps one as
/// AwardTipParam.
/// </summary>
[Serializable]
public class AwardTipParam
{
	[Tooltip("奖励物品出现时间间隔")]
	public float m_interval = 0.5f;

	[Tooltip("奖励物品出现的初始位置(Local)")]
	public Vector3 m_StartPos = Vector3.zero;

	[Tooltip("奖励物品消失的位置(Local)")]
	public Vector3 m_EndPos = Vector3.zero;

	[Tooltip("奖励物品的大小")]
	public Vector3 m_scale = Vector3.one;

	[Tooltip("奖励物品出现到消失的时间")]
	public float m_showtime = 0.8f;
}
/// <summary>
/// One key and protocol suffix per game version; TalkingDataKey and WebProtocolVersion pick the
/// entry whose GameVersion equals ConfigManager.Version.
/// </summary>
[Serializable]
public class TalkingDataKeys
{
    public string GameVersion;
    public string Key;
    public string WebProtocolVersion;
}

public class ConfigManager : MonoBehaviour
{
    public float m_LhsAirWallOffsetMoveRangeX = 0.5f;
    public float m_RhsAirWallOffsetMoveRangeX = 0.5f;
	public float m_AirWallAngle = 30.0f;

    [Tooltip("正常到停顿的缓动开关")]
    public bool m_LerpNormal2Stop = false;
	public float m_Normal2StopDuration;
	public float m_TestTimeScale;
    [Tooltip("停顿到加速的缓动开关")]
    public bool m_LerpStop2Acc = true;
    public float m_Stop2AccDuration;
	public float m_TestAccelerateScale = 1.5f;
    [Tooltip("加速到正常的缓动开关")]
    public bool m_LerpAcc2Normal = true;
    public float m_Acc2NormalDuration;

	public float m_TestUpperHeightThreshold = 1.0f;
	public bool m_AdaptLiuHai;

    public bool m_UseABInEditor;

    [HideInInspector]
    public bool NeedAuto_Login = false;
    public bool NeedLoginoutBtn = false;
    public bool RegetAnyServer = false;
    public string OnlineSDKName = "100030";

    public bool PRD = false;

    public bool IsTraditional = false;

    public bool BillingPointIsAbroad = false;
    public GameNameType m_GameName = GameNameType.FeiTanDaXia;
    public PlatformType m_SpecialPlatform = PlatformType.None;

	public bool UnlockCardTest = false;

	public bool ShowAllXiaKe = false;
    public bool IsAutoRepay = false;

    public bool IsNeedHudWeiLogin = false;
    public bool HaveIp = false;

	public bool IsTencentChannel = false;
	public bool IsBindingChannels = false;
	public bool IsMangoTVChannel = false;
    public bool IsDebugChannel = false;
    public bool HasSmallPointPay = false;
    public string TestServerTime;

    public bool LogTD = false;
    public bool LogWebInfo = false;
    public List<TalkingDataKeys> TalkingDataKeys;

	/// <summary>
	/// Set only from the Android build config in Awake. When it is non-null, it overrides the
	/// TalkingDataKeys list for both the key and the protocol version; its GameVersion is never
	/// set.
	/// </summary>
	TalkingDataKeys m_CurAndroidTD = null;

    #region private variable 
    [HideInInspector]
    public bool _destroy = false;
    [HideInInspector]
    public int Width;
    [HideInInspector]
    public int Height;
    #endregion

    public CallJavaManager.AndroidBuildConfig m_AndroidCfg = null;
    #region static 
    public static ConfigManager _instance = null;
    #endregion

    [HideInInspector]
    public bool UseLocalData = false;
    [HideInInspector]
    public MoveSyncChineseType MoveSyncChineseType;
    [HideInInspector]
    public AwardTipParam AwardTipParam = null;
    /// <summary>
    /// Defaults used when the native version string has fewer than four dot-separated parts;
    /// otherwise Awake replaces both.
    /// </summary>
    public string Version = "0.9.3";
    public string SonVersion = "1.1.1";
    public string ConfigVersion = "1.6.0";

    public bool Test_1_2_3 = false;
    public int TestPlotId = 0;
    public bool JumpPlot = false;
    public int TestUserLevel = 0;
    public bool GuideOpen = true;
    public bool SystemAllOpen = true;
    public bool UnlockAllLevel = true;
    public int TestLevel = 1;
    public int AttackTest;
    public int HealthTest;
    public bool SkillTest = false;
    public bool CancleVersionCheck = false;
    public bool MaxAttackRange = false;
	public int TestCharacterId;
	public bool ForceTestCharacter = false;
	public int TestWeaponId = 0;
	public int TestSkinId = 0;
    public int _testGiftBagWuGongId = 0;
    public bool GetServerListByNetwork = false;
    public bool CDNFast = false;

    public int TestGiftBagWuGongId
    {
        get
        {
            return _testGiftBagWuGongId;
        }
        set
        {
            _testGiftBagWuGongId = value;
        }
    }
	public List<int> TestEquipWuGong;
	private string _globalVersion = string.Empty;
    [HideInInspector]
    public bool ShowLoadTime = false;
    [HideInInspector]
    public string TestDeviceId;
    [HideInInspector]
    public bool PhotonLog = false;

    public int[] TestPvpRobots;
    public int[] TestPvpMyTeams;
    public int[] TestPvpRobotsAI;

    public bool PhoneChangeDeviceIdInterface = false;

	public bool MatchReallyMan = false;

    public int[] Test3vs3MyTeams;
    public Vector3 Test3vs3MyTeamLANSALIX;
    public int[] Test3vs3TheirTeams;
    public Vector3 Test3vs3TheirTeamLANSALIX;
    public bool Cancle3vs3AttackRate = false;
    public bool Cancle3vs3HealthRate = false;

	TencentListener _tencentListener = null;
	public bool FrameSync = false;
	public bool FrameSyncMonitor = false;

    public int DefaultServer = 0;

    public bool OpenMajorLotteLog;
    public bool RandomArrawLog;
    public List<HudType> NeedOpenWaitingPanelHuds;
    public bool isNeedDecrypt;

    void Awake()
	{
		// Example: a native version of 1.2.3.4.5 yields Version 1.2.3 and SonVersion 4.5, because
		// the first three parts form Version and all later parts form SonVersion. With three or
		// fewer parts, such as 1.2.3, both keep their current values.
		string[] versionArray = Util.GetStringArrayFromString (CallJavaManager.Instance.GetVersion(), '.');
		if (versionArray !=null && versionArray.Length > 3)
		{
			Version = string.Empty;
			SonVersion = string.Empty;
			for (int i = 0; i < versionArray.Length; i++) 
			{
				if (i <= 2)
				{
					if (i != 2)
					{
						
						Version = Version + versionArray[i] + ".";
					}
					else
					{
						Version += versionArray[i];
					}
				}
				else
				{
					if (i != versionArray.Length - 1)
					{
						SonVersion = SonVersion + versionArray[i] + ".";
					}
					else
					{
						SonVersion += versionArray[i];
					}
				}
			}
		}
        // These native values are read on every instance, a duplicate included, and the Android
        // build config below overwrites some of them again.
        ConfigVersion = CallJavaManager.Instance.GetConfigVersion();
		HaveIp = CallJavaManager.Instance.hasIPLogo ();
		IsTencentChannel = CallJavaManager.Instance.isTencentChannel();
		IsBindingChannels = CallJavaManager.Instance.IsBindingChannels();
		BillingPointIsAbroad = CallJavaManager.Instance.BillingPointIsAbroad ();
		//临时自动续费开关
        IsAutoRepay = CallJavaManager.Instance.IsAutoRepay();
        NeedAuto_Login = CallJavaManager.Instance.IsAutoInvokeLoginBtn();
        HasSmallPointPay = CallJavaManager.Instance.hasSmallPointPay();
        // Set before the build config check, so a GameName from the build config replaces this
        // choice.
        if (HaveIp)
        {
            m_GameName = GameNameType.YangGuoYuXiaoLongNv;
        }
        Width = Screen.width;
		Height = Screen.height;

		_destroy = false;
		// Unity defers Destroy to the end of the frame, so a duplicate still runs the rest of
		// Awake, including the global settings below. Only the first instance becomes _instance
		// and gets the FPS display and the Tencent listener child.
		DontDestroyOnLoad(gameObject);
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			_destroy = true;
		}
		else
		{
			_instance = this;
			AddListener();
			if (ShowFpsFrame)
			{
				Instantiate(Resources.Load("Other/ShowFPS"));
			}
			GameObject go = new GameObject("TencentListener");
			_tencentListener = go.AddComponent<TencentListener>();
			go.transform.parent = this.transform;
		}
        //如果有android打包生成的配置文件，则用之复盖默认配置
        m_AndroidCfg = CallJavaManager.Instance.GetAndroidBuildConfig();
        // When a build config exists, its values replace the inspector and native values read
        // above. PRD and the collect environment set here are replaced again right after this
        // block.
        if (m_AndroidCfg!=null)
        {
            PRD = m_AndroidCfg.IsPRD;
            GuideOpen = m_AndroidCfg.GuideOpen;
            SystemAllOpen = m_AndroidCfg.SystemAllOpen;
            UnlockAllLevel = m_AndroidCfg.UnlockAllLevel;
            m_LogEnabled = m_AndroidCfg.LogEnabled;
            HaveIp = m_AndroidCfg.HaveIP;
            IsTencentChannel = m_AndroidCfg.IsTencentChannel;
            ConfigVersion = m_AndroidCfg.ConfigVersion;
            LogWebInfo = m_AndroidCfg.LogWebInfo;
            IsAutoRepay = m_AndroidCfg.IsAutoRepay;
			//PGCollect
			PGCollectConfig pGCollectConfig = Resources.Load<PGCollectConfig>("Config/PGCollectConfig");
			pGCollectConfig._pgCollectEnv = m_AndroidCfg.IsCollectPRD ? PG_COLLECT_ENV.PRODUCTION : PG_COLLECT_ENV.SANDBOX;
			//临时切换买钻石一块钱开关
			PGIAPManager.sharedInstance.debugMode = m_AndroidCfg.FakeBilling;
            // A GameName or SpecialPlatform string that does not parse is only logged; the field
            // then holds whatever EnumUtil.TryParse assigns through its out parameter.
            if (!EnumUtil.TryParse<GameNameType>(m_AndroidCfg.GameName, out m_GameName, GameNameType.FeiTanDaXia))
            {
                Debug.LogError(string.Format("GameName转换错误: {0}", m_AndroidCfg.GameName));
            }
			//设置日志开关
			PG.PGDebug.logEnabled = m_AndroidCfg.LogEnabled;
			
			m_CurAndroidTD = new TalkingDataKeys();
			m_CurAndroidTD.Key = m_AndroidCfg.TDKey;
			m_CurAndroidTD.WebProtocolVersion = m_AndroidCfg.TDWebProtocol;
            if (!EnumUtil.TryParse<PlatformType>(m_AndroidCfg.SpecialPlatform, out m_SpecialPlatform, PlatformType.None))
            {
                Debug.LogError(string.Format("平台配置转换错误: {0}", m_AndroidCfg.SpecialPlatform));
            }
        }

        // Runs after the build config block, so PRD and the collect environment always end as the
        // native IsGamePRD and IsCollectPRD values.
        PRD = CallJavaManager.Instance.IsGamePRD();

        //PGCollect
        bool IsCollectPRD = CallJavaManager.Instance.IsCollectPRD();
        PGCollectConfig collectConfig = Resources.Load<PGCollectConfig>("Config/PGCollectConfig");
        collectConfig._pgCollectEnv = IsCollectPRD ? PG_COLLECT_ENV.PRODUCTION : PG_COLLECT_ENV.SANDBOX;

        CDNManager.HandlePersistDataVersion();
    }

	void Start()
	{
		if (!_destroy)
		{
			// A non-zero TestPlotId starts that plot at launch; 0 leaves plots alone.
			if (TestPlotId != 0)
			{
				PlotManager.Instance.TriggerPlot (TestPlotId);
			}
			// The listener exists only on the kept instance, which is why this call sits inside
			// the _destroy check.
			_tencentListener.Init();

            // Resets any inspector value of DefaultServer to 0 on start.
            this.DefaultServer = 0;
        }
	}

    public void AddListener()
    {
       
    }

	/// <summary>
	/// Returns the instance registered by Awake. If none exists yet, it looks for an object named
	/// ConfigManager___ and, failing that, creates one; AddComponent runs Awake, which registers
	/// the new instance before GetComponent reads it back.
	/// </summary>
	public static ConfigManager Instance
	{
		get
		{
			
			if(_instance == null)
			{
				GameObject go = null;

				go = GameObject.Find("ConfigManager___");
				if (go == null)
				{
					go = new GameObject("ConfigManager___");
					go.AddComponent<ConfigManager>();
				}
				_instance = go.GetComponent<ConfigManager>();
			}
			return _instance;
		}
	}

    public MoveSyncType MoveSyncType
    {
        get
        {
            // A plain enum cast, so the two enums must share the underlying value of each member.
            return (MoveSyncType)this.MoveSyncChineseType;
        }
    }

    /// <summary>
    /// Prefers the Android build config key. Otherwise it returns the key of the first list entry
    /// whose GameVersion equals Version, or empty text when none matches.
    /// </summary>
    public string TalkingDataKey
    {
        get 
        {
			if (m_CurAndroidTD != null)
			{
				return m_CurAndroidTD.Key;
			}
						
			for (int i = 0; i < TalkingDataKeys.Count; i++)
            {
                if (TalkingDataKeys[i].GameVersion == this.Version)
                {
                    return TalkingDataKeys[i].Key;
                }
            }
            return string.Empty;
        }
    }

	/// <summary>
	/// When PRD is false this selects the development HTTP path, and when it is true the release
	/// one; ServerPathTool also rewrites the host of either.
	/// </summary>
	public string HttpPath
	{
		get
		{
			if (!PRD)
			{
				return Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.HTTP_PATH_FOR_DEV);
			}
			return Singleton<ServerPathTool>.Instance.GetServerUrl(ServerUrlType.HTTP_PATH);
        }
    }
    /// <summary>
    /// 网络协议版本尾号
    /// </summary>
    public string WebProtocolVersion
    {
        get
        {
			if (m_CurAndroidTD != null)
			{
				return m_CurAndroidTD.WebProtocolVersion;
			}

			// Uses the same lookup order as TalkingDataKey, falling back to "06" when no entry
			// matches Version.
			for (int i = 0; i < TalkingDataKeys.Count; i ++)
            {
                if (TalkingDataKeys[i].GameVersion == this.Version)
                {
                    return TalkingDataKeys[i].WebProtocolVersion;
                }
            }
            return "06";
        }
    }

	/// <summary>
	/// Computed once from Version and SonVersion: for example, 1.2.3 and 4.5 give 1.2.3.4.5. Later
	/// changes to either are not reflected, and a read before Awake caches the defaults.
	/// </summary>
	public string GlobalVersion {
		get {
			if (string.IsNullOrEmpty(_globalVersion)) {
				_globalVersion = Version+"."+SonVersion;
			}
			return _globalVersion;
		}
	}

	public TencentListener TencentListener
	{
		get
		{
			return _tencentListener;
		}
	}

    /// <summary>
    /// A special platform wins; otherwise HaveIp selects tencent and its absence selects android.
    /// GetPlatform applies the same rules.
    /// </summary>
    public string GetServerType()
    {
        if (m_SpecialPlatform != PlatformType.None)
        {
            return m_SpecialPlatform.ToString();
        }
        if (HaveIp)
        {
            return PlatformType.tencent.ToString();
        }
        else
        {
           return PlatformType.android.ToString();
        }
    }

    public string GetPlatform()
    {
        if (m_SpecialPlatform != PlatformType.None)
        {
            return m_SpecialPlatform.ToString();
        }
        if (HaveIp)
        {
            return PlatformType.tencent.ToString();
        }
        else
        {
            return PlatformType.android.ToString();
        }
    }

    public string GetHasCopyRight()
    {
        // Reads the shared Instance rather than this object. Example: FeiTanDaXia with no special
        // platform and HaveIp false gives FeiTanDaXia_android.
        string GameType = Instance.m_GameName.ToString();
        string serverType =( Instance.GetServerType()).ToString();
        string key = string.Format("{0}_{1}",GameType,serverType);
        return key;
    }

    //  server config 
    public int GetCodeVersion()
    {
        // Returns the first dot-separated part of SonVersion as an int: 4.5 gives 4, while an
        // empty SonVersion or a non-numeric first part gives -1.
        if (string.IsNullOrEmpty(SonVersion))
        {
            return -1;
        }

        string[] ccc = SonVersion.Split(new char[] { '.' });

        int versionKey = -1;
        if (int.TryParse(ccc[0], out versionKey))
        {
            return versionKey;
        }
        else
        {

            return -1;
        }
    }

    /// <summary>
    /// 不登录也激活界面
    /// </summary>
    public bool NotNetworkAlsoExcited = true;

    /// <summary>
    /// 活动界面开关到web服务器监控
    /// </summary>
    [HideInInspector]
    public bool WebServerMonitor = true;

    /// <summary>
    /// 显示活动公告，Inspector上修改
    /// </summary>
    public bool CanPopHuoDongGongGao = true;
    /// <summary>
    /// 显示每日签到，Inspector上修改
    /// </summary>
    public bool CanPopDailyAward = true;
    /// <summary>
    /// 显示七日签到,Inspector上控制
    /// </summary>
    public bool CanPopDailyNoLoopAward = true;
    /// <summary>
    /// 游戏运行时是否显示帧数，Inspector上修改
    /// </summary>
    public bool ShowFpsFrame = true;

    /// <summary>
    /// 战斗键盘控制是否打开
    /// </summary>
    public bool FightKeyBoard = true;
    /// <summary>
    /// 是否开启怪物波数生成
    /// </summary>
    public bool SpawnEnemy = true;
    /// <summary>
    /// 帧同步系统检测间隔
    /// </summary>
    public float FrameSyncTime = 0.1f;
    /// <summary>
    /// Y轴移动速度修正系数
    /// </summary>
    public float MoveFactorY = 0.6f;

    /// <summary>
    /// Inspector default, replaced by the build config's LogEnabled when one exists; that value
    /// also sets PGDebug.logEnabled.
    /// </summary>
    public bool m_LogEnabled = true;
    /// <summary>
    /// 大街攻防战动态关闭
    /// </summary>
    public bool GeneralStreetDynamic = true;
    /// <summary>
    /// 攻城略地版本，默认新版
    /// </summary>
    public int CaveRushVersion = 1;

    /// <summary>
    /// 假人开关
    /// </summary>
    [HideInInspector]
    public bool CaveRushFakePlayer = true;

	public int m_FirstChargeVersion = 1;

    public bool IsTestLevelNeedSkillCD = false;  //测试关卡是不是需要技能cd 

    public int m_TestGuideId = 0;  
    public bool m_IsWorldBossTest = false;
}
