/*
 * Shows one stack of unequipped hunshi in a scrollable grid. SetData stores the count, builds an
 * UnequipedHunshiInfo from type and exp, looks up the HunShiData and then its NewItemData by
 * ItemId, and UpdateUI draws the icon, quality frame and count from these. A zero count or missing
 * item data shows an empty black frame with the collider off, so the slot cannot be clicked. Init
 * must run first to set the HudXiangQian manager that Invoke_Click uses to open the detail panel.
 */
using UnityEngine;
public class HunShiItem : MonoBehaviour
{
    public UI2DSprite           IconSprite;
    public UI2DSprite           KuangSprite;
    public UILabel              NumberLbl;

    public UIDragScrollView     DragScrollView;
    public BoxCollider2D        Collider;

    HunShiData                  _hunShiData;
    NewItemData                 _newItemData;
    HudXiangQian                _manager;

    protected      int         hunshiCount;
    protected UnequipedHunshiInfo   hunshiInfo;

    public HunShiData HunShiData { get { return _hunShiData; } }

    /// <summary>
    /// Clears the count and resets any existing info to type None without redrawing, so SetData or
    /// UpdateUI must follow to refresh the visuals.
    /// </summary>
    public void Init(UIScrollView scrollView, HudXiangQian manager)
    {
        _manager = manager;
    
        hunshiCount = 0;
        if (null != hunshiInfo)
        {
            hunshiInfo.Reset(HunShiType.None, 0);
        }

        if (null != DragScrollView)
        {
            DragScrollView.scrollView = scrollView;
        }
    }

    public void SetData(HunShiType _type = HunShiType.None, int _exp = 0, int _count = 0)
    {
        hunshiCount = _count;
        // With a zero count the previous info and data objects are left in place; UpdateUI still
        // shows the slot empty because it checks the count first.
        if (0 != hunshiCount)
        {
            hunshiInfo = new UnequipedHunshiInfo(_type, _exp);
            _hunShiData = DataManager.GetHunShiDataByTypeAndExp(_type, _exp);
        }

        // An Id of 0 counts as no data, so the item lookup is skipped and the slot renders empty.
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
        if ((0 == hunshiCount) || (null == _newItemData))
        {
            IconSprite.sprite2D = null;

            KuangSprite.sprite2D = Common.GetItemQualityKuang(QUALITY_EMUM.QUALITY_NONE);
            KuangSprite.color = Color.black;
           
            NumberLbl.text = string.Empty;
            Collider.enabled = false;
            return;
        }

        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _newItemData.IconName, false);
        KuangSprite.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_newItemData.ItemQuality);
        KuangSprite.color = Color.white;
        // A single item shows no number; e.g. a count of 3 shows "3", while a count of 1 shows a
        // blank label.
        if (1 == hunshiCount)
        {
            NumberLbl.text = string.Empty;
        }
        else
        {
            NumberLbl.text = hunshiCount.ToString();
        }
        Collider.enabled = true;

    }

    public void Invoke_Click()
    {
        // Ignores empty slots, including one that Init reset to type None.
        if ((0 == hunshiCount) || (null == hunshiInfo) || (HunShiType.None == hunshiInfo.Type))
        {
            return;
        }

        // The detail panel state depends on which panel is open: CanFangRu while the combine panel
        // is active, otherwise CanXiangQian.
        if (_manager.XiangQianCombinePanel.gameObject.activeSelf)
        {
            _manager.HunShiDetailPanel.OpenPanel(hunshiInfo, HunShiState.CanFangRu);
        }
        else
        {
            _manager.HunShiDetailPanel.OpenPanel(hunshiInfo, HunShiState.CanXiangQian);
        }
    }
}
