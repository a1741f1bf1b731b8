/*
 * One task row on the seven-day screen. It shows the description, a reward icon, a progress bar
 * with text, and the button for its status. SetData stores the task id and owner HUD, then
 * UpdateUI reads the config row and asks ProxySevenDay for status. The owner's sortTask reads the
 * resulting _result. GoToHud opens the HUD named in the config after lock checks. GetRewards
 * claims the reward with this row's index, and its callback refreshes the owner first and then the
 * row.
 */
using UnityEngine;
using PG;
using DG.Tweening;

public class SevenDayCeleItem : MonoBehaviour
{
    public UILabel TitleLbl;

    public GameObject GoBtn;

    public GameObject GetBtn;

    public GameObject FinishBtn;

    public Transform ItemRoot;

    public UISlider JdSlider;

    public UILabel JdLbl;

    /// <summary>
    /// Public so the owner can sort rows by status. Filled on each UpdateUI.
    /// </summary>
    public SevenDayCeleResult _result;

    private int CeleId;

    private NewItem item;

    private HudSevenDayCelebration manager;

    /// <summary>
    /// Slot set by the owner after sorting. It is passed to GetItemRewards with the claim.
    /// </summary>
    public int Index;

    private float _t;

    public void SetIndex(int i)
    {
        Index = i;
    }
    public void SetData(HudSevenDayCelebration _manager, int _CeleId)
    {
        CeleId = _CeleId;
        manager = _manager;
        UpdateUI();
    }

    public void UpdateUI()
    {
        SevenDaysActivty sev = DataManager.GetObject(DataManager.SevenDaysActivty, CeleId);

        if (ConfigManager.Instance.HaveIp)
        {
            TitleLbl.text = sev.MIssionDescribe;
        }
        else
        {
            TitleLbl.text = sev.MIssionDescribeNoIP;
        }
        var grayPrefix = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        var greenPrefix = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
        var redPrefix = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        // The reward icon is created once per row and reused whenever the row shows another task.
        if (item == null)
        {
            item = GameObject.Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
            item.m_alignment = AlignMentType.OnlyPicAndNum;
            item.transform.parent = ItemRoot;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
        }
        // MissionReward is read as "item id;count", for example "1001;5" gives item 1001 with
        // count 5. int.Parse throws if either part is missing or not a number.
        item.Init(int.Parse(sev.MissionReward.Split(new char[] { ';' })[0]), int.Parse(sev.MissionReward.Split(new char[] { ';' })[1]), false, true, false, 0);
        _result = Singleton<ProxySevenDay>.Instance.CheckSevenDayCeleStatus(CeleId);
        // Progress below the goal is red, and green once the goal is reached.
        string t = _result.FenZi < _result.FengMu ? redPrefix : greenPrefix;
        // Example: 3 of 5 gives 0.6. A goal of 0 makes the float division give infinity or NaN
        // instead of throwing.
        JdSlider.value = _result.FenZi * 1.0f / _result.FengMu;
        // Brown base, then the red or green numerator closed by [-], then the goal: for example
        // "3/5".
        JdLbl.text = string.Format("{0}{1}{2}[-]/{3}", grayPrefix, t, Common.GetEasyNumStr(_result.FenZi), Common.GetEasyNumStr(_result.FengMu));

        // Each known status shows only its own button, so the three buttons never show together.
        GoBtn.SetActive(_result.status == SevenDayCeleStatus.UnFinish);

        GetBtn.SetActive(_result.status == SevenDayCeleStatus.CanGet);

        FinishBtn.SetActive(_result.status == SevenDayCeleStatus.Finish);
    }

    public void MoveTo(float posY)
    {
        _t = 0.5f;
        // Slides to the new height over 0.5 s with an ease in and out. The owner uses this after a
        // task finishes.
        transform.DOLocalMove(new Vector3(0, posY, 0), _t).SetEase(Ease.InOutQuad);
    }

    public void GoToHud()
    {
        HudType type = HudType.None;
        SevenDaysActivty sys = DataManager.GetObject(DataManager.SevenDaysActivty, CeleId);
        string param = sys.Param;
        // Returns when the config's GoToHud text does not parse to a HudType.
        if (!EnumUtil.TryParse(sys.GoToHud, out type, HudType.None))
            return;
        if (type == HudType.HudCaveRushSelect && !SystemUtil.IsUnlockSystem(SystemType.CaveRush))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.CaveRush));
            return;
        }
        if (type == HudType.HudRoyalDuel && !SystemUtil.IsUnlockSystem(SystemType.RoyalDuel))
        {
            HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.RoyalDuel));
            return;
        }
        // Any system mapped to this HUD that is still locked also blocks the jump and shows that
        // system's tip.
        foreach (var kvp in Common.SystemToHudsDict)
        {
            if (kvp.Value == type && !SystemUtil.IsUnlockSystem(kvp.Key))
            {
                HudTips.Instance.PlayTip(SystemUtil.GetLockTip(kvp.Key));
                return;
            }
        }
        if (type == HudType.HudNewLottery)//幸悦摇奖
        {
            // A Param of "3" opens the weapon lottery. Any other value opens the normal lottery.
            if (param.Equals("3"))
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWWEAPONLOTTERY_HUD.ToString());
            }
            else
            {
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.MAINLIBAOPANEL_OPEN_NEWLOTTERY_HUD.ToString());
            }
            HudManager.Instance.CloseHud(HudType.HudSevenDayCelebration);
            return;
        }
        else if (type == HudType.HudCaveRushSelect)//开始活动
        {
            // A layer of 0 or less opens the selection screen. Otherwise the run screen opens
            // directly.
            if (ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.CurrentLayer <= 0)
            {
                HudManager.Instance.OpenHudAsync(HudType.HudCaveRushSelect);
            }
            else
            {
                HudManager.Instance.OpenHudAsync(HudType.HudCaveRush);
            }
        }
        else
        {
            var hud = HudManager.Instance.OpenHud(type, true);
            if (hud != null)
            {
                // Any non-empty config Param is handed to the opened HUD.
                if (!string.IsNullOrEmpty(param))
                    hud.GoTo(param);   //打开界面参数   
                if (type == HudType.HudLevelMap)
                    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.CLICK_MAO_XIAN.ToString());
            }
        }
        // The celebration closes only after a jump. The lock checks return earlier and leave it
        // open.
        HudManager.Instance.CloseHud(HudType.HudSevenDayCelebration);
    }

    public void GetRewards()
    {
        Singleton<ProxySevenDay>.Instance.GetItemRewards(CeleId, GetCallBack, Index);
    }

    private void GetCallBack()
    {
        // The owner reloads and re-sorts all rows first. This row then refreshes its own data.
        manager.UpdateUI();
        UpdateUI();
    }
}
