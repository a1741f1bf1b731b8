using UnityEngine;
using DG.Tweening;

/// <summary>
/// 新春庆典任务列表的一行：任务说明、进度、奖励，以及前往、领取、已完成按钮
/// </summary>
public class NewYearCeleItem : MonoBehaviour
{
    public UILabel TitleLbl;

    public GameObject GoBtn;

    public GameObject GetBtn;

    public GameObject FinishBtn;

    public Transform ItemRoot;

    public UISlider JdSlider;

    public UILabel JdLbl;

    public SevenDayCeleResult _result;

    private int CeleId;

    private NewItem item;

    private HudNewYearCele manager;

    public int Index;

    public void SetIndex(int i)
    {
        Index = i;
    }

    public void SetData(HudNewYearCele _manager, int _CeleId)
    {
        CeleId = _CeleId;
        manager = _manager;
        UpdateUI();
    }

    public void UpdateUI()
    {
        NewYearSevenDayMissons data = DataManager.GetObject(DataManager.NewYearSevenDayMissons, CeleId);

        if (ConfigManager.Instance.HaveIp)
        {
            TitleLbl.text = data.MIssionDescribe;
        }
        else
        {
            TitleLbl.text = data.MIssionDescribeNoIP;
        }
        var grayPrefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        var greenPrefix = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
        var redPrefix = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        if (item == null)
        {
            item = GameObject.Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
            item.m_alignment = AlignMentType.OnlyPicAndNum;
            item.transform.parent = ItemRoot;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
        }
        // MissionReward为"itemId;count|itemId;count"，显示第一项
        string[] reward = data.MissionReward.Split('|')[0].Split(';');
        item.Init(int.Parse(reward[0]), int.Parse(reward[1]), false, true, false, 0);
        _result = Singleton<ProxyNewYear>.Instance.CheckSevenDayCeleStatus(CeleId);
        string t = _result.FenZi < _result.FengMu ? redPrefix : greenPrefix;
        JdSlider.value = _result.FengMu > 0 ? _result.FenZi * 1.0f / _result.FengMu : 1f;
        JdLbl.text = string.Format("{0}{1}{2}[-]/{3}", grayPrefix, t, Common.GetEasyNumStr(_result.FenZi), Common.GetEasyNumStr(_result.FengMu));

        GoBtn.SetActive(_result.status == SevenDayCeleStatus.UnFinish);

        GetBtn.SetActive(_result.status == SevenDayCeleStatus.CanGet);

        FinishBtn.SetActive(_result.status == SevenDayCeleStatus.Finish);
    }

    public void MoveTo(float posY)
    {
        transform.DOLocalMove(new Vector3(0, posY, 0), 0.5f).SetEase(Ease.InOutQuad);
    }

    public void GoToHud()
    {
        HudType type = HudType.None;
        NewYearSevenDayMissons data = DataManager.GetObject(DataManager.NewYearSevenDayMissons, CeleId);
        if (!EnumUtil.TryParse(data.GoToHud, out type, HudType.None))
            return;
        // 所属系统未解锁时只提示
        foreach (var kvp in Common.SystemToHudsDict)
        {
            if (kvp.Value == type && !SystemUtil.IsUnlockSystem(kvp.Key))
            {
                HudTips.Instance.PlayTip(SystemUtil.GetLockTip(kvp.Key));
                return;
            }
        }
        var hud = HudManager.Instance.OpenHud(type, true);
        if (hud != null && !string.IsNullOrEmpty(data.Param))
        {
            hud.GoTo(data.Param);
        }
        HudManager.Instance.CloseHud(HudType.HudNewYearCele);
    }

    public void GetRewards()
    {
        Singleton<ProxyNewYear>.Instance.GetItemRewards(CeleId, GetCallBack, Index);
    }

    private void GetCallBack()
    {
        manager.UpdateUI();
        UpdateUI();
    }
}
