/*
 * Drives one input slot of the combine panel. SetData takes an UnequipedHunshiInfo or null and
 * resolves its HunShiData and NewItemData. UpdateUI then shows either the item icon with a
 * quality-named circle frame and the effect, or an empty white circle with the tip. Clicking an
 * empty slot pulls a hunshi of the panel's current type from the bag panel and passes it to
 * OnFangRuHeCheng; clicking a filled slot opens the detail panel in the CanXieXia state. Init must
 * run first to set the owning panel.
 */
using UnityEngine;

public class OneHunShiItem : MonoBehaviour
{
    public UI2DSprite           IconSprite;
    public UI2DSprite           KuangSprite;
    public GameObject           EffectObj;
    public GameObject           TipObj;

    UnequipedHunshiInfo         _hunShiInfo;
    HunShiData                  _hunShiData;
    NewItemData                 _newItemData;
    XiangQianCombinePanel        _manager;

    public void Init(XiangQianCombinePanel manager)
    {
        _manager = manager;

        _hunShiInfo = null;
    }

    /// <summary>
    /// With null info, _hunShiData keeps its previous value; UpdateUI still shows an empty slot
    /// because it checks only _hunShiInfo.
    /// </summary>
    public void SetData(UnequipedHunshiInfo hunShiInfo)
    {
        _hunShiInfo = hunShiInfo;
        if (null != _hunShiInfo)
        {
            _hunShiData = DataManager.GetHunShiDataByHunShiInfo(_hunShiInfo);
        }

        if ((null != _hunShiData) && (0 != _hunShiData.Id))
        {
            _newItemData = Ex.GetObject(DataManager.NewItemData, _hunShiData.ItemId);
        }
        else
        {
            _newItemData = null;
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (null == _hunShiInfo)
        {
            IconSprite.sprite2D = null;
            KuangSprite.sprite2D =  Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + "CIRCLE_QUALITY_WHITE", false);
            EffectObj.SetActive(false);
            TipObj.SetActive(true);
            return;
        }

        // This branch reads _newItemData directly, so a non-null info must resolve to item data.
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _newItemData.IconName, false);
        // The frame sprite name is "CIRCLE_" followed by the name of the quality enum member.
        KuangSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + "CIRCLE_" + ((QUALITY_EMUM)_newItemData.ItemQuality).ToString(), false);

        EffectObj.SetActive(true);
        TipObj.SetActive(false);

    }


    public void Invoke_Click()
    {
        if (null == _hunShiInfo)
        {
            UnequipedHunshiInfo hunShi = _manager.Manager.XiangQianBagPanel.GetHunShiInfo(_manager.HunShiInfo.Type, true);
            if (null == hunShi)
            {
                return;
            }

            // The slot index comes from the GameObject name, which must parse as an integer or
            // int.Parse throws.
            _manager.Manager.OnFangRuHeCheng(hunShi, false, int.Parse(gameObject.name));
        }
        else
        {
            _manager.Manager.HunShiDetailPanel.OpenPanel(_hunShiInfo, HunShiState.CanXieXia);
        }
    }

    /// <summary>
    /// Fills this slot without a click and reports success. It returns false if the slot is already
    /// filled or the bag has no hunshi of the matching type, and otherwise the manager's result; -1
    /// is passed instead of a slot index.
    /// </summary>
    public bool TriggerFangRu()
    {
        if (null != _hunShiInfo)
        {
            return false;
        }

        UnequipedHunshiInfo hunShi = _manager.Manager.XiangQianBagPanel.GetHunShiInfo(_manager.HunShiInfo.Type, true);
        if (null == hunShi)
        {
            return false;
        }

        return _manager.Manager.OnFangRuHeCheng(hunShi, false, -1);
    }
}
