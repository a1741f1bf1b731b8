/*
 * Drives one activity-value reward box. Init binds a DailyTaskAchieveValueData record and loads
 * its closed and open art. SetData turns the current activity value and the claimed flag into a
 * DailyTaskBoxStateType, and UpdateUI then shows either the static root with the closed or open
 * sprite, or the animated root. Clicking a claimable box plays the opening animation, asks the
 * server to mark the box, broadcasts ON_SELECT_DAILYBOX and requests its up to three reward items.
 * Clicking a box in any other state only previews its rewards through the owning
 * DailyTaskActiveValuePanel.
 */
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

public class DailyTaskBox : MonoBehaviour
{
    public UILabel NeedValueLbl;
    public Animator BoxStateAnim;

    /// <summary>
    /// 动态显示(开箱子动画)
    /// </summary>
    public GameObject DymicRoot;
    /// <summary>
    /// 静态显示 
    /// </summary>
    public GameObject StaticRoot;

    public GameObject CanGetFx; //可领取的时候，有特效显示

    public UI2DSprite CloseSprite;

    public UI2DSprite OpenSprite;

    public UI2DSprite StaticCloseSprite;

    public UI2DSprite StaticOpenSprite;


    private DailyTaskAchieveValueData _data;
    private int _curValue;
    private bool _hasGet;

    /// <summary>
    /// Public, so other code can set it; SetData leaves it untouched while it is Opening.
    /// </summary>
    public DailyTaskBoxStateType StateType;
    public DailyTaskAchieveValueData Data
    {
        get { return _data ; }
    }

    public void Init(DailyTaskActiveValuePanel manager, DailyTaskAchieveValueData data)
    {
        _manager = manager;
        _data = data;
        // The sprite paths end with the box Id, so each box record needs its own Box_Off_ and
        // Box_On_ textures.
        CloseSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Hud/$ActiveValueBox/Box_Off_" + _data.Id.ToString());
        OpenSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Hud/$ActiveValueBox/Box_On_" + _data.Id.ToString());

        StaticCloseSprite.sprite2D = CloseSprite.sprite2D;
        StaticOpenSprite.sprite2D = OpenSprite.sprite2D;

        NeedValueLbl.text = _data.NeedValue.ToString();
    }

    /// <summary>
    /// 设置宝箱数据
    /// </summary>
    /// <param name="curValue"></param>
    /// <param name="hasGet"></param>
    public void SetData(int curValue, bool hasGet)
    {
        // Both roots start hidden; each of the four state branches in UpdateUI then enables
        // exactly one of them.
        DymicRoot.SetActive(false);
        StaticRoot.SetActive(false);

        _curValue = curValue;

        // An Opening box keeps its state so the running animation is not replaced. Otherwise a
        // claimed box wins, then the value decides: with NeedValue 60, a current value of 45 gives
        // DontGet and 60 gives CanGet.
        if (StateType != DailyTaskBoxStateType.Opening)
        {
            if (hasGet)
            {
                StateType = DailyTaskBoxStateType.HasGet;
            }
            else if (!hasGet && _data.NeedValue > _curValue)
            {
                StateType = DailyTaskBoxStateType.DontGet;
            }
            else if (!hasGet && _data.NeedValue <= _curValue)
            {
                StateType = DailyTaskBoxStateType.CanGet;
            }
        }


        UpdateUI();
    }

    public void UpdateUI()
    {
        if (StateType == DailyTaskBoxStateType.DontGet)
        {
            DymicRoot.SetActive(false);
            StaticRoot.SetActive(true);
            StaticCloseSprite.gameObject.SetActive(true);
            StaticOpenSprite.gameObject.SetActive(false);
        }
        else if (StateType == DailyTaskBoxStateType.HasGet)
        {
            DymicRoot.SetActive(false);
            StaticRoot.SetActive(true);
            StaticCloseSprite.gameObject.SetActive(false);
            StaticOpenSprite.gameObject.SetActive(true);
        }
        else if (StateType == DailyTaskBoxStateType.CanGet)
        {
            DymicRoot.SetActive(true);
            StaticRoot.SetActive(false);

            BoxStateAnim.Play("DouDong");

            if (CanGetFx != null)
            {
              CanGetFx.SetActive(true);
            }
            
        }
        else if (StateType == DailyTaskBoxStateType.Opening)
        {
            DymicRoot.SetActive(true);
            StaticRoot.SetActive(false);
            BoxStateAnim.Play("Opening");

            if (CanGetFx != null)
            {
                CanGetFx.SetActive(false);
            }

            // After the animation starts, the state becomes HasGet, so the next SetData or
            // UpdateUI shows the static open sprite.
            StateType = DailyTaskBoxStateType.HasGet;
            
        }
    }


    private DailyTaskActiveValuePanel _manager;
#region 响应事件
    /// <summary>
    /// 点击宝箱,领取奖励
    /// </summary>
    public void Invoke_Click()
    {
        // Returning here means no server request and no broadcast happen for a box that is not
        // claimable.
        if (StateType != DailyTaskBoxStateType.CanGet)
        {
            _manager.DailyTaskAwardsPanel.OpenShowAwardsPanel(_data);
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1f);
            return;
        }

        // The opening animation starts here directly; this method does not change StateType.
        BoxStateAnim.Play("Opening");


        ProxyUser.Instance.ReqFinishDailyTaskBoxFlag(_data.Id);

        // A reward id of 0 marks an empty slot; the ids must differ, since Dictionary.Add throws
        // on a repeated key.
        Dictionary<int, int> rewards = new Dictionary<int, int>();
        if (_data.RewardItemId1 != 0)
        {
            rewards.Add(_data.RewardItemId1, _data.RewardItemNum1);
        }
        if (_data.RewardItemId2 != 0)
        {
            rewards.Add(_data.RewardItemId2, _data.RewardItemNum2);
        }
        if (_data.RewardItemId3 != 0)
        {
            rewards.Add(_data.RewardItemId3, _data.RewardItemNum3);
        }

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_SELECT_DAILYBOX.ToString(), this);

        ProxyUser.Instance.ExChangeItemTip = "每日任务_活跃度宝箱";
        // rewards is passed by ref; the callback reads it once the request completes and reports
        // the amounts under keys 1 and 2 as Gold_Get and Silver_Get events.
        ProxyUser.Instance.ReqAddItems(ref rewards,
                                       new Callback(() =>
                                       {
                                           if (rewards.ContainsKey(1))
                                           {
                                               CollectInfoManager.OnSourcesOutputConsumpt(
                                                   TalkingDataEvent.Gold_Get, SourceGetChineseType.任务及活动.ToString(),
                                                   rewards[1]);
                                           }
                                           if (rewards.ContainsKey(2))
                                           {
                                               CollectInfoManager.OnSourcesOutputConsumpt(
                                                   TalkingDataEvent.Silver_Get, SourceGetChineseType.任务及活动.ToString(),
                                                   rewards[2]);
                                           }
                                       }),
                                       null);
    }

#endregion

    /// <summary>
    /// DontGet means the value is below NeedValue; CanGet means reached but unclaimed; HasGet means
    /// claimed; Opening is never set by SetData, is played once by UpdateUI and is then turned into
    /// HasGet.
    /// </summary>
    public enum DailyTaskBoxStateType
    {
        DontGet,
        CanGet,
        HasGet,
        Opening

    }
}
