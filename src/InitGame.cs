/*
 * Unity startup component: Awake caps the frame rate at 30, sets logging and clears run data, and
 * once per process initializes DOTween and the asset bundle manager. When the bundles are ready,
 * the callback starts the game data, the login script and the init scene if one exists.
 */
using UnityEngine;
using DG.Tweening;
using PG;
using System.Security.Cryptography;

public class InitGame : MonoBehaviour
{
    [SerializeField] private bool m_LogEnabled = true;
    private static int m_LockFrameRate = 30;

    public static void LimitFrameRate()
    {
        Application.targetFrameRate = m_LockFrameRate;
    }

    public static void UnlimitFrameRate()
    {
        // A target of -1 lets the platform use its default frame rate.
        Application.targetFrameRate = -1;
    }

    void Awake()
    {
        LimitFrameRate();
        _SetConfig();
        GameRunningData.Instance.ClearData();
        // InitGameScript guards the one-time setup, so a later Awake repeats only the frame cap,
        // logging setting and data clearing.
        if (!GameRunningData.Instance.InitGameScript)
        {
            DOTween.Init(false, true, null);
            GameRunningData.Instance.InitGameScript = true;
            MonoSingleton<AssetBundleManager>.instance.InitInfo(_onAssetBundleInited);            
        }
    }

    void _onAssetBundleInited()
    {
        GameRunningData.Instance.StartOnManual();
        LoginScript.Instance.Init();

        if (InitScene.Instance != null)
        {
            InitScene.Instance.Start_OnManual();
        }
    }

    void _SetConfig()
    {
        PGDebug.logEnabled = ConfigManager.Instance.m_LogEnabled;
        PGDebug.logEnabled = false; // 释放版本打开此处注释关闭所有输出
    }
}
