/*
 * Shows one day's reward in the one-time seven-day login panel and decides what tapping it does.
 * Init caches the reward's item and card data, and SetData derives the claim state from the user's
 * no-loop flag and then rebuilds the view. A single callback field, run by Invoke_Get, holds
 * either OpenDetailPanel or a claim action installed by the owning HUD. SetDeLeGate fills that
 * field only when it is empty, and UpdateUI and OnGetReward clear it at the points where the
 * action must change. IsSeven switches between the ordinary icon cell and the final-day cell with
 * its own loaded picture.
 */
using Broadcast;
using System.Collections.Generic;
using UnityEngine;

public class DailyNoLoopAwardItem : MonoBehaviour
{
    public UILabel DayIndexLbl;
    public UILabel AwardName;
    public UILabel AwardNum;

    public bool IsSeven;

    public Transform ItemRoot;
    public Animation GetAnimation;
    public GameObject CanGetEffect;
    public GameObject BgMask;
    /// <summary>
    /// Tap action; it is set back to null whenever a different action must go in, because
    /// SetDeLeGate never overwrites it.
    /// </summary>
    Callback callback;
    NewItem _item;
    GameObject _obj;
    WeekLoginAwardData _data;
    public WeekLoginAwardData Data { get { return _data; } }
    [SerializeField]
    private GetSevenDayItemState _getSevenDayItemState;
    public GetSevenDayItemState GetSevenDayItemState { get { return _getSevenDayItemState; } }

    NewItemData _rewardItemData;
    CardData _cardData;
    public List<UI2DSprite> Sprites;

    public void Init(WeekLoginAwardData data)
    {
        _data = data;

        _rewardItemData = Ex.GetObject(DataManager.NewItemData, _data.RewardId1);
        _cardData = Ex.GetCardDataByItemID(DataManager.CardData, _data.RewardId1);
    }

    public void Invoke_Get()
    {
        if (callback != null)
        {
            callback();
        }
    }
    public void SetDeLeGate(Callback _callback)
    {
        // The first caller wins: later calls are ignored until callback is reset to null.
        if (callback == null)
        {
            callback = _callback;
        }
    }
    public void SetData()
    {
        _UpDateState();
        UpdateUI();
    }
    void _UpDateState()
    {
        // With flag F and HasReward H, day F+1 is CanGet when H is false and CanNotGet when H is
        // true, and day F is HasGet when H is true. For example, with F = 2 and H = true, days 1
        // and 2 are HasGet and days 3 onward are CanNotGet. Every day lands in one branch.
        if (_data.Dayth == (ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag + 1) && !ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginHasReward)
        {
            _getSevenDayItemState = GetSevenDayItemState.CanGet;
        }
        else if (_data.Dayth == (ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag + 1) && ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginHasReward)
        {
            _getSevenDayItemState = GetSevenDayItemState.CanNotGet;
        }
        else if (_data.Dayth == ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag && ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginHasReward)
        {
            _getSevenDayItemState = GetSevenDayItemState.HasGet;
        }
        else if (_data.Dayth < (ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag + 1))
        {
            _getSevenDayItemState = GetSevenDayItemState.HasGet;
        }
        else if (_data.Dayth > (ProxyUser.Instance.RecLogin.UserInfo.WeekNoLoopLoginRewardFlag + 1))
        {
            _getSevenDayItemState = GetSevenDayItemState.CanNotGet;
        }
    }

    public void UpdateUI()
    {
        if (!IsSeven)
        {
            // The icon is built once, with ItemRoot scaled to 1.5. NumTriger chooses whether the
            // count is drawn on the icon; without it, the fragment marker is hidden.
            if (_item == null)
            {
                _item = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);

                _item.transform.parent = ItemRoot.transform;
                ItemRoot.transform.localScale = Vector3.one * 1.5f;
                _item.transform.localScale = Vector3.one;
                _item.transform.localPosition = Vector3.zero;
                if (!_data.NumTriger)
                {
                    _item.m_alignment = AlignMentType.OnlyPic;
                    _item.Init(_data.RewardId1, _data.RewardNum1, false, true, false,0);
                    _item.FragmentIcon.SetActive(false);
                }
                else
                {
                    _item.m_alignment = AlignMentType.OnlyPicAndNum;
                    _item.Init(_data.RewardId1, _data.RewardNum1, false, true, false, 0);
                }

            }
            _item.Collider2D.enabled = true;

            // Character fragments open the detail panel on tap; clearing the handlers first keeps
            // repeated UpdateUI calls from stacking them.
            if (_rewardItemData.ItemType == (int)ItemType.CharacterFlagment)
            {
                _item.Collider2D.GetComponent<UIEventTrigger>().onClick.Clear();
                _item.Collider2D.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(OpenDetailPanel));
            }
        }
        else
        {
            
            // The replacement picture is loaded and instantiated once, and only when the record
            // names one.
            if (_data.ReplacementPic != string.Empty && _obj == null)
            {
                UnityEngine.GameObject go = GameRunningData.Instance.Load(_data.ReplacementPic) as UnityEngine.GameObject;
                _obj = GameObject.Instantiate(go);

                _obj.transform.parent = ItemRoot.transform;
                _obj.transform.localScale = Vector3.one;
                _obj.transform.localPosition = Vector3.zero;


            }
            // Installs the detail panel as the tap action only if no action is set yet.
            SetDeLeGate(OpenDetailPanel);
        }
        DayIndexLbl.text = string.Format("第[efec83]{0}[-]天", _data.Dayth.ToString());
        // The final-day title uses the card's name, passed through GetNameByIp when HaveIp is
        // false.
        if (IsSeven)
        {
            if (ConfigManager.Instance.HaveIp)
            {
                AwardName.text = "御姐“" + _cardData.Name + "”伴君行";
            }
            else
            {
                AwardName.text = "御姐“" + Common.GetNameByIp(_cardData.Name) + "”伴君行";
            }

        }
        else
        {
            if (!ConfigManager.Instance.HaveIp)
            {
                // Without HaveIp, a record-level AppearItemName switches the text to
                // AppearItemNameNoIP; otherwise NameNoIp is used in place of Name when it is
                // present.
                if (_data.AppearItemName == null)
                {
                    if (string.IsNullOrEmpty(_rewardItemData.NameNoIp))
                    {
                        AwardName.text = _rewardItemData.Name;
                    }
                    else
                    {
                        AwardName.text = _rewardItemData.NameNoIp;
                    }
                }
                else
                {
                    AwardName.text = _data.AppearItemNameNoIP;
                }
            }
            else
            {
                if (_data.AppearItemName == null)
                {
                    AwardName.text = _rewardItemData.Name;
                }
                else
                {
                    AwardName.text = _data.AppearItemName;
                }
            }
        }

        AwardNum.text = "X" + _data.RewardNum1.ToString();

        if (_getSevenDayItemState == GetSevenDayItemState.HasGet)
        {
            GetAnimation.transform.localScale = Vector3.one;
            CanGetEffect.gameObject.SetActive(false);

            BgMask.SetActive(true);
        }
        else
        {
            if (_getSevenDayItemState == GetSevenDayItemState.CanGet)
            {
                CanGetEffect.gameObject.SetActive(true);
                // A claimable ordinary cell disables its icon collider. A claimable final cell
                // drops the detail action so the HUD's claim action can take its place.
                if (!IsSeven)
                {
                    _item.Collider2D.enabled = false;
                }
                else
                {
                    callback = null;
                }
            }
            else
            {
                CanGetEffect.gameObject.SetActive(false);
            }
            GetAnimation.transform.localScale = Vector3.zero;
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

    HudItemDetail hudItemDetail;
    Vector2 _touchPos;
    /// <summary>
    /// Anchors the detail HUD at the current pointer position and passes both the item and card
    /// data; nothing opens when Init has not run.
    /// </summary>
    public void OpenDetailPanel()
    {

        hudItemDetail = null;
        _touchPos = (Vector2)Input.mousePosition;
        if (_data != null)
        {
            hudItemDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail2, true) as HudItemDetail;
            if (hudItemDetail != null)
            {
                hudItemDetail.SetData(_rewardItemData, _cardData, _touchPos);
            }
        }

    }
    public void OnGetReward()
    {
        // Cleared first so that UpdateUI, through SetDeLeGate, can put the detail action back on a
        // final-day cell once it is claimed.
        callback = null;
        SetData();
        GetAnimation.Play();
        AudioManager.PlaySound(AudioManager.GetItemPath, 0.1f, 1f);
    }
}
