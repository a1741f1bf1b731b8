/*
 * Runs the bond screen: a row of type tabs, a scrolling grid of bond rows for the selected type, a
 * random tip label and a detail popup behind a mask. Init builds the tab buttons and an initial
 * pool of ten rows on first use, then selects the first type. Pressing an inactive tab routes
 * through UpdateUI(GameObject, bool) to refreshButton, which restyles the tabs, refills the rows,
 * resets the scroll view and refreshes the tab red points. OnAddListener and OnReleaseListener
 * move the card-selection message between this panel and the owning hud, so they have to be called
 * as a pair.
 */
using System.Collections.Generic;
using Broadcast;

using UnityEngine;
using Newtonsoft.Json.Linq;


public class XiaYuanPanel : MonoBehaviour
{
#region Variable
    public PanelEffect Effect;
    public GameObject Mask;

    public XiaYuanXiangQingPanel XiangQingPanel;

    public PanelScrollView LoopScrollView;

    public UIGrid UiGrid;

    private bool isGetOldPos;
    private Vector3 scrollViewOldPos;

    public XiaYuanItem ItemPref;
    private List<XiaYuanItem> xiaYuanItemLst;

    public XiaYuanButton ButtonPref;
    public Transform ButtonRoot;
    public float OffsetX = -135.5f;
    private List<XiaYuanButton> buttonLst;

    public UILabel tipsLabel;


    private HudXiaKe manager;
#endregion
    public void Init(HudXiaKe _manager)
    {
        manager = _manager;

        ItemPref.gameObject.SetActive(false);
        ButtonPref.gameObject.SetActive(false);
        Mask.SetActive(false);
        XiangQingPanel.gameObject.SetActive(false);

        // Random.Range with int bounds excludes the upper bound, giving 1 to 9, so the first tip
        // shows for 1 to 4 (four values in nine) and the second for 5 to 9.
        int index = UnityEngine.Random.Range(1, 10);
        if (index < 5)
        {
            tipsLabel.text = "解锁羁绊可获得奖励";
        }
        else
        {
            tipsLabel.text = "解锁可获得对应英雄属性加成";
        }
        if (null == xiaYuanItemLst)
        {
            xiaYuanItemLst = new List<XiaYuanItem>();

            // Ten rows are made up front; refreshXiaKeItem adds more if a type needs them.
            for (int i = 0; i < 10; ++i)
            {
                XiaYuanItem item = Instantiate(ItemPref);
                
                item.transform.parent = UiGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                
                xiaYuanItemLst.Add(item);
            }
        }

        if (null == buttonLst)
        {
            buttonLst = new List<XiaYuanButton>();

            for (int i = 0; i < DataManager.CharacterBundTypeData.Count; ++i)
            {
                XiaYuanButton tButton = Instantiate(ButtonPref);

                tButton.transform.parent = ButtonRoot;
                // Tabs are spaced by OffsetX; with -135.5 they sit at x 0, -135.5, -271, and so
                // on.
                tButton.transform.localPosition = new Vector3(OffsetX * i, 0, 0);
                tButton.transform.localScale = Vector3.one;

                tButton.gameObject.SetActive(true);
                // The button is named with its type id so the press handler can read the id back
                // from this name.
                tButton.name = DataManager.CharacterBundTypeData[i].Id.ToString();

                tButton.Init(DataManager.CharacterBundTypeData[i].TypeName, DataManager.CharacterBundTypeData[i].Id);
                // Only the inactive child gets the press listener, so pressing the tab that is
                // already selected does nothing.
                UIEventListener.Get(tButton.DeActived).onPress = UpdateUI;
                buttonLst.Add(tButton);

            }
        }

        // The scroll view's starting position is captured once, so later resets in readyReposition
        // return to it rather than to a scrolled position.
        if (!isGetOldPos)
        {
            scrollViewOldPos = LoopScrollView.transform.localPosition;
            isGetOldPos = true;
        }
        // Requires at least one bond type, because the first entry is selected on open.
        UpdateUI(DataManager.CharacterBundTypeData[0].Id);
    }

    public void UpdateUI(GameObject _obj, bool _state)
    {
        // Acts only on press-down. The pressed object's parent must be the tab carrying the
        // numeric name, or int.Parse throws.
        if (_state)
        {
            UpdateUI(int.Parse(_obj.transform.parent.name));
        }
    }

    public void UpdateUI(int _id)
    {
        refreshButton(_id);
    }

    //重整KeItemList;
    private void refreshXiaKeItem(int _id)
    {
        // The pool only grows. If the type has 13 bonds and there are 10 rows, three are added;
        // rows past the count are hidden, so a type with 4 bonds hides six of ten.
        for (int i = xiaYuanItemLst.Count; i < DataManager.XyIdDatasDict[_id].Count; ++i)
        {
            XiaYuanItem item = Instantiate(ItemPref);

            item.transform.parent = UiGrid.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            xiaYuanItemLst.Add(item);
        }

        for (int i = 0; i < xiaYuanItemLst.Count; ++i)
        {
            if (i < DataManager.XyIdDatasDict[_id].Count)
            {
                xiaYuanItemLst[i].gameObject.SetActive(true);
                xiaYuanItemLst[i].Init(this, DataManager.XyIdDatasDict[_id][i]);
            }
            else
            {
                xiaYuanItemLst[i].gameObject.SetActive(false);
            }
        }

        readyReposition();

    }

    private void refreshButton(int _index)
    {
        for (int i = 0; i < buttonLst.Count; ++i)
        {
            buttonLst[i].SetState(_index);
        }

         refreshXiaKeItem(_index);

        readyReposition();
        UpdateButtonsRedPoint();
    }

    public void UpdateButtonsRedPoint()
    {
        for (int i = 0; i < buttonLst.Count; ++i)
        {
            buttonLst[i].UpdateRedPoint();
        }
    }

    /// <summary>
    /// Re-enables the grid, restores the stored scroll position and zeroes the clip offset. Then,
    /// by default, it asks the grid to reposition and resets the scroll view so the list starts
    /// from its first row.
    /// </summary>
    private void readyReposition(bool resetPosition = true)
    {
        UiGrid.enabled = true;
        LoopScrollView.transform.localPosition = scrollViewOldPos;
        LoopScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (resetPosition)
        {
            UiGrid.repositionNow = true;
            this.LoopScrollView.ResetPosition();
        }
    }

#region Private Method

    public void OnAddListener()
    {
        // Swaps the card-selection handler: the hud's handler is removed and this panel's is
        // added. OnReleaseListener reverses the swap.
        BroadcastMsg.Instance.ReleaseListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), manager.OnSelectCardItem);
        BroadcastMsg.Instance.AddListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), onSelectCardItem);
    }

    public void OnReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), onSelectCardItem);
        BroadcastMsg.Instance.AddListener<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), manager.OnSelectCardItem);
    }

    void onSelectCardItem(CardInfo _cardInfo)
    {
        // Opens the item-source hud for the tapped card, passing the owning hud's type.
        Common.OpenItemPathHud(_cardInfo.CardId, 10, manager.HudType);
    }

    public void OpenXiaYuanXiangQing(CharacterBandData _xyData, XiaYuanItem _xiaYuanItem)
    {
        Mask.SetActive(true);
        XiangQingPanel.gameObject.SetActive(true);
        // The detail panel receives the completion state at open time and this row, so it can
        // refresh the row after a claim.
        XiangQingPanel.Init(_xyData, this, _xiaYuanItem, _xyData.IsCollectFinish());
        XiangQingPanel.Effect.Do(0.0f, false, null, true);
    }
    public void CloseXiangQingPanel()
    {
        closeSuccess();
    }
    /// <summary>
    /// Closing hides the mask and popup at once, without a panel effect.
    /// </summary>
    private void closeSuccess()
    {
        Mask.SetActive(false);
        XiangQingPanel.gameObject.SetActive(false);
    }
#endregion
}
