/*
 * Applies quality filter toggles to a set of accessory or fragment items when the panel closes.
 * Each item's quality is looked up, and green, blue or purple items are selected or cleared
 * according to the matching toggle. It then broadcasts which kind of selection finished and hides
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class AccessorySelectPanel : MonoBehaviour
{
    public UIToggle Putong;

    public UIToggle Jingliang;

    public UIToggle Xiyou;

    /// <summary>
    /// Chooses how dictionary keys are read: true means keys are item ids for fragments, false
    /// means keys are accessory instance ids.
    /// </summary>
    public bool IsFrag = true;

    private Dictionary<int, AccessoryItem> _ItemsDic = new Dictionary<int, AccessoryItem>();

    /// <summary>
    /// Stores the caller's dictionary itself, so selection changes land on the same AccessoryItem
    /// objects the caller holds.
    /// </summary>
    public void SetData(Dictionary<int, AccessoryItem> _dic)
    {
        _ItemsDic = _dic;
    }

    public void ClosePanel()
    {
        foreach (var item in _ItemsDic)
        {
            QUALITY_EMUM _color = QUALITY_EMUM.QUALITY_NONE;
            if (IsFrag)
            {
                // Fragment keys are item ids, so the quality is read directly.
                _color = (QUALITY_EMUM)DataManager.NewItemData.GetObject(item.Key).ItemQuality;
            }
            else
            {
                // Accessory keys are instance ids, resolved to an accessory id, then to its item
                // id, then to that item's quality.
                _color = (QUALITY_EMUM)DataManager.NewItemData.GetObject(DataManager.GetAccessoryDataById(ProxyAccessoryUser.Instance.GetProxyUserSummaryData().AccessorysDic[item.Key].AccessoryID).ItemId).ItemQuality;
            }


            // Items of any other quality keep their current selection.
            switch (_color)
            {
                case QUALITY_EMUM.QUALITY_GREEN:
                    if (Putong.value)
                    {
                        item.Value.IsSelectFlag = true;
                        item.Value.IsSelect.gameObject.SetActive(true);
                    }
                    else
                    {
                        item.Value.IsSelectFlag = false;
                        item.Value.IsSelect.gameObject.SetActive(false);
                    }
                    break;
                case QUALITY_EMUM.QUALITY_BLUE:
                    if (Jingliang.value)
                    {
                        item.Value.IsSelectFlag = true;
                        item.Value.IsSelect.gameObject.SetActive(true);
                    }
                    else
                    {
                        item.Value.IsSelectFlag = false;
                        item.Value.IsSelect.gameObject.SetActive(false);

                    }
                    break;
                case QUALITY_EMUM.QUALITY_PUREPLE:
                    if (Xiyou.value)
                    {
                        item.Value.IsSelectFlag = true;
                        item.Value.IsSelect.gameObject.SetActive(true);
                    }
                    else
                    {
                        item.Value.IsSelectFlag = false;
                        item.Value.IsSelect.gameObject.SetActive(false);
                    }
                    break;
            }
        }
        // The message differs by mode, so listeners for accessories and for fragments each react
        // only to their own selection.
        if (!IsFrag)
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SELECT_SUCCESS.ToString());
        }
        else
        {
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORYFRAGMET_SELECT_SUCCESS.ToString());
        }


        this.gameObject.SetActive(false);
    }
}
