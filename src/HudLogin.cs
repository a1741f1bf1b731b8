/*
 * Login form that signs the player in by nickname or by numeric user ID, together with a password.
 * Init fills the fields from saved preferences or prompt text and then switches to nickname mode.
 * The two Invoke_Use methods toggle which object groups are visible and set the flag that
 * Invoke_Ok reads to choose the request it sends through ProxyUser. The HUD closes itself when the
 * LOAD_USER_SAVE_SUCCESS_LATER broadcast arrives.
 */
using UnityEngine;
using Broadcast;
using PG;
using System.Collections.Generic;

public class HudLogin : HudBase {

    public UIInput NickNameLbl;
    public UIInput IDLbl;
    public UIInput PassWordLbl;

    public List<GameObject> NickNameActiveObjs;
    public List<GameObject> IdActiveObjs;
    private bool _nickNameLogin = true;
    

    public override void AddListener()
    {
        base.AddListener();
        // ReleaseListener removes this same key and handler, so the two calls must stay paired.
        BroadcastMsg.Instance.AddListener(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(), OnLoadUserSaveSuccess);
    }    

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString(), OnLoadUserSaveSuccess);
    }

    public override void Init()
    {
        base.Init();

        string n = MemoryTools.jiema(PlayerPrefsUtil.GetString(PlayerPrefsEnum.UserName.ToString(), string.Empty));
        // The default of -1 marks that no ID was saved; it selects the prompt text in the ID
        // field.
        int i = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.UserId.ToString(), -1);
        // An empty decoded name shows a localized prompt, while the ID prompt below is literal
        // text.
        NickNameLbl.value = string.IsNullOrEmpty(n) ? LocalizationManager.Instance.GetTextUI("请输入您的昵称") : n;

        IDLbl.value = i == -1 ? "请输入您的ID" : i.ToString();
        // Clearing first keeps repeated Init calls from stacking duplicate change handlers.
        NickNameLbl.onChange.Clear();
        NickNameLbl.onChange.Add(new EventDelegate(Convert2SimplifiedChinese));

        Invoke_UseNickNameLogin();
    }

    public void Convert2SimplifiedChinese()
    {
    }

    // 确定
    public void Invoke_Ok()
    {
        // 账号登录
        if (_nickNameLogin)
        {
            // Nickname mode sends the nickname and leaves the ID argument empty.
            ProxyUser.Instance.ReqUserLogin(Common.GetReallyDeviceId(), PassWordLbl.value, NickNameLbl.value, string.Empty,
                LoginType.LoginByName, null, null, true, true);
        }
        else
        {
            // ID mode sends the ID field's text and leaves the nickname argument empty.
            ProxyUser.Instance.ReqUserLogin(Common.GetReallyDeviceId(), PassWordLbl.value, string.Empty, IDLbl.value,
                LoginType.LoginByUid, null, null, true, true);
        }


    }

    //取消
    public void Invoke_Cancle()
    {
    }

    // 账号登陆成功后，关闭该界面.
    private void OnLoadUserSaveSuccess()
    {
        // Closes by this HUD's own HudType rather than a fixed value.
        HudManager.Instance.CloseHud(HudType);
    }

    // 使用昵称登录.
    public void Invoke_UseNickNameLogin()
    {
        _nickNameLogin = true;
        // The nickname and ID object groups are switched in opposite directions, so only one set
        // is visible.
        foreach (GameObject go in NickNameActiveObjs)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in IdActiveObjs)
        {
            go.SetActive(false);
        }
    }

    // 使用用户ID登录.
    public void Invoke_UseIdLogin()
    {
        _nickNameLogin = false;
        foreach (GameObject go in NickNameActiveObjs)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in IdActiveObjs)
        {
            go.SetActive(true);
        }
    }
}
