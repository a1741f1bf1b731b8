/*
 * Shared confirmation dialog with an OK button, a Cancel button or both. Callers get it through
 * Instance, then call ShowDialog with a type, a title, optional callbacks and layout values.
 * ShowDialog stores these, lays out the buttons in UpdateUI and shows the panel with its effect.
 * The button handlers hide the panel and run the stored callback once. The static strings are
 * ready-made titles for common errors and prompts.
 */
using UnityEngine;

public class HudDialog : HudBase
{
    /// <summary>
    /// Each callback runs at most once per ShowDialog call, since the Invoke methods clear it
    /// before calling it.
    /// </summary>
    private Callback _okCallback;
    private Callback _cancleCallback;
    private string _title;
    private HudDialogType _dialogType;
    private string _okBtnName;
    private string _cancleBtnName;
    public GameObject BtnRoot;
    public GameObject OkBtn;
    public GameObject CancleBtn;
    public UILabel OkBtnLbl;
    public UILabel CancleBtnLbl;
    public UILabel TitleLbl;
    public GameObject Panel;
    public PanelEffect PanelEffect;
    public static string VersionError = "当前版本过低,请下载最新版本";
    public static string QuitApplication = "确定要退出游戏?";
    public static string FightResultReConnect = "网络错误,请重试";
    public static string FightResultError = "无法重连,请检查您的网络设置";
    public static string MemoryEncryptError = "文明游戏，请勿内存修改数据";
    public static HudDialog Instance
    {
        get
        {
            // Every access calls HudManager.OpenHud for the dialog HUD and casts the result; the
            // value is null if that result is not a HudDialog.
            HudBase hudBase = HudManager.Instance.OpenHud(HudType.HudDialog, true);
            return hudBase as HudDialog;
        }
    }

    /// <summary>
    /// 显示对话框
    /// </summary>
    /// <param name="dialogType">对话框类型,默认为确定类型</param>
    /// <param name="title">标题文字</param>
    /// <param name="okCallback">确定回调</param>
    /// <param name="cancleCallback">取消回调</param>
    /// <param name="okBtnName">确定按钮自定义文字，基本不用</param>
    /// <param name="cancleBtnName">取消按钮自定义文字，基本不用</param>
    /// <param name="titlePosY">标题文字的高度位置，基本不用</param>
    public void ShowDialog(HudDialogType dialogType, string title, Callback okCallback = null,
        Callback cancleCallback = null, string okBtnName = "确定", string cancleBtnName = "取消", float titlePosY = -5f, float colorR = 0.63137254901960784313725490196078f, float colorG = 0.15686274509803921568627450980392f, float colorB = 0.15686274509803921568627450980392f,int fontSize = 24,float btnPosY = 5f)
    {
        BtnRoot.transform.localPosition = new Vector3(BtnRoot.transform.localPosition.x, btnPosY,
            BtnRoot.transform.localPosition.z);
        TitleLbl.transform.localPosition = new Vector3(TitleLbl.transform.localPosition.x, titlePosY,
            TitleLbl.transform.localPosition.z);
        // Keeps the label's current alpha and replaces only the red, green and blue parts.
        TitleLbl.color = new Color(colorR,colorG,colorB,TitleLbl.color.a);
        TitleLbl.fontSize = fontSize;
        _dialogType = dialogType;
        _title = title;
        _okCallback = okCallback;
        _cancleCallback = cancleCallback;
        _okBtnName = okBtnName;
        _cancleBtnName = cancleBtnName;
        // UpdateUI reads the fields set just above, so it has to come after them.
        UpdateUI();
        Panel.SetActive(true);
        PanelEffect.Do(0,false,null,true);
    }

    public void UpdateUI()
    {
        TitleLbl.text = _title;
        OkBtnLbl.text = _okBtnName;
        CancleBtnLbl.text = _cancleBtnName;
        // A single button sits at x 66. With both buttons, OK goes to x 124.11 and Cancel to x
        // 7.8. Any other type leaves button visibility as it was.
        if (_dialogType == HudDialogType.Ok)
        {
            OkBtn.SetActive(true);
            CancleBtn.SetActive(false);
            OkBtn.transform.localPosition = new Vector3(66f, 0f, 0f);
        }
        else if (_dialogType == HudDialogType.Cancle)
        {
            OkBtn.SetActive(false);
            CancleBtn.SetActive(true);
            CancleBtn.transform.localPosition = new Vector3(66f, 0f, 0f);
        }
        else if (_dialogType == HudDialogType.OkCancle)
        {
            OkBtn.SetActive(true);
            CancleBtn.SetActive(true);
            OkBtn.transform.localPosition = new Vector3(124.11f, 0f, 0f);
            CancleBtn.transform.localPosition = new Vector3(7.8f, 0f, 0f);
        }
    }

    public void Invoke_Ok()
    {
        // The panel is hidden before the callback runs, so a callback that calls ShowDialog again
        // reopens the dialog with its own callbacks intact.
        Panel.SetActive(false);
        if (_okCallback != null)
        {
            Callback okCallback = _okCallback;
            // Cleared before the call so that a second tap can't fire the same action twice.
            _okCallback = null;
            okCallback();
        }
    }

    public void Invoke_Cancle()
    {
        // Same order as Invoke_Ok, applied to the cancel callback.
        Panel.SetActive(false);
        if (_cancleCallback != null)
        {
            Callback cancleCallback = _cancleCallback;
            _cancleCallback = null;
            cancleCallback();
        }
    }
}
