/*
 * Shows the daily active-value progress bar with one reward box per DailyTaskAchieveValueData row.
 * Init prepares the awards popup, builds the boxes, and spaces them along the slider sprite's
 * width in proportion to each row's NeedValue against the largest NeedValue, then calls SetData.
 * SetData reads the current active value and the claimed box ids from the login user info, and
 * UpdateUI pushes them into the label, the slider and each box. While registered through
 * AddListener, an ADD_ITEMS_SUCCESS message reloads the data and plays a sound, and a box
 * selection message sets that box to Opening.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;
using DG.Tweening;

public class DailyTaskActiveValuePanel : MonoBehaviour
{
    public GameObject BoxPref;
    public GameObject BoxRoot;
    public UI2DSprite SliderSprite;
    public UILabel CurValueLbl;
    public UISlider CurValueSlider;
    private List<DailyTaskBox> _boxs;

    public DailyTaskAwardsPanel DailyTaskAwardsPanel;

    private int _maxLength;
    //获得活跃值最大值
    private int _getMaxValue;
    //当前活跃值
    private int _curActivyValue;
    //当前领取的活跃值ID列表
    private List<int> _hasGetActivyRewardIds;
    public void Init()
    {
        DailyTaskAwardsPanel.Init();

        // Slider sprite width in UI units; box x positions are scaled into this range.
        _maxLength = SliderSprite.width;
        BoxPref.SetActive(false);

        // Boxes are built only when the list is empty, so repeated Init calls reuse them and only
        // refresh the data.
        if (_boxs == null || _boxs.Count == 0)
        {
            _boxs = new List<DailyTaskBox>();
            // This is the largest NeedValue across all rows; it maps to the right end of the bar
            // and to a full slider.
            _getMaxValue = 0;
            foreach (DailyTaskAchieveValueData item in DataManager.DailyTaskAchieveValueData)
            {
                if (item.NeedValue > _getMaxValue)
                {
                    _getMaxValue = item.NeedValue;
                }
            }

            foreach (DailyTaskAchieveValueData item in DataManager.DailyTaskAchieveValueData)
            {
                DailyTaskBox box = Instantiate(BoxPref).GetComponent<DailyTaskBox>();
                box.transform.parent = BoxRoot.transform;
                box.transform.localScale = Vector3.one;
                // Float division keeps fractional positions. For example, width 400, max 120 and
                // NeedValue 60 give x = 400 / 120 * 60 = 200, the middle of the bar.
                box.transform.localPosition = new Vector3((float)_maxLength / _getMaxValue * item.NeedValue, 0, 0);
                box.Init(this, item);
                _boxs.Add(box);
            }
        }
        // Runs on every Init, so reopening the panel shows fresh values even when the boxes
        // already exist.
        SetData();
    }

    public void AddListener()
    {
        // Each AddListener call should be matched by ReleaseListener with the same handlers so
        // that they are removed.
        BroadcastMsg.Instance.AddListener(MSG_HUD.ADD_ITEMS_SUCCESS.ToString(), OnAddItemsSuccess);
        BroadcastMsg.Instance.AddListener<DailyTaskBox>(MSG_HUD.ON_SELECT_DAILYBOX.ToString(), OnSelectBox);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ADD_ITEMS_SUCCESS.ToString(), OnAddItemsSuccess);
        BroadcastMsg.Instance.ReleaseListener<DailyTaskBox>(MSG_HUD.ON_SELECT_DAILYBOX.ToString(), OnSelectBox);
    }

    public void SetData()
    {
        _curActivyValue = ProxyUser.Instance.RecLogin.UserInfo.ActiveValue;
        _hasGetActivyRewardIds = ProxyUser.Instance.RecLogin.UserInfo.HasFinishBoxRewardIds;
        UpdateUI();
    }

    private void OnAddItemsSuccess()
    {
        SetData();
        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
    }

    public void UpdateUI()
    {
        CurValueLbl.text = _curActivyValue.ToString();
        // Fraction of the largest threshold; for example, 60 of 120 fills the slider halfway.
        CurValueSlider.value = (float)_curActivyValue / _getMaxValue;
        foreach (DailyTaskBox item in _boxs)
        {
            item.gameObject.SetActive(true);

            // Each box gets the current value and whether its own Id is among the claimed ids.
            item.SetData(_curActivyValue, _hasGetActivyRewardIds.Contains(item.Data.Id));
        }


    }
    private void OnSelectBox(DailyTaskBox selectedItem)
    {
        // Selection only changes the box's state; no data is reloaded here.
        selectedItem.StateType = DailyTaskBox.DailyTaskBoxStateType.Opening;
    }


}
