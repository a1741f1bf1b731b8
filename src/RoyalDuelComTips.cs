/*
 * Shows one reusable tips popup in three modes: end, buff totals and one-click sweep. OpenPanel
 * records the mode and the OK and cancel callbacks, then activates the matching sub-panel. BtnOk
 * and BtnCancle each run their callback and then ClosePanel. Closing after a Fast opening sets the
 * sweep flag in both local and web save info and asks WebServerMonitor to save. SetData fills the
 * sweep prompt with a layer count.
 */
using UnityEngine;

public class RoyalDuelComTips : MonoBehaviour
{
    private HudRoyalDuel _manager;
    private Callback OkCallback;
    private Callback CancleCallback;
    /// <summary>
    /// 打开面板特效
    /// </summary>
    public PanelEffect PanelEffect;
    /// <summary>
    /// 结束界面
    /// </summary>
    public GameObject EndPanel;
    /// <summary>
    /// 一键扫荡界面
    /// </summary>
    public GameObject FastSaoDangPanel;
    /// <summary>
    /// Buff叠加总览界面
    /// </summary>
    public GameObject BuffAddPanel;
    //buff叠加总览展示lbl
    public UILabel AttackAddPctLbl;
    public UILabel DefenceAddPctLbl;
    public UILabel HealthAddPctLbl;
    public UILabel AddDamageAddPctLbl;
    public UILabel CriticalAddPctLbl;
    public UILabel AntiDamageAddPctLbl;

    public UILabel FastTips;
    //当前层数，一键扫荡用
    private int _layer;
    //类型
    private RoyalTipsType type;

    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
    }
    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
        if(type == RoyalTipsType.Fast)
        {
            // Every close in Fast mode sets these, whether it comes through OK, cancel or a direct
            // ClosePanel call.
            ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.IsSaoDangFlag = true;
            ProxyRoyalDuel.Instance.WebRoyalDuelSaveInfo.IsSaoDangFlag = true;
            WebServerMonitor.Instance.SaveLoginMsgPerFrame = true;
        }
    }
    public void OpenPanel(RoyalTipsType _type,Callback callOk = null, Callback callCancle = null)
    {
        type = _type;
        PanelEffect.Do();
        this.gameObject.SetActive(true);
        OkCallback = callOk;
        CancleCallback = callCancle;
        // A type without a case keeps whatever sub-panels were already active. Only BuffAdd also
        // refreshes its labels.
        switch (_type)
        {
            case RoyalTipsType.End:
                PanelSelect(true, false, false);
                break;
            case RoyalTipsType.BuffAdd:
                PanelSelect(false,false,true);
                UpdateBuffAddUI();
                break;
            case RoyalTipsType.Fast:
                PanelSelect(false, true, false);
                break;
        }
    }


    public void BtnOk()
    {
        if(OkCallback != null) OkCallback();
        ClosePanel();
    }
    public void BtnCancle()
    {
        if (CancleCallback != null) CancleCallback();
        ClosePanel();
    }


    /// <summary>
    /// 处理插值类型建议直接用buff类型
    /// </summary>
    public void UpdateBuffAddUI()
    {
        SetProperty(AttackAddPctLbl, RoyalDuelBuffType.AddAttack);
        SetProperty(DefenceAddPctLbl, RoyalDuelBuffType.AddDefence);
        SetProperty(HealthAddPctLbl, RoyalDuelBuffType.AddHealth);
        SetProperty(AddDamageAddPctLbl, RoyalDuelBuffType.AddDamage);
        SetProperty(CriticalAddPctLbl, RoyalDuelBuffType.Critical);
        SetProperty(AntiDamageAddPctLbl, RoyalDuelBuffType.ReduceDamage);
    }
    private void SetProperty(UILabel _lbl,RoyalDuelBuffType _type)
    {
        if (ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.SaoDangBuffDatas.ContainsKey((int)_type))
        {
            // Passes "<type number>;<value>" to HandleBuffStr, with the value formatted to four
            // decimals; for example, a stored 0.15 becomes "…;0.1500". Types with no entry show
            // 0%.
            _lbl.text = ProxyRoyalDuel.Instance.HandleBuffStr((int)_type + ";" +ProxyRoyalDuel.Instance.LocalRoyalDuelSaveInfo.SaoDangBuffDatas[(int)_type].ToString("#0.0000"));
        }
        else
        {
            _lbl.text = "0%";
        }
    }

    /// <summary>
    /// 传入扫荡层数
    /// </summary>
    /// <param name="layer"></param>
    public void SetData(int layer)
    {
        _layer = layer;
        UpdateFastUI();
    }
    public void UpdateFastUI()
    {
        // The prompt shows the last value given to SetData; before any call, _layer is 0.
        FastTips.text = string.Format("是否需要一键扫荡前面{0}关关卡", _layer);
    }

    /// <summary>
    /// Each OpenPanel case passes exactly one true flag, so only one sub-panel shows.
    /// </summary>
    private void PanelSelect(bool showEnd,bool showFastSaoDang,bool showBuffAdd)
    {
        EndPanel.SetActive(showEnd);
        FastSaoDangPanel.SetActive(showFastSaoDang);
        BuffAddPanel.SetActive(showBuffAdd);
    }
}
