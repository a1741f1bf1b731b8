/*
 * Drives the shake-count progress bar and its reward boxes. Init stores the current shake count,
 * sets up the slider and lays out the count boxes evenly along the bar. It then refreshes the
 * boxes and the level-up box. The count boxes compare CurShakeValue with their threshold and the
 * claimed ids in ShakeTreeInfo. The level box shows the lowest unclaimed level reward. Broadcast
 * messages keep both up to date, so AddListener and ReleaseListener must be called in pairs with
 * the same handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShakeScrollBarPanel : MonoBehaviour
{
    public UI2DSprite SliderSprite;               //进度条对象
    public UISlider CurValueSlider;              //slider对象
    [SerializeField]
    private List<ShakeTreeBox> awardsBoxs;     //奖励箱子
    public ShakeAwardPanel ShakeAwardsPanel;     //奖励展示板
    public ShakeTreeBox LevelAwardBox;          //升级宝箱
    private float maxLength;                       //所能显示的最大长度
    private float getMaxValue;                     //可以领取奖励的最大值
    public HudYaoQianShu manager;
    public ShakeTreeUpdatePanel TreeUpdatePanel;
    public SliderProgress SliderCtrl;

    /// <summary>
    /// Current shake count. It is fed to the slider and to every box's SetData.
    /// </summary>
    public int CurShakeValue;
    private int showLevelBoxId = 1;
    private Dictionary<int, int> progressValues = new Dictionary<int, int>()
    {
        { 1,   20 }
    };
    public ShakeTreeDataManager Manager { get { return Singleton<ShakeTreeDataManager>.Instance; } }
    public Transform BoxRoot;

    /// <summary>
    /// Reward ids the player has already claimed, read live from the login data each time.
    /// </summary>
    private List<int> HasGetShakeNumberRewardIds { get { return ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo.TimeRewardsId; } }
    private List<int> HasGetShakeLevelRewardIds { get { return ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo.LevelRewardsId; } }

    public void Init(HudYaoQianShu _manager, int _num)
    {
        manager = _manager;
        CurShakeValue = _num;
        SliderCtrl.Init(CurShakeValue, CurValueSlider, null, null, "", progressValues,false);
        // myInit must run before UpdateUI, because it binds each box to its reward config and
        // UpdateUI reads that config.
        myInit();
        UpdateUI();
        UpdateLevelAwardBox();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void myInit()
    {
        ShakeAwardsPanel.Init();
        maxLength = SliderSprite.height;             //得到进度条的长度

        // The box root is moved to a fixed offset on every Init.
        BoxRoot.localPosition = new Vector3(64.0f,-86.8f,0);
        getMaxValue = DataManager.ShakeTimeMaxValue;
        for (int i = 0; i < awardsBoxs.Count; i++)
        {
            awardsBoxs[i].transform.localScale = Vector3.one;
            // The height simplifies to maxLength × i / 4. With a bar height of 400, the boxes sit
            // at 0, 100, 200 and 300. Box i is bound to ShakeTimeRewardData[i], so the config
            // needs at least as many entries as there are boxes.
            awardsBoxs[i].transform.localPosition = new Vector3(awardsBoxs[i].transform.localPosition.x, (maxLength / getMaxValue) * ((getMaxValue / 4) * i), awardsBoxs[i].transform.localPosition.z);
            awardsBoxs[i].Init(this, DataManager.ShakeTimeRewardData[i]);
        }
    }

    private int getLowestLevelAwardId()
    {
        // Starts at index 1, so entry 0 is never offered. Returns the first entry whose id is not
        // yet claimed.
        for (var i = 1; i < DataManager.ShakeLevelRewardData.Count; i++)
        {
            if (!HasGetShakeLevelRewardIds.Contains(DataManager.ShakeLevelRewardData[i].ID))
            {
                return DataManager.ShakeLevelRewardData[i].ID;
            }
        }

        // When everything is claimed, the last entry is shown. UpdateLevelAwardBox then hides the
        // box at tree level 20.
        return DataManager.ShakeLevelRewardData[DataManager.ShakeLevelRewardData.Count - 1].ID;
    }

    /// <summary>
    ///添加监听
    /// </summary>
    public void AddListener()
    {
        // ShakeTreeBox broadcasts FINISH_SHAKETREE_LEVELBOX_FLAG one second after a claim, which
        // lands in UpdateLevelAwardBox here.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ADD_ITEMS_SUCCESS.ToString(), OnAddItemsSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.FINISH_SHAKETREE_BOX_FLAG.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.FINISH_SHAKETREE_LEVELBOX_FLAG.ToString(), UpdateLevelAwardBox);
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ADD_ITEMS_SUCCESS.ToString(), OnAddItemsSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.FINISH_SHAKETREE_BOX_FLAG.ToString(), UpdateUI);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.FINISH_SHAKETREE_LEVELBOX_FLAG.ToString(), UpdateLevelAwardBox);
    }

    private void OnAddItemsSuccess()
    {
        UpdateUI();
        UpdateLevelAwardBox();
        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f, 1);
    }

    /// <summary>
    /// 更新升级奖励宝箱UI
    /// </summary>
    public void UpdateLevelAwardBox()
    {
        // Skips the refresh while a claim request is in flight. ShakeTreeBox clears IsGetting when
        // the reward arrives.
        if (MonoSingleton<ProxyShakeTree>.instance.IsGetting)
        {
            return;
        }
        showLevelBoxId= getLowestLevelAwardId();
        LevelAwardBox.Init(this, DataManager.GetShakeTreeLevelRewardByID(showLevelBoxId));

        // Passed to SetLevelData as the level the box needs. 999 keeps the box in DontGet for any
        // real tree level. 1 makes it claimable at any level of 1 or more, so only CanUpgradeShake
        // decides.
        EncryptInt canUpGrade = 999;
        bool _boo = DataManager.CanUpgradeShake((int)Manager.TreeInfo.Level, ProxyUser.Instance.RecLogin.UserInfo.Lv, Manager.TreeInfo.Exp);
        if (_boo)
        {
            canUpGrade = 1;
        }
        int curLevel = Singleton<ShakeTreeDataManager>.Instance.TreeInfo.Level;
        bool hasGetLevelAward = HasGetShakeLevelRewardIds.Contains(showLevelBoxId);
        // At tree level 20 with the shown reward claimed, the box is hidden instead of shown as
        // opened.
        if (curLevel == 20 && hasGetLevelAward)
        {
            LevelAwardBox.gameObject.SetActive(false);
        }
        else
        {
            LevelAwardBox.SetLevelData(canUpGrade, curLevel, hasGetLevelAward);
        }
        // Called after the box changes so MovePanel can reposition it.
        manager.MovePanel.UpdatePos();
    }

    public void UpdateOnceBoxUI()
    {
        // Unlike UpdateUI, this refreshes only boxes whose threshold equals the current count
        // exactly, and plays their glow particle. Config index i is used as the box index, so
        // config and box order must match.
        SliderCtrl.Play(CurShakeValue, null);
        for (int j = 0; j < awardsBoxs.Count; j++)
        {
            for (int i = 0; i < DataManager.ShakeTimeRewardData.Count; i++)
            {
                if (CurShakeValue == DataManager.ShakeTimeRewardData[i].ShakeNumber)
                {
                    awardsBoxs[i].SetData(CurShakeValue, HasGetShakeNumberRewardIds.Contains(awardsBoxs[i].Data.ID));
                    if (awardsBoxs[i].isInit)
                    {
                        awardsBoxs[i].PlayParticle();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void UpdateUI()
    {
        SliderCtrl.Play(CurShakeValue, null);
        for (int i = 0; i < awardsBoxs.Count; i++)
        {
            // Each box picks its state from its own threshold and whether its id is in the claimed
            // list.
            awardsBoxs[i].SetData(CurShakeValue, HasGetShakeNumberRewardIds.Contains(awardsBoxs[i].Data.ID));
        }
    }
}
