/*
 * Shows one clickable character head on the town screen that can hand out a daily award. SetData
 * is called first. It records the card and decides, from a stored last-claim time and the server's
 * login tags, whether the award can be claimed today. It then loads the award row and, depending
 * on the award type, gift-bag or lottery data, and calls UpdateUI, which loads the head art and
 * animation and shows the award icon only when claimable. Invoke_Click sends the award items,
 * opens the lottery panel when lottery data exists and writes the claim time that the next SetData
 * reads. Later clicks trigger a story plot for the card instead.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;

using UnityEngine;
using Debug = PG.DebugEx;


public class TownPopAwardItem : MonoBehaviour
{
    public GameObject Root;
    public UI2DSprite ItemSprite;
    public UI2DSprite HeadSprite;

    public List<Sprite> MoodsSprite = new List<Sprite>();

    private List<LotteryData> _lotteryDatas;
    private GiftBagData _giftBagData;
    private NewItemData _firstItemData;
    public BoxCollider2D BoxCollider2D;
    private AwardData _awwardData;

    public List<PanelEffect> CloseItemEffect;

    private string _playerPrefs;
    private bool _touchFirstTime;//首次点击,为了只有第一次能点击成功。
    private bool _canGetByTime;//能不能获取奖励，按天来算。

    public Animation HeadAnim;
    private int _cardId;

    public int CardID;
    public TownPopAwardType TownPopAwardType = TownPopAwardType.NoGift;

    #region

    public void SetData(int cardId)
    {
        _cardId = cardId;
        BoxCollider2D.enabled = false;
        Root.SetActive(false);
        _touchFirstTime = true;
        // The key depends only on the award type, so every item of the same type shares one daily
        // claim record.
        _playerPrefs = "TownPopAward_" + TownPopAwardType.ToString();
        // When nothing is stored, Common.LongLongTime stands in as the last claim time for
        // IsAnotherDay to compare.
        string lstr = PlayerPrefsUtil.GetString(_playerPrefs, Common.LongLongTime);
        if (Common.IsAnotherDay(lstr))
        {
            _canGetByTime = true;
        }
        else
        {
            _canGetByTime = false;
        }
        // A player whose server-side tags lack this key may claim, whatever the local record says.
        if (ProxyUser.Instance.RecLogin != null && !ProxyUser.Instance.RecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(_playerPrefs))
        {
            _canGetByTime = true;
        }

        _awwardData = GetAwardData(TownPopAwardType);
        _firstItemData = DataManager.NewItemData.GetObject(_awwardData.ItemID1);
        _giftBagData = null;
        _lotteryDatas = null;
        if (TownPopAwardType == TownPopAwardType.NoGift)
        {
            _giftBagData = null;
            _lotteryDatas = null;
        }
        else if (TownPopAwardType == TownPopAwardType.Lottery)
        {
            // Server control is used only when it has been received, has been requested and names
            // a nonzero gift id; otherwise the default big gift bag is loaded.
            if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.HasReqServerControl &&
                ProxyUser.Instance.RecServerControl.GiftPack.GiftId != 0)
            {
                _giftBagData = DataManager.GiftBagData.GetObject(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
                // When the id matches no gift bag, it is looked up as a lottery instead; only this
                // path fills _lotteryDatas.
                if (_giftBagData == null)
                {
                    _lotteryDatas =
                        DataManager.GetLotteryData(ProxyUser.Instance.RecServerControl.GiftPack.GiftId);
                }
            }
            else
            {
                _giftBagData = DataManager.GiftBagData.GetObject(Common.NoControlBigGiftBagId);
            }
        }
        else if (TownPopAwardType == TownPopAwardType.GifgBag)
        {
            _giftBagData = Common.RandomGiftBagByRule(GiftBagType.NormalGiftBag, true);
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        PlayHeadAnimation();
        if (_awwardData == null || _firstItemData == null)
        {
            Root.SetActive(false);
        }
        Root.SetActive(true);
        // Root stays visible with the award icon only on the first touch of a claimable day;
        // otherwise it is hidden.
        if (_touchFirstTime && _canGetByTime)
        {
            ItemSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Goods/JinTiao");
        }
        else
        {
            Root.SetActive(false);
        }
        Root.GetComponent<DialogShine>().AutoPlay = true;
    }

    public void PlayHeadAnimation()
    {
        SkinData tSkinData = DataManager.GetDefaultSkinData(_cardId);
        HeadSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() +
            "/$QHead/Q_" + tSkinData.ShortModelName);
        if (HeadSprite.sprite2D == null)
        {//没有默认成影的
            HeadSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() +
            "/$QHead/Q_ChengYing");
        }
        HeadSprite.MakePixelPerfect();

        // Re-enables the collider that SetData disabled, so clicks are accepted only once the head
        // has loaded.
        BoxCollider2D.enabled = true;
        CardID = _cardId;
        string datapath = ResourceType.Animation.ToString() + "/" + DataManager.CharacterData.GetObject(_cardId).Q_HeadAnim;
        // A null or empty Q_HeadAnim leaves just the folder prefix and slash, which this check
        // catches and replaces with the default clip.
        if (string.IsNullOrEmpty(datapath) || datapath == ResourceType.Animation.ToString() + "/") //空路径检测
        {
            datapath = ResourceType.Animation.ToString() + "/Q_JueSe_02"; //默认动画
        }
        HeadAnim.clip = GameRunningData.Instance.Load<AnimationClip>(datapath, CacheResType.None);

        HeadAnim.AddClip(HeadAnim.clip, HeadAnim.clip.name);
        HeadAnim.gameObject.SetActive(true);
        HeadAnim.Play(HeadAnim.clip.name);
    }

    public void Invoke_Click()
    {
        if (_canGetByTime && _touchFirstTime)
        {
            // Zero item ids are skipped; Dictionary.Add throws if two slots share the same nonzero
            // id.
            Dictionary<int, int> items = new Dictionary<int, int>();
            if (_awwardData != null)
            {
                if (_awwardData.ItemID1 != 0)
                {
                    items.Add(_awwardData.ItemID1, _awwardData.ItemNum1);
                }
                if (_awwardData.ItemID2 != 0)
                {
                    items.Add(_awwardData.ItemID2, _awwardData.ItemNum2);
                }
                if (_awwardData.ItemID3 != 0)
                {
                    items.Add(_awwardData.ItemID3, _awwardData.ItemNum3);
                }
                ProxyUser.Instance.ExChangeItemTip = "主界面_Q版人物";
                // items is passed by ref, and the callback reads it afterwards: amounts under keys
                // 1 and 2 are reported with the Gold_Get and Silver_Get events.
                ProxyUser.Instance.ReqAddItems(ref items, new Callback(()=>
                {
                    if (items.ContainsKey(1))
                    {
                        CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.点击Q版角色.ToString(), items[1]);
                    }
                    if (items.ContainsKey(2))
                    {
                        CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.点击Q版角色.ToString(), items[2]);
                    }
                }), null);
            }
            if (_lotteryDatas != null)
            {
                List<int> tempInts = new List<int>();
                // Ids already drawn for the first lottery entry are handed to the panel; a missing
                // or null entry becomes an empty list.
                if (ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts.ContainsKey(_lotteryDatas[0].LotteryId))
                {
                    tempInts = ProxyUser.Instance.RecLogin.UserInfo.DrawedGifts[_lotteryDatas[0].LotteryId];
                    if (tempInts == null)
                    {
                        tempInts = new List<int>();
                    }
                }
                HudLottery tHudLottery = HudManager.Instance.OpenHud(HudType.HudLottery) as HudLottery;
                tHudLottery.SetData(_lotteryDatas, tempInts, false, false);
            }
            // SetData later reads this timestamp back under the same key to decide whether another
            // day has passed.
            PlayerPrefsUtil.SetString(_playerPrefs, ServerTime.Instance.GetTime(true).ToString("yyyy-MM-dd HH:mm:ss"));
        }
        else 
        {
            // Random.Range(1, 4) yields 1 to 3, appended as a digit. Example: card 101 with a roll
            // of 2 gives "91012", which is parsed as 91012.
            string plotId = "9" + _cardId.ToString() + UnityEngine.Random.Range(1, 4);
            PlotManager.Instance.TriggerPlot(int.Parse(plotId));
        }
        if (_touchFirstTime && _canGetByTime)
        {
            for (int i = 0; i < CloseItemEffect.Count; i++)
            {
                if (i == 0)
                {
                    // Only the first effect receives the callback, which resets the icon position
                    // and hides Root when the effect finishes.
                    CloseItemEffect[i].Do(0, false, DoCloseCallback);
                }
                else
                {
                    CloseItemEffect[i].Do(0);
                }
            }
        }
        else
        {
            Root.SetActive(false);
        }
        // Cleared on every click, so until SetData runs again each further click takes the plot
        // branch and hides Root.
        _touchFirstTime = false;
    }

    private void DoCloseCallback()
    {
        ItemSprite.gameObject.transform.localPosition = Vector3.zero;
        Root.SetActive(false);
    }

    public AwardData GetAwardData(TownPopAwardType type)
    {
        int ID = 0;
        if (type == TownPopAwardType.NoGift)
        {
            ID = 160;
        }
        else if (type == TownPopAwardType.Lottery)
        {
            ID = 161;
        }
        else if (type == TownPopAwardType.GifgBag)
        {
            ID = 162;
        }
        return DataManager.AwardData.GetObject(ID);
    }
    #endregion
}
