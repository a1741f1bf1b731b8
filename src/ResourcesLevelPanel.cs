/*
 * Drives one resource-level entry. Init picks this panel's level data by ResourceLevelType, finds
 * the matching record in ProxyUser's resource-level info and passes its remaining count and last
 * fight time to SetData. SetData works out the cooldown left from server time, and Update counts
 * it down each frame while _isCD is set. The display methods show the lock state, tries left and
 * countdown. The two Invoke handlers check the unlock level and tries (and VIP, or the cooldown)
 * before opening the prompt or starting the level.
 */
using UnityEngine;

public class ResourcesLevelPanel : MonoBehaviour
{
    private HudResources _manager;

    public ResourceLevelType ResourceLevelType;

    public UILabel LvLimitLbl;
    public GameObject LevelComplete;
    public UI2DSprite BtnSprite;
    public UILabel TipsLbl;//提示，剩余次数

    public UILabel CountDownLbl;
    public GameObject CountDownRoot;

    /// <summary>
    /// SetData takes the cooldown branch when this is zero, but the first Update then clears _isCD
    /// because the count is zero.
    /// </summary>
    public int CanPassTimes;
    public long LastFightTimeRop;
    /// <summary>
    /// Never below zero after SetData; Update lowers it by frame time.
    /// </summary>
    public double _remindSecond;

    private bool _isCD;

    private NewLevelData _levelData;

    public void Init(HudResources manager)
    {
        _manager = manager;

        _levelData = Ex.GetObject(DataManager.NewLevelData, (int)ResourceLevelType);

        // Every matching record is applied, so the last match wins; with no match the panel keeps
        // its previous values and display.
        foreach (var infor in ProxyUser.Instance.RecResourceLevelInfo.info)
        {
            if (infor.type==(int)ResourceLevelType)
            {
                // lasttime must be in a format DateTime.Parse accepts, otherwise it throws
                // FormatException.
                SetData(infor.leftnum, System.DateTime.Parse(infor.lasttime));
                Util.GetCurrentTime();
            }
        }

    }

    public void SetData(int remindNum, System.DateTime lastFightTime)
    {
        CanPassTimes = remindNum;
        System.TimeSpan timeSpan = ServerTime.Instance.GetTime(true) - lastFightTime;
        // Example with a cooldown setting of 600: a fight 450 seconds ago leaves 150 seconds, and
        // a fight 700 seconds ago gives -100, which is clamped to 0.
        _remindSecond = Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_COOL_DOWN_TIME) - timeSpan.TotalSeconds;
        if (_remindSecond < 0)
            _remindSecond = 0;
        // The countdown is hidden only when no time remains and tries are left; for example 0
        // seconds with 2 tries hides it.
        if (_remindSecond <= 0.0f && remindNum > 0)
        {
            _isCD = false;
            CountDownRoot.SetActive(false);
        }
        else
        {

            _isCD = true;
            CountDownRoot.SetActive(true);
        }
        UpdateUI();
    }

    void Update()
    {
        if (_isCD)
        {
            _remindSecond -= Time.deltaTime;
            // Counting stops when time runs out or no tries are left, and the label is still
            // refreshed once in that frame.
            if (_remindSecond <= 0.0f || CanPassTimes == 0)
            {
                _isCD = false;
                CountDownRoot.SetActive(false);
            }
            UpdateCoundDownDisplay();
        }
    }

    void UpdateUI()
    {
        UpdateLockDisplay();
        UpdateRemindDisplay();
        UpdateCoundDownDisplay();
    }


    public void UpdateLockDisplay()
    {
        // Below the unlock level the level-limit row replaces the tips label; otherwise the tips
        // label is shown.
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv < _levelData.UnlockLevel)
        {
            LvLimitLbl.transform.parent.gameObject.SetActive(true);
            TipsLbl.gameObject.SetActive(false);

            LvLimitLbl.parent.gameObject.SetActive(true);
            LvLimitLbl.text = "[fee11b]" + _levelData.UnlockLevel + "[-]级解锁";

        }
        else
        {
            LvLimitLbl.transform.parent.gameObject.SetActive(false);
            TipsLbl.gameObject.SetActive(true);
        }
    }

    public void UpdateRemindDisplay()
    {
        if (CanPassTimes == 0)
        {
            TipsLbl.text = "[634037]今日次数已用完[-]";
            // The button is blackened when no tries are left.
            BtnSprite.color = Color.black;
        }
        else
        {
            TipsLbl.text = "[634037]今日剩余[-][A12828]" + CanPassTimes + "[-][634037]次[-]";
        }

        // The completed mark shows only for an unlocked level with no tries left.
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv < _levelData.UnlockLevel )
            LevelComplete.SetActive(false);
        else if (CanPassTimes == 0)
            LevelComplete.SetActive(true);
       
        else LevelComplete.SetActive(false);
    }

    public void UpdateCoundDownDisplay()
    {
        // Truncates to whole seconds before formatting, so 59.8 shows as 59.
        CountDownLbl.text = "战斗冷却: " + Util.ToTimeMinutes((int)_remindSecond);
    }

    //开始关卡
    public void Invoke_OpenLevel()
    {

        // The checks run in the order lock, tries, cooldown; the first one that fails shows a tip
        // and stops.
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv < _levelData.UnlockLevel)
        {
            HudTips.Instance.PlayTip("达到" + _levelData.UnlockLevel + "级后解锁");
            return;
        }

        if (CanPassTimes == 0)
        {
            HudTips.Instance.PlayTip("今日次数已用完");
            return;
        }
        if (_isCD)
        {
            HudTips.Instance.PlayTip("请稍后再来");
            return;
        }

        // Records which HUD to return to, clears the room state and selects this level's id, then
        // loads the test scene as a single-test fight.
        GameRunningData.Instance.BattleToMainHud = _manager.HudType;

        ProxyRoom.Instance.RoomState=null;
        ConfigManager.Instance.TestLevel = _levelData.Id;

        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test);

    }
    //选取一键完成界面
    public void Invoke_YiJianWanCheng()
    {
        if (ProxyUser.Instance.RecLogin.UserInfo.Lv < _levelData.UnlockLevel)
        {
			HudTips.Instance.PlayTip("达到" + _levelData.UnlockLevel + "级后解锁");
            return;
        }


        int vipLv;
        // On failure, vipLv carries the VIP level that the tip names as needed.
        if (!ProxyVip.Instance.CheckFuncOpen(FuncType.ResLevelYiJianComplete, out vipLv))
        {
			HudTips.Instance.PlayTip(string.Format("vip等级不足，请提升至vip{0}", vipLv));
            return;
        }

        if (CanPassTimes == 0)
        {
            HudTips.Instance.PlayTip("今日次数已用完");
            return;
        }
        // The cooldown is not checked here; the prompt receives the level type and the tries left.
        HudPrompt hud = HudManager.Instance.OpenHud(HudType.HudPrompt) as HudPrompt;
        hud.SetData((int)ResourceLevelType, CanPassTimes);
    }

}
