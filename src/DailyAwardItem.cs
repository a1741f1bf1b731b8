/*
 * Shows one day's reward in the repeating weekly login panel. Init stores the day's award record
 * and looks up the reward item's data. SetData then derives the claim state from the user's weekly
 * flag and calls UpdateUI, which builds the reward icon once and styles the cell by that state.
 * OnGetReward repeats SetData and then plays the claim animation, so Init must run before either
 * of them.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;

public class DailyAwardItem : MonoBehaviour
{

    public UILabel DayIndexLbl;
    public UILabel VipTypeLbl;
    public UILabel VipAddValueLbl;
    public UILabel AwardName;
    public UILabel AwardNum;
    public Transform ItemRoot;
    public Animation GetAnimation;
    public GameObject CanGetEffect;


    /// <summary>
    /// Reward icon, created by UpdateUI the first time it runs and reused on every later refresh.
    /// </summary>
    NewItem _item;
    WeekLoginAwardData _data;
    public WeekLoginAwardData Data { get { return _data; } }

    GetSevenDayItemState _getSevenDayItemState;
    public GetSevenDayItemState GetSevenDayItemState { get { return _getSevenDayItemState; } }

    NewItemData _rewardItemData;

    public List<UI2DSprite> Sprites;

    public void Init(WeekLoginAwardData data)
    {
        _data = data;

        _rewardItemData = Ex.GetObject(DataManager.NewItemData, _data.RewardId1);
    }

    public void SetData()
    {
        // The flag counts claimed days, so flag + 1 is the next claimable day: with a flag of 3,
        // day 4 is CanGet and days 1 to 3 are HasGet.
        if (_data.Dayth == (ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1))
        {
            _getSevenDayItemState = GetSevenDayItemState.CanGet;
        }
        else if (_data.Dayth < (ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1))
        {
            _getSevenDayItemState = GetSevenDayItemState.HasGet;
        }
        else if ((!ProxyUser.Instance.RecLogin.UserInfo.WeekLoginHasReward && _data.Dayth > (ProxyUser.Instance.RecLogin.UserInfo.WeekLoginRewardFlag + 1)))
        {
            // Reached only while WeekLoginHasReward is false; when it is true, a later day keeps
            // whatever state it held before.
            _getSevenDayItemState = GetSevenDayItemState.CanNotGet;
        }
        UpdateUI();
    }


    public void UpdateUI()
    {
        // Built once; its collider is switched off so the icon takes no taps.
        if (_item == null)
        {
            _item = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);

            _item.transform.parent = ItemRoot.transform;
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = Vector3.zero;
            _item.m_alignment = AlignMentType.OnlyPic;
            _item.Init(_data.RewardId1, _data.RewardNum1,false, true);
            _item.Collider2D.enabled = false;
        }

        DayIndexLbl.text = "第" + Common.GetChineseNum(_data.Dayth) + "天";
        VipTypeLbl.text = string.Format("vip{0}", _data.VipLv);
        // Both VIP labels are filled and coloured below but stay hidden.
        VipTypeLbl.gameObject.SetActive(false);
        VipAddValueLbl.gameObject.SetActive(false);

        VipAddValueLbl.text = string.Empty;
        AwardName.text = _rewardItemData.Name;
        AwardNum.text = "X" + _data.RewardNum1.ToString();

        // Claimed days show GetAnimation's object at full scale, darken every sprite including the
        // icon's, and grey the VIP labels; other days scale that object to zero and keep
        // everything white.
        if (_getSevenDayItemState == GetSevenDayItemState.HasGet)
        {

            GetAnimation.transform.localScale = Vector3.one;
            CanGetEffect.gameObject.SetActive(false);
            SetSpritesColor(Color.black);
            VipTypeLbl.color = new Color(0xa7 / 255f, 0xa7 / 255f, 0xa7 / 255f, 1);
            VipAddValueLbl.color = new Color(0xa7 / 255f, 0xa7 / 255f, 0xa7 / 255f, 1);
        }
        else
        {
            if (_getSevenDayItemState == GetSevenDayItemState.CanGet)
            {
                CanGetEffect.gameObject.SetActive(true);
            }
            else
            {
                CanGetEffect.gameObject.SetActive(false);
            }
            GetAnimation.transform.localScale = Vector3.zero;
            SetSpritesColor(Color.white);
            VipTypeLbl.color = Color.white;
            VipAddValueLbl.color = Color.white;
        }
    }

    public void SetSpritesColor(Color color)
    {
        for (int i = 0; i < Sprites.Count; ++i)
        {
            if (Sprites[i] != null)
            {
                Sprites[i].color = color;
            }
        }
        if (_item != null)
        {

            _item.SetSpritesColor(color);
        }
    }

    public void OnGetReward()
    {
        // The state is recomputed from the user's current flag before the animation plays, so the
        // flag must already count the claim.
        SetData();
        GetAnimation.Play();
        AudioManager.PlaySound(AudioManager.GetItemPath, 0.1f, 1f);
    }
}
