/*
 * Detail popup for one bond. It lays out member cards and reward items, shows the name,
 * description, progress and bonuses, and offers the claim button. Init stores the bond, the
 * originating row, the completion flag and the panel; UpdateUI then draws the cards, rewards,
 * buttons, bonuses and texts in turn. OnGetAwardClick sends the claim request, requests the reward
 * items, and refreshes the row and the tab red points so the list matches the popup.
 */
using System.Collections.Generic;
using Broadcast;
using System;
using System.Text;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class XiaYuanXiangQingPanel : MonoBehaviour
{
#region Variable
    public PanelEffect Effect;
    public UILabel  EventNameLbl;
    public UILabel EventDescribeLbl;
    public UILabel PercentumLbl;
    public UISlider PercentumSilder;

    public Transform CardRoot;
    public Transform AwardRoot;

    [SerializeField]private List<Card> cardList;
    [SerializeField]private List<NewItem> itemList;
    private CharacterBandData curData;
    private XiaYuanItem xiaYuanItem;

    public GameObject btnGet;
    public GameObject btnFinish;
    public GameObject btnUnFinish;

    public XiangQingAddPropertyPanel propertyList;
    /// <summary>
    /// Captured at Init from the bond's completion check and never recomputed, so the buttons and
    /// bonus colors follow the state at opening.
    /// </summary>
    bool isFinish;

    [SerializeField]
    private float cardOffset = 75;
    [SerializeField]
    private float itemOffset = 75;
    #endregion

    private XiaYuanPanel manager;

    #region Public Method

    public void Init(CharacterBandData _curData, XiaYuanPanel _manager, XiaYuanItem _xiayuanItem,bool _isFinish)
    {
        curData = _curData;
        xiaYuanItem = _xiayuanItem;
        isFinish = _isFinish;
        this.manager = _manager;
        UpdateUI();
        

    }
    

    public void UpdateUI()
    {
        // Centers the cards by member count with x = -215 - (count - 2) * 40, so two members give
        // -215, four give -295 and one gives -175.
        CardRoot.localPosition = new Vector3(-215 - (curData.CharacterGroupList.Count - 2) * 40, -148, 0);
        for (int i = 0; i < cardList.Count; ++i)
        {
            if (i < curData.CharacterGroupList.Count)
            {
                var characterData = Ex.GetObject<CharacterData>(DataManager.CharacterData, curData.CharacterGroupList[i]);
                var owned = ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(curData.CharacterGroupList[i]);
                cardList[i].gameObject.SetActive(true);
                cardList[i].Init(characterData, owned ? 1 : 0);
                cardList[i].SetFrameLevelSize(68);
                cardList[i].UpdateHeroIcon();
            }
            else
            {
                cardList[i].gameObject.SetActive(false);
            }
        }
        // The reward strip's starting x falls as the reward count rises; counts outside 1 to 5
        // keep the previous position.
        switch (curData.BandRewardList.Count)
        {
            case 1:
                AwardRoot.localPosition = new Vector3(235, 35, 0);
                break;
            case 2:
                AwardRoot.localPosition = new Vector3(195, 35, 0);
                break;
            case 3:
                AwardRoot.localPosition = new Vector3(165, 35, 0);
                break;
            case 4:
                AwardRoot.localPosition = new Vector3(125, 35, 0);
                break;
            case 5:
                AwardRoot.localPosition = new Vector3(90, 35, 0);
                break;


        }
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (i < curData.BandRewardList.Count)
            {
                // Each reward string has the form "id;count", so "1001;5" becomes item 1001 with a
                // count of 5. Both parts go through Convert.ToInt32, which throws on non-numeric
                // text.
                string[] tArray = curData.BandRewardList[i].Split(';');
                itemList[i].gameObject.SetActive(true);
                itemList[i].m_alignment = AlignMentType.OnlyPicAndNum;
                itemList[i].Init(System.Convert.ToInt32(tArray[0]), System.Convert.ToInt32(tArray[1]));

                
            }
            else
            {
                itemList[i].gameObject.SetActive(false);
            }
        }

        UpdateBtn();
        updatePropertyPanel();
        UpdateOther();

    }

    public void UpdateBtn()
    {
        // Complete and unclaimed shows Get, complete and claimed shows Finish, and incomplete
        // shows UnFinish.
        if (isFinish)
        {
            //Get
            if (!ProxyXiaYuan.Instance.CheckHasGetAward(curData.ID))
            {
                btnFinish.SetActive(false);
                btnGet.SetActive(true);
                btnUnFinish.SetActive(false);
            }
            else
            {
                btnFinish.SetActive(true);
                btnGet.SetActive(false);
                btnUnFinish.SetActive(false);
            }

            
        }
        else
        {
            btnFinish.SetActive(false);
            btnGet.SetActive(false);
            btnUnFinish.SetActive(true);
        }
    }

    public void UpdateOther()
    {
        EventNameLbl.text = curData.EventName;
        EventDescribeLbl.text = disposeStr(curData.BandDescribe);

        var percentum = curData.CountPercentum(false);
        PercentumLbl.text = percentum;
        // The progress string is split on '/' and the slider gets the first value over the second;
        // for example, "3/5" gives 0.6.
        var percentFloatArray = percentum.GetFloatArrayFromString('/');
        PercentumSilder.value = percentFloatArray[0] / percentFloatArray[1];

    }

    private string disposeStr(string _str)
    {
        StringBuilder sb = new StringBuilder();
        // Turns literal backslash-n sequences from the data into real line breaks.
        sb.Append(_str.Replace("\\n", "\n"));

        return sb.ToString();
    }

    private void updatePropertyPanel()
    {
        propertyList.Init(curData, isFinish);
    }

    public void ReqGetXiaYuanAward()
    {
        ReqGetXiaYuan req = new ReqGetXiaYuan(curData.ID);
        req.HttpRequest();
    }
    public void OnGetAwardClick()
    {
        // The claim request goes out first; the item exchange below runs only when the bond
        // defines reward items.
        ReqGetXiaYuanAward();

        var needItemLst = new Dictionary<int, int>();
        needItemLst = curData.ItemIdNumDict;
        if (needItemLst.Count > 0)
        {
            // Passing no cost dictionary makes this a pure grant of the reward items, and
            // refreshAttack runs as its callback.
            ProxyUser.Instance.ReqExchangeItem(SourceGetChineseType.羁绊奖励, SourceGetChineseType.羁绊奖励, SourceUseChineseType.NONE, SourceUseChineseType.NONE, null, needItemLst, 1, false, refreshAttack, null, true, true);
            // The row and tab red points are refreshed right after the requests are issued, not
            // inside the callback.
            xiaYuanItem.UpdateRedPoint(false);
            xiaYuanItem.UpdateUI();
            manager.UpdateButtonsRedPoint();
        }

        // Counts one activated bond toward the seven-day statistics, even when the reward
        // dictionary is empty.
        ProxyUser.Instance.UserStatistics.AddSevenDayStatistics(SevenDayCeleType.ActiveXiaYuanCount, 1);




        //ESC(左上角的)公告栏添加羁绊
        HudMain.Instance.NestCommonPanel.TitleLabel.bitmapFont = HudMain.Instance.NestCommonPanel.CommonFont;
        // Sets the font, color and text of the top-left notice title.
        HudMain.Instance.NestCommonPanel.TitleLabel.color = new Color(0.7372549f, 1f, 0.93333334f);
        HudMain.Instance.NestCommonPanel.TitleLabel.text = "羁绊赠礼";
    }
    private void refreshAttack()
    {
        // Requests the recomputed attack, defence and health, then redraws the buttons. isFinish
        // itself is unchanged, so only the claimed check can move the state from Get to Finish.
        ProxyUser.Instance.ReqAttackDefenceHealth();
        UpdateBtn();
    }
    #endregion
}
