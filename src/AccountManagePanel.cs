/*
 * Runs the account save view inside the system settings: a main view with account labels, a load
 * view and a third sub-view, where only one is shown at a time. Invoke_Load requests the save
 * list. HudSystemSetting relays the list-arrived broadcast to OnGetSaveListSuccess, which switches
 * to the load view, parses the first save with JieXi and refreshes the labels. Invoke_LoadOk asks
 * to load the save, and the later load-success broadcast returns to the main view. ClosePanel
 * steps back one view at a time, and its return value tells SystemSecondPanels whether to close
 * the whole container.
 */
using Newtonsoft.Json;
using UnityEngine;
using LitJson;
using System.Web;

public class AccountManagePanel : SystemSecondPanelBase
{
    public GameObject MainPanelPanel;
    public GameObject LoadAccountPanel;
    public GameObject LianXiKeFuPanel;

    public UILabel IDLbl;
    public UILabel NickNameLbl;
    public UILabel KeyLbl;

    public GameObject Explain_Opened;
    public GameObject Explain_Closed;
    public UILabel LvLbl;
    public UILabel SaveTimeLbl;


    /// <summary>
    /// Filled only by JieXi from the first save-list entry. While it is null, UpdateUI leaves the
    /// level and save-time labels as they were.
    /// </summary>
    private RecLogin _saveData;
    private string _saveTime;
    private int _cId;

    public override void Init(SystemSecondPanels manager)
    {
        base.Init(manager);
        MainPanelPanel.SetActive(true);
        LoadAccountPanel.SetActive(false);
        LianXiKeFuPanel.SetActive(false);
        UpdateUI();
    }

    public override void OpenPanel()
    {
        base.OpenPanel();
        MainPanelPanel.SetActive(true);
        LoadAccountPanel.SetActive(false);
        LianXiKeFuPanel.SetActive(false);
        UpdateUI();
    }

    public void UpdateUI()
    {
        // The explain objects switch on whether server control data has arrived, so
        // OnServerControlSuccess re-runs this method.
        if (ProxyUser.Instance.RecServerControl != null)
        {
            Explain_Opened.SetActive(true);
            Explain_Closed.SetActive(false);
        }
        else
        {
            Explain_Opened.SetActive(false);
            Explain_Closed.SetActive(true);
        }

        if (_saveData != null)
        {
            LvLbl.text = _saveData.UserInfo.Lv + "级";
            SaveTimeLbl.text = _saveTime;
        }

        IDLbl.text = ProxyUser.Instance.UserId.ToString();
        NickNameLbl.text = Common.GetShowNickName(ProxyUser.Instance.NickName);

        // The key label depends on the login mode. Traditional guest and VIP logins show their
        // stored passwords, while no traditional login, or a non-traditional build, shows the
        // stored request key. Any other traditional login type leaves the label unchanged.
        if (ConfigManager.Instance.IsTraditional)
        {
            if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType == TraditionalLoginType.YouKe)
            {
                KeyLbl.text = PlayerPrefs.GetString(PlayerPrefsEnum.YouKePWD.ToString(), string.Empty);
            }
            else if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType == TraditionalLoginType.VIP)
            {
                KeyLbl.text = PlayerPrefs.GetString(PlayerPrefsEnum.LoginPWD.ToString(), string.Empty);
            }
            else if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType == TraditionalLoginType.None)
            {
                KeyLbl.text = PlayerPrefsUtil.GetString(PlayerPrefsEnum.ReqKey.ToString(), string.Empty);
            }
        }
        else
        {
            KeyLbl.text = PlayerPrefsUtil.GetString(PlayerPrefsEnum.ReqKey.ToString(), string.Empty);
        }
    }

    /// <summary>
    /// Returns true only when the whole panel is considered closed. That happens from the main
    /// view, or when no view is active, and all three views are hidden. From the load view or the
    /// third view it returns to the main view, restores the title and returns false, so
    /// SystemSecondPanels keeps the container open.
    /// </summary>
    public override bool ClosePanel()
    {
        if (MainPanelPanel.activeSelf)
        {
            MainPanelPanel.SetActive(false);
            LoadAccountPanel.SetActive(false);
            LianXiKeFuPanel.SetActive(false);
            return true;
        }

        // Neither sub-view branch falls through to a return, so both reach the final false.
        if (LoadAccountPanel.activeSelf)
        {
            MainPanelPanel.SetActive(true);
            LoadAccountPanel.SetActive(false);
            LianXiKeFuPanel.SetActive(false);
            _manager.ChangeTitle("存档管理");
        }
        else if (LianXiKeFuPanel.activeSelf)
        {
            MainPanelPanel.SetActive(true);
            LoadAccountPanel.SetActive(false);
            LianXiKeFuPanel.SetActive(false);
            _manager.ChangeTitle("存档管理");
        }
        else
        {
            MainPanelPanel.SetActive(false);
            LoadAccountPanel.SetActive(false);
            LianXiKeFuPanel.SetActive(false);
            return true;
        }

        return false;
    }

    public void Invoke_Save()
    {
        // Throttles manual uploads. For example, with a duration of 10 and a timing of 3.5, the
        // tip shows (int)(10 - 3.5 + 1) = 7 seconds, and no request is sent.
        if (ProxyUser.Instance.UploadUserSaveTiming < Common.HandUploadUserSaveDuration)
        {
            HudTips.Instance.PlayTip(
                string.Format("操作次数过多,请{0}秒后再试",
                    (int)(Common.HandUploadUserSaveDuration - ProxyUser.Instance.UploadUserSaveTiming + 1f)));
            return;
        }

        ProxyUser.Instance.ReqUploadUserSave();
    }

    /// <summary>
    /// Asks for the account's save list; its arrival opens the load view (OnGetSaveListSuccess).
    /// </summary>
    public void Invoke_Load()
    {
        ProxyUser.Instance.ReqGetSaveList();
    }

    public void Invoke_LoadOk()
    {
        // Loads by the current user id and the stored request key, not by the _cId parsed from the
        // save list.
        ProxyUser.Instance.ReqLoadUserSave(ProxyUser.Instance.UserId, PlayerPrefsUtil.GetString(
            PlayerPrefsEnum.ReqKey.ToString(),
            string.Empty));
    }

    public void Invoke_LoadCancle()
    {
        // Called from the load view, so ClosePanel takes the step-back branch to the main view.
        ClosePanel();
    }

    public override void OnServerControlSuccess()
    {
        base.OnServerControlSuccess();
        UpdateUI();
    }

    public void OnGetSaveListSuccess()
    {
        // Reached through the save-list broadcast after Invoke_Load. JieXi must run before
        // UpdateUI so the level and time labels show the new save.
        MainPanelPanel.SetActive(false);
        LoadAccountPanel.SetActive(true);
        LianXiKeFuPanel.SetActive(false);
        _manager.ChangeTitle("档案读取");

        JieXi();
        UpdateUI();
    }

    public void OnLoadUserSaveSuccess()
    {
        MainPanelPanel.SetActive(true);
        LoadAccountPanel.SetActive(false);
        LianXiKeFuPanel.SetActive(false);
        UpdateUI();
    }

    /// <summary>
    /// Uses only the first entry of the save list, and returns early without touching the cached
    /// fields when the list is missing or empty.
    /// </summary>
    private void JieXi()
    {
        if (ProxyUser.Instance.RecSaveList == null || ProxyUser.Instance.RecSaveList.SaveList == null ||
            ProxyUser.Instance.RecSaveList.SaveList.Count <= 0) return;

        var data = ProxyUser.Instance.RecSaveList.SaveList[0];
        _saveTime = data.SaveTime.ToString();
        // The content is URL-decoded first and then deserialized as JSON into a RecLogin. A
        // failure in either step throws out of the success handler.
        _saveData = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(data.Content));
        _cId = data.Cid;
    }
}
