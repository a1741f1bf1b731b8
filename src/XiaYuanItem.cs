/*
 * One row in the bond list, showing the bond's title, completion text, up to five member cards,
 * the bond's attribute bonuses and a button state. Init binds the row to a panel and a bond,
 * creating the pooled cards only on its first call. UpdateUI then redraws everything from the bond
 * data and the reward status held by ProxyXiaYuan. The same row object is reused for different
 * bonds when the panel switches tabs, so each refresh step rewrites the widgets it owns.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class XiaYuanItem : MonoBehaviour
{
#region Variable

    public UILabel BandTitleLbl;
    public GameObject CompObj;
    public UILabel CompletionLbl;
    public Transform ItemsRootTrans;
    public GameObject RedPoint;
    private List<Card> childItems;
    private CharacterBandData bandData;
    private bool isInit;

    private string completionStr;
    [SerializeField]
    private XiaYuanAddPropertyPanel propertyPanel;



    private XiaYuanPanel manager;
    CardInfo selectCardInfo;
    public GameObject Btn_Go;
    public GameObject Btn_Finish;
    public GameObject Btn_UnFinish;

    /// <summary>
    /// Reports whether the bond's reward was already received, not whether the collection is
    /// complete.
    /// </summary>
    public bool isFinish
    {
        get
        {
            return ProxyXiaYuan.Instance.CheckHasGetAward(bandData.ID);
        }
    }

    [SerializeField]
    private float clildItemScale = 1.0f;

    [SerializeField]
    private float distance = 70f;
    #endregion

    #region Public Method

    public void Init(XiaYuanPanel _manager, CharacterBandData _curData)
    {
        manager = _manager;
        bandData = _curData;
        if (!isInit)
        {
            childItems = new List<Card>();
            // The card root goes to a fixed local position, and card i sits at i times distance
            // along x; with the default of 70, the five cards land at 0, 70, 140, 210 and 280.
            ItemsRootTrans.localPosition = new Vector3(-271.7f, -6.2f, 0f);
            // Exactly five cards are made, so a bond with more members shows only its first five.
            for (int i = 0; i < 5;++i)
            {
                GameObject goods = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/$Items/XiaYuanCard", 0);
                goods.transform.parent = ItemsRootTrans;
                goods.transform.localPosition = new Vector3(i * distance, 0, 0);
                goods.transform.localScale = new Vector3(clildItemScale, clildItemScale, clildItemScale);

                childItems.Add(goods.GetComponent<Card>());
                // Borrowed cards start hidden; updateCard activates only those that have a member.
                goods.SetActive(false);
            }
            // Set after the pool fill, so later Init calls with another bond reuse the same five
            // cards.
            isInit = true;
        }
        UpdateUI();
    }
    public void OpenXiaYuanXiangQing()
    {
        // Passes this row along so the detail panel can refresh it after a reward is claimed.
        manager.OpenXiaYuanXiangQing(bandData,this);
    }
    
    public void UpdateUI()
    {
        updateCard();
        updateOther();
        // The red point is on only when the collection is complete and the reward is still
        // unclaimed.
        UpdateRedPoint(bandData.IsCollectFinish() && !ProxyXiaYuan.Instance.CheckHasGetAward( bandData.ID));
        updateState();

       
    }

    public void UpdateRedPoint(bool _flag)
    {
        RedPoint.SetActive(_flag);
    }

    #endregion

    #region Private Method
    //update cardItem;
    private void updateCard()
    {
        for (int i = 0; i < childItems.Count; ++i)
        {
            if (i < bandData.CharacterGroupList.Count)
            {
                var characterData = Ex.GetObject<CharacterData>(DataManager.CharacterData, bandData.CharacterGroupList[i]);
                // A member counts as owned when the user's card dictionary has its id; the card
                // receives 1 or 0 from this.
                var owned = ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(bandData.CharacterGroupList[i]);
                childItems[i].gameObject.SetActive(true);
                childItems[i].Init(characterData, owned?1:0);
                childItems[i].SetFrameLevelSize(55);
                childItems[i].UpdateHeroIcon();
            }
            else
            {
                childItems[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A complete bond draws its bonuses through Init with flag true; an incomplete one goes
    /// through InitNull, which fills every slot with flag false.
    /// </summary>
    private void updatePropertyPanel(bool _flag = true)
    {
        if (_flag)
        {
            propertyPanel.Init(bandData, true);
        }
        else
        {
            propertyPanel.InitNull(bandData);

        }
    }

    private void updateOther()
    {
        BandTitleLbl.text = bandData.EventName;
        updateCompletion();
    }


    /// <summary>
    /// Three states: 1 shows Btn_Go for a complete but unclaimed bond, 2 shows Btn_Finish after the
    /// claim, and 3 shows Btn_UnFinish while the bond is incomplete.
    /// </summary>
    private void updateState()
    {
        //GET
        if (bandData.IsCollectFinish())
        {
            if (ProxyXiaYuan.Instance.CheckHasGetAward(bandData.ID))
            {
                //FINISH
                ChangeState(2);
            }
            else
            {
                //Get
                ChangeState(1);
            }


        }
        //为达成
        else
        {
            ChangeState(3);
        }
    }

    private void updateCompletion()
    {
        CompObj.gameObject.SetActive(true);
        completionStr = bandData.CountPercentum(true);
        CompletionLbl.text = completionStr;

        if (bandData.IsCollectFinish())
        {
            updatePropertyPanel();
        }
        else
        {
            updatePropertyPanel(false);
        }
    }

    /// <summary>
    /// Any id other than 1, 2 or 3 changes nothing and leaves the previous button visible.
    /// </summary>
    public void ChangeState(int _stateId)
    {
        switch (_stateId)
        {
            case 1:
                Btn_Go.gameObject.SetActive(true);
                Btn_Finish.gameObject.SetActive(false);
                Btn_UnFinish.gameObject.SetActive(false);
                break;
            case 2:
                Btn_Go.gameObject.SetActive(false);
                Btn_Finish.gameObject.SetActive(true);
                Btn_UnFinish.gameObject.SetActive(false);
                break;
            case 3:
                Btn_Go.gameObject.SetActive(false);
                Btn_Finish.gameObject.SetActive(false);
                Btn_UnFinish.gameObject.SetActive(true);
                break;
        }
    }
    #endregion

}
