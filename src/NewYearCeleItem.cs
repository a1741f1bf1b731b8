/*
 * Shows one New Year mission row. SetData stores the mission id and calls UpdateUI, which reads
 * the mission row, shows its first reward, and takes progress and status from ProxyNewYear. It
 * then turns on the go, get or finished button that matches the status. GetRewards asks for the
 * reward and hands UpdateUI over as the callback, so the row refreshes afterwards; MoveTo slides
 * the row vertically.
 */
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

    /// <summary>
    /// Set only by SetData, which must run before UpdateUI or GetRewards.
    /// </summary>
    private int CeleId;

    private NewItem item;

    public int Index;

    public void SetIndex(int i)
    {
        Index = i;
    }

    public void SetData(HudNewYearCele _manager, int _CeleId)
    {
        CeleId = _CeleId;
        UpdateUI();
    }

    public void UpdateUI()
    {
        NewYearSevenDayMissons data = DataManager.GetObject(DataManager.NewYearSevenDayMissons, CeleId);

        // HaveIp picks which of the two description texts is shown.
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
        // The reward icon is created on the first refresh and reused on later ones.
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
        // For MissionReward "1001;5|1002;3" this shows item 1001 with count 5.
        item.Init(int.Parse(reward[0]), int.Parse(reward[1]), false, true, false, 0);
        _result = Singleton<ProxyNewYear>.Instance.CheckSevenDayCeleStatus(CeleId);
        // The count is red while progress is below the target and green once it is reached.
        string t = _result.FenZi < _result.FengMu ? redPrefix : greenPrefix;
        // FenZi 3 and FengMu 4 give 0.75; a FengMu of 0 shows a full bar instead of dividing by
        // zero.
        JdSlider.value = _result.FengMu > 0 ? _result.FenZi * 1.0f / _result.FengMu : 1f;
        // [-] closes only the red or green color, so "/target" stays in the brown prefix.
        JdLbl.text = string.Format("{0}{1}{2}[-]/{3}", grayPrefix, t, Common.GetEasyNumStr(_result.FenZi), Common.GetEasyNumStr(_result.FengMu));

        GoBtn.SetActive(_result.status == SevenDayCeleStatus.UnFinish);

        GetBtn.SetActive(_result.status == SevenDayCeleStatus.CanGet);

        FinishBtn.SetActive(_result.status == SevenDayCeleStatus.Finish);
    }

    public void GetRewards()
    {
        Singleton<ProxyNewYear>.Instance.GetItemRewards(CeleId, UpdateUI, Index);
    }

    public void MoveTo(float posY)
    {
        // The tween takes 0.5 seconds and also sets the local x and z to 0.
        transform.DOLocalMove(new Vector3(0, posY, 0), 0.5f).SetEase(Ease.InOutQuad);
    }
}
