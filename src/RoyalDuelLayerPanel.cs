/*
 * Drives the Royal Duel layer screen. InitData reads the current layer from the ProxyRoyalDuel
 * save info, hands its easy, normal and difficult group infos to the serialized group items, and
 * then UpdateUI redraws the five-slot progress strip and the fast-entry controls. OpenPanel shows
 * the panel and starts the chat polling that Update runs on a timer. Until the save info's
 * IsSaoDangFlag is set, OpenPanel also offers a skip to a level taken from the highest SaoDang
 * achievement that CheckAchieveLock reports. That level waits in _SdLevel and only reaches the
 * proxy when the broadcast registered through AddListener calls SaoDangAction.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoyalDuelLayerPanel : MonoBehaviour
{
 
    private RoyalDuelLayerData _layerData;
    private RoyalDuelLayerInfo _layerInfo;
  
    /// <summary>
    /// Group item widgets are filled by position: index 0 gets the easy group, 1 the normal group
    /// and 2 the difficult group. Entries past the number of groups keep whatever they showed
    /// before.
    /// </summary>
    [SerializeField]
    List<RoyalDuelGroupItem> _groupItems;

    /// <summary>
    /// Reused list of the current layer's groups. Each InitData clears it instead of reallocating
    /// it, and it stays empty when the save info has no current layer info.
    /// </summary>
    List<RoyalDuelGroupInfo> groups;

    HudRoyalDuel _manager;

    public Transform ItemsRoot;

    /// <summary>
    /// Gates chat polling in Update; OpenPanel sets it to true and ClosePanel sets it back to
    /// false.
    /// </summary>
    bool isChatTing = false;

    /// <summary>
    /// Seconds accumulated since the last chat poll; Update resets it to zero once it passes
    /// ChatTime.
    /// </summary>
    float ChatTimer = 0f;
    /// <summary>
    /// Polling interval in seconds; with the default of 1, GetChat is asked at most about once a
    /// second while chat is on.
    /// </summary>
    public float ChatTime = 1f;

    [SerializeField]
    public List<JdItem> JdItemList ; 
    public RoyalDuelFiveRewardPanel _RoyalDuelFiveRewardPanel;
    public RoyalDuelChat _RoyalDuelChat;

    public UI2DSprite JdBar;

    public GameObject FastBtn;
    public UIToggle FastGoToggle;
    public UI2DSprite Gou;

    public GameObject SaoDangAni;

    /// <summary>
    /// Skip target level, parsed in OpenPanel from the achievement table. SaoDangAction passes it
    /// on when the skip broadcast arrives, so it stays 0 if no skip offer was made.
    /// </summary>
    int _SdLevel = 0;


    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
        InitData();

        // The skip animation starts hidden; only the accept callback of the tip opened in
        // OpenPanel turns it on.
        SaoDangAni.SetActive(false);
    }

    public void AddListener()
    {
        // Subscribes SaoDangAction to the skip-animation broadcast; ReleaseListener removes it by
        // passing a delegate for the same method.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ROYALDUES_SAODANGANINOTIFY_SUCCESS.ToString(),
                                                       new Broadcast.Callback(SaoDangAction));
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROYALDUES_SAODANGANINOTIFY_SUCCESS.ToString(),
                                                       new Broadcast.Callback(SaoDangAction));
    }


    public void InitData()
    {
        // Layer data and save info are read from the proxy on every call, so calling InitData
        // again picks up a changed current layer.
        _layerData = Ex.GetObject(DataManager.RoyalDuelLayerData, 
          Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurrentLayer);
        _layerInfo = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurLayerInfo;
        if (groups == null)
        {
            groups = new List<RoyalDuelGroupInfo>();
        }
        else
        {
            groups.Clear();
        }
        if (_layerInfo != null)
        {
            groups.Add(_layerInfo.EasyGroupInfo);
            groups.Add(_layerInfo.NormalGroupInfo);
            groups.Add(_layerInfo.DifficultGroupInfo);
        }

        int index = 0;
        foreach (var groupInfo in groups)
        {
            // Pairs groups with items by position; when there are more groups than items, the
            // extra groups are skipped instead of indexing out of range.
            if (_groupItems.Count > index)
            {
                _groupItems[index].Init(groupInfo, this);
            }
            index++;
        }
        // UpdateUI runs after the group items, so the progress strip and fast-entry state reflect
        // the same save info.
        UpdateUI();
    }



    public void OpenPanel()
    {
        gameObject.SetActive(true);

        isChatTing = true;

        #region 扫荡模块
        // The skip offer is made only while IsSaoDangFlag is false. CloseSaoDang sets the flag, so
        // once the offer is declined or no achievement qualifies, later openings skip this whole
        // block.
        if (!Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.IsSaoDangFlag)
        {
            // Achievements are tested from SaoDang200 down to SaoDang25, and the first one
            // CheckAchieveLock reports true wins, so a player holding several gets the highest.
            // The branches differ only in the achievement table row they read.
            if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang200))
            {
                // UnlockRewardS holds the target level as text; int.Parse throws FormatException
                // if that field is not a whole number.
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 9).UnlockRewardS);
                // The first callback shows the skip animation; the second declines and marks the
                // offer as handled through CloseSaoDang.
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                // The manager's Layer and the tip's data both receive the level that was just
                // parsed.
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang175))
            {
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 12).UnlockRewardS);
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang150))
            {
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 8).UnlockRewardS);
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang125))
            {
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 11).UnlockRewardS);
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang100))
            {
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 7).UnlockRewardS);
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang75))
            {
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 6).UnlockRewardS);
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang50))
            {
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 4).UnlockRewardS);
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
                RoyalAchieveType.SaoDang25))
            {
                _SdLevel = int.Parse(Ex.GetObject
                    (DataManager.RoyalDuelAchievementData, 10).UnlockRewardS);
                _manager._RoyalDuelComTips.OpenPanel(RoyalTipsType.Fast,
                    () => { SaoDangAni.gameObject.SetActive(true); },
                    () => {
                        CloseSaoDang();
                    });
                _manager.Layer = _SdLevel;
                _manager._RoyalDuelComTips.SetData(_manager.Layer);
            }
            else
            {
                // No qualifying achievement, so the offer is marked as handled and this chain does
                // not run again on later openings.
                CloseSaoDang();
            }
        }
        #endregion
    }

    void CloseSaoDang()
    {
        // Both the local and the web copy of the save info get the flag, so the two states agree.
        Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.IsSaoDangFlag = true;
        Singleton<ProxyRoyalDuel>.Instance.WebRoyalDuelSaveInfo.IsSaoDangFlag = true;
        WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
    }

    /// <summary>
    /// Handler for the skip-animation broadcast: it hides the animation and asks the proxy to skip
    /// to _SdLevel, which OpenPanel must already have set.
    /// </summary>
    public void SaoDangAction()
    {
        SaoDangAni.gameObject.SetActive(false);
        Singleton<ProxyRoyalDuel>.Instance.RoyalDuelSaoDang(_SdLevel);
    }

    public void UpdateUI()
    {
        //跳关界面
        int CurPass = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.CurrentLayer;
        int HisMax = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.MaxLayerAllTime;
        int TodayMax = Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.MaxLayerToday;
        // The strip shows the block of five layers that contains CurPass, and (CurPass - 1) / 5 is
        // the block index. For example, CurPass 7 gives 1, so the slots show layers 6 to 10;
        // CurPass 10 also gives 1 because 9 / 5 truncates.
        int multiple = (CurPass - 1) / 5;
        for (int i = 0; i < JdItemList.Count; i++)
        {
            int layer = multiple * 5 + (i + 1);
            // State priority per slot is today's maximum, then the all-time maximum, then passed
            // or not passed. The continue statements stop a slot that is already marked from being
            // overwritten, so a layer equal to both maxima shows as today's.
            if (layer == TodayMax)
            {
                JdItemList[i].SetData(JdState.TodayMax, layer);
                continue;
            }
            if (layer == HisMax)
            {
                JdItemList[i].SetData(JdState.HisMax, layer);
                continue;
            }
            // A layer equal to CurPass counts as passed.
            if (layer <= CurPass)
            {
                JdItemList[i].SetData(JdState.Passed, layer);
            }
            else
            {
                JdItemList[i].SetData(JdState.UnPassed, layer);
            }
        }
        // Bar width grows by 98 per slot up to the current layer's position in its block. CurPass
        // 7 sits in slot 2, giving (2 - 1) * 98 = 98; a multiple of five such as 10 maps to slot 5
        // rather than 0, giving 4 * 98 = 392.
        JdBar.width = (((CurPass % 5) == 0 ? 5 : (CurPass % 5)) - 1) * 98;

        //快速进入
        FastBtn.SetActive(!Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
            RoyalAchieveType.FastGo));
        //其他按钮
        if (Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo,
            RoyalAchieveType.FastGo))
        {
            // When CheckAchieveLock reports FastGo true, the toggle works normally and the click
            // trigger added by the other branch is destroyed so its tip stops firing. FastBtn is
            // visible exactly in the opposite case.
            FastGoToggle.enabled = true;
            Gou.gameObject.SetActive(true);
            if (FastGoToggle.GetComponent<UIEventTrigger>() != null)
            {
                Destroy(FastGoToggle.GetComponent<UIEventTrigger>());
            }
        }
        else
        {
            // Otherwise the toggle is disabled, and a UIEventTrigger is made to show a tip on
            // click instead.
            FastGoToggle.enabled = false;
            Gou.gameObject.SetActive(false);
            if (FastGoToggle.GetComponent<UIEventTrigger>() == null)
            {
                FastGoToggle.gameObject.AddComponent<UIEventTrigger>();
            }
            // Clearing before adding keeps repeated UpdateUI calls from stacking several
            // Invoke_FastSuo handlers on the same trigger.
            FastGoToggle.GetComponent<UIEventTrigger>().onClick.Clear();
            FastGoToggle.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(Invoke_FastSuo));
        }
    }

    void Update()
    {

        // The timer keeps running while chat is off, but polling only happens when isChatTing is
        // true. A null or empty string from GetChat opens nothing.
        ChatTimer += Time.deltaTime;
        if (ChatTimer > ChatTime)
        {
            ChatTimer = 0;
            if (isChatTing)
            {
                string _str = Singleton<ProxyRoyalDuel>.Instance.GetChat();
                if (!string.IsNullOrEmpty(_str))
                {
                    OpenChat(_str);
                }

            }
        }
    }
    /// <summary>
    /// Click handler that UpdateUI attaches to the disabled fast-go toggle; it shows a one-second
    /// tip.
    /// </summary>
    public void Invoke_FastSuo()
    {
        HudTips.Instance.PlayTip("大侠需先通过5波解锁快速战斗！", 1f);
    }

    public void OpenChat(string _str)
    {
        _RoyalDuelChat.OpenPanel(_str);
    }

    public void Invoke_FiveRewardView()
    {
        _RoyalDuelFiveRewardPanel.OpenPanel();
    }

    public void ClosePanel()
    {
        // Hides the panel and stops chat polling; the skip-offer state and broadcast listeners are
        // left as they are.
        gameObject.SetActive(false);

        isChatTing = false;
    }
}
