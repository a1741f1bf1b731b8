/*
 * Shows the new-player dialog for choosing a nickname and server. Init fills in a random or
 * existing nickname, prepares the server panel and scales the panel in. Invoke_OK validates the
 * name and the chosen server, then sends a ReqRegName with device, version, server, user, channel
 * and, on binding channels, third-party account data. A wait panel is shown during the request and
 * closed by its callbacks, and the dialog closes itself on REG_DEVICE_NAME_SUCCESS.
 * ChineseStringUtility passes script conversion through to CallJavaManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class HudCreateName : HudBase
{
    public UIInput NickNameInput;
    public UILabel CopyLbl;
    private Callback _callback;
    public ServerPanel ServerPanel;

    public Transform PanelRoot;

    public UILabel NameLbl;

    public override void Init1()
    {
        base.Init1();
        ServerPanel.Init1();
    }

    public override void Init()
    {
        base.Init();

        // Binding channels that are not JPQQ-like start with a random local name; other channels
        // use the stored nickname.
        if (ConfigManager.Instance.IsBindingChannels && !Common.IsJPQQLikeChannel())
            NickNameInput.value = DataManager.RandomPlayerName();
        else
            NickNameInput.value = ProxyUser.Instance.NickName;

        ServerPanel.Init(this);

        // Grows the panel from zero to full size over 0.2 s with OutBack easing.
        PanelRoot.localScale = Vector3.zero;
        ShortcutExtensions.DOScale(PanelRoot, Vector3.one, 0.2f).SetEase(Ease.OutBack);

        // Cleared before adding, so repeated Init calls do not stack change handlers.
        NickNameInput.onChange.Clear();
        NickNameInput.onChange.Add(new EventDelegate(Convert2SimplifiedChinese));
    }

    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REG_DEVICE_NAME_SUCCESS.ToString(), OnRegDeviceNameSuccess);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString(), OnRandomNameSuccess);
        ServerPanel.AddListener();

    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REG_DEVICE_NAME_SUCCESS.ToString(), OnRegDeviceNameSuccess);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQ_RANDOM_NAME_SUCCESS.ToString(), OnRandomNameSuccess);
        ServerPanel.ReleaseListener();

    }

    public void SetCallback(Callback callbak)
    {
        _callback = callbak;
    }

    private static Callback _staticCallback;

    private static Action<int> _staticIntCallback;

    public void Ivnoke_RandomName()
    {
        // Asks the server only when no cached names remain; the reply arrives as
        // REQ_RANDOM_NAME_SUCCESS and runs OnRandomNameSuccess.
        if (ProxyUser.Instance.RandomNames == null || ProxyUser.Instance.RandomNames.Count == 0)
        {
            ReqRandName instance = new ReqRandName();
            instance.HttpRequest();
        }
        else
        {
            OnRandomNameSuccess();
        }
    }

    private void OnRandomNameSuccess()
    {
        // Consumes the first cached name, so each use gives a different one; the list must not be
        // empty.
        string name = ProxyUser.Instance.RandomNames[0];
        ProxyUser.Instance.RandomNames.RemoveAt(0);
        NickNameInput.value = name;
    }

    public void Invoke_OK()
    {
        // The name is copied into this label so its rendered width can be checked; a width over
        // 150 is rejected as too long.
        CopyLbl.text = NickNameInput.value;

        if (NickNameInput.value.Length <= 0)
        {
            HudTips.Instance.PlayTip("请输入昵称");
            return;
        }

        if (CopyLbl.width > 150)
        {
            HudTips.Instance.PlayTip("昵称太长");
            return;
        }

        if (NickNameInput.value.Length < 2)
        {
            HudTips.Instance.PlayTip("昵称太短");
            return;
        }

        // Each character of the name is looked up in this string, which includes spaces, so spaces
        // are rejected as well.
        String illegalCharacter = "\" ' [{]} | : , \\";
        for (int i = 0; i < NickNameInput.value.Length; i++)
        {
            if (illegalCharacter.Contains(NickNameInput.value[i].ToString()))
            {
                HudTips.Instance.PlayTip("含有非法字符 " + NickNameInput.value[i].ToString());
                return;
            }
        }

        if (NickNameInput.value.Contains("\n"))
        {
            HudTips.Instance.PlayTip("含有非法字符");
            return;
        }

        if (GameRunningData.Instance.HaveIllegalChar(NickNameInput.value))
        {
            HudTips.Instance.PlayTip("含有非法字符");
            return;
        }

        if (ServerPanel.SelectServerInfo == null)
        {
            HudTips.Instance.PlayTip("未选中合适的地区");
            return;
        }

        // Servers with status 0 refuse registration unless RegetAnyServer is set.
        if (ServerPanel.SelectServerInfo.status == 0 && !ConfigManager.Instance.RegetAnyServer)
        {
            HudTips.Instance.PlayTip("停业整顿,无法进入");
            return;
        }

        ReqRegName instance2 = new ReqRegName();
        instance2.Name = NickNameInput.value;
        instance2.DeviceId = ProxyUser.Instance.DeviceId;
        instance2.ClientVersion = ConfigManager.Instance.GlobalVersion;

        instance2.ServerID = ServerPanel.SelectServerInfo.id;
        // The chosen server's id and name are stored on ProxyUser before the request is sent.
        ProxyUser.Instance.ServerId = ServerPanel.SelectServerInfo.id;
        ProxyUser.Instance.ServerName = ServerPanel.SelectServerInfo.name;
        instance2.Uid = ProxyUser.Instance.UserId.ToString();

        if (!ConfigManager.Instance.IsTencentChannel)
        {
            instance2.PlayerId = ProxyUser.Instance.RecLogin.UserInfo.PlayerId;
        }

        HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, false);
        
        instance2.ReqSuccessCallback = delegate
        {
            // On success, the wait panel closes here only for non-binding channels; failure always
            // closes it.
            if (!ConfigManager.Instance.IsBindingChannels)
            {
                HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
            }
        };

        instance2.ReqFailedCallback = delegate (int obj)
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
        };

        // For YouKe login, "_YouKe" is appended to the channel name.
        if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType != TraditionalLoginType.YouKe)
        {
            instance2.Channel = CallJavaManager.Instance.GetTDAppChannel();
        }
        else
        {
            instance2.Channel = CallJavaManager.Instance.GetTDAppChannel() + "_YouKe";
        }

        if (ConfigManager.Instance.IsBindingChannels && !Common.IsJPQQLikeChannel())
        {
            KeyValuePair<string, string> pair = ConfigManager.Instance.TencentListener.GetThirdPlatformAccountInfo();

            instance2.ThirdPlatformAccount = pair.Key;
            instance2.ThirdPlatformAccountType = pair.Value;
        }

        instance2.HttpRequest();
    }

    public void OnRegDeviceNameSuccess()
    {
        // Closes this HUD by its own type.
        HudManager.Instance.CloseHud(HudType,false);
         
    }

    public void Convert2SimplifiedChinese()
    {
        // Only shows a localized prompt in the name label when the input is empty; no conversion
        // happens here.
        if (string.IsNullOrEmpty(NickNameInput.value))
        {
            NameLbl.text = Singleton<LocalizationManager>.Instance.GetTextUI("请输入您的昵称");
        }
    }
}

public static class ChineseStringUtility
{
    public static string ToSimplified(string source)
    {
        // The blank string is discarded and replaced by CallJavaManager's result.
        string destStr = new string(' ', source.Length);

        destStr = CallJavaManager.Instance.T2s(source);
        return destStr;
    }

    public static string ToTraditional(string source)
    {
        string destStr = new string(' ', source.Length);
        destStr = CallJavaManager.Instance.S2t(source);
        return destStr;
    }
}
