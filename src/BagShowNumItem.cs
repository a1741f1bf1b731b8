/*
 * Shows one item as an icon, a quality frame, an optional name and a coloured have/need count.
 * Init looks the item up in NewItemData, sizes the icon by item type and then calls
 * UpdateNumDisplay. Callers can call UpdateNumDisplay again later to re-read the held amount. A
 * click opens the item detail hud at the pointer.
 */
using UnityEngine;

public class BagShowNumItem : MonoBehaviour
{
    public UILabel ShowNumLbl;
    public UILabel NameLbl;
    public UI2DSprite QualitySprite;
	public UI2DSprite Icon;

    private HudType _hudType;
    private int _itemId;
    private int _haveNum;
    private int _needNum;
    private NewItemData _itemData;
    private string _defaultColor;
    private string _enoughColor;
    private string _notEnoughColor;
    
    /// <summary>
    /// Each colour argument is an NGUI colour tag placed before a piece of text and closed later by
    /// [-].
    /// </summary>
    public void Init(HudType sourceHud = HudType.None,int itemId = 0, int needNum = 0, string defaultColor = "[ffef82]", string enoughColor = "[5db201]", string notEnoughColor = "[FB3923]", bool showName = false)
    {
        _hudType = sourceHud;
        _itemId = itemId;
        _itemData = Ex.GetObject(DataManager.NewItemData, _itemId);
        _needNum = needNum;
        _defaultColor = defaultColor;
        _enoughColor = enoughColor;
        _notEnoughColor = notEnoughColor;


        // Quality and icon sprites are only set when the itemId has a table entry.
        if (_itemData != null)
        {
            QualitySprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + (QUALITY_EMUM)_itemData.ItemQuality);
            Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _itemData.IconName);
        }


        // Sets the icon side in pixels: 54 for a weapon, 43 for a skin, 38 for any other type, and
        // 0 when the id has no table entry.
        int size = 0;
        if (_itemData != null)
        {
            if (_itemData.ItemType == (int)ItemType.Weapon)
            {
                size = 54;
            }
            else if (_itemData.ItemType == (int)ItemType.Skin)
            {
                size = 43;
            }
            else
            {
                size = 38;
            }
        }
        if (Icon != null)
        {
            // A sprite 96 pixels wide overrides the type choice with 54. With no table entry the
            // icon keeps whatever sprite it last had, so this override can still apply.
            if (Icon.sprite2D != null && Icon.sprite2D.rect.width == 96)
            {
                size = 54;
            }
            Icon.width = size;
            Icon.height = size;
        }

        _haveNum = Common.GetItemNumber(_itemId);
        if (showName)
        {
            NameLbl.gameObject.SetActive(true);
            NameLbl.text = _itemData != null ? _itemData.Name : string.Empty;
        }
        else
        {
            NameLbl.gameObject.SetActive(false);
        }
        UpdateNumDisplay();
    }

    public void UpdateNumDisplay()
    {
        _haveNum = Common.GetItemNumber(_itemId);
        // Only strictly fewer than needed picks the not-enough colour. For example, holding 3 of 5
        // tags the 3 with the not-enough colour and "/5" with the default colour, while 5 of 5
        // uses the enough colour.
        if (_haveNum < _needNum)
        {
            ShowNumLbl.text = _notEnoughColor + Common.GetEasyNumStr(_haveNum) + "[-]" + _defaultColor + "/" + Common.GetEasyNumStr(_needNum) + "[-]";
        }
        else
        {
            ShowNumLbl.text = _enoughColor + Common.GetEasyNumStr(_haveNum) + "[-]" + _defaultColor + "/" + Common.GetEasyNumStr(_needNum) + "[-]";
        }
    }

    public void Invoke_Click()
    {
        // Reads the pointer position before the hud opens and passes it to the detail view.
        // Nothing opens when the item has no table entry.
        Vector2 pos = Input.mousePosition;
        if (_itemData != null)
        {
            HudItemDetail hudItemDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail) as HudItemDetail;
            if (hudItemDetail != null)
                hudItemDetail.SetData(_itemData, pos);
        }
    }
}
