/*
 * Shows one item slot in NGUI. Init stores the ID, the count, the required count and the display
 * flags, formats the count text and picks an icon width from the item type. UpdateUI then loads
 * the item record and hides Root when the ID is 0 or has no record. Otherwise it sets the quality
 * frame, the optional LiuGuang effect, the icon, the labels and the fragment marker.
 * AdjustAlignment, called from UpdateUI, styles the number and name labels for m_alignment, and
 * UpdateUI then fills them in a matching branch. OpenDetailPanel and CloseDetailPanel share
 * hudItemDetail, so a close only reaches the panel from the last open.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewItem : MonoBehaviour
{

    public GameObject Root;
    public UI2DSprite m_spritebg;
    public BoxCollider2D Collider2D;
    public UI2DSprite m_icon;
    public UILabel m_numLabel;
    public UILabel m_itemname;
    /// <summary>
    /// Picks the layout branch in both AdjustAlignment and UpdateUI. When UpdateUI finds no special
    /// branch, it writes the plain name into m_itemname.
    /// </summary>
    public AlignMentType m_alignment;
    /// <summary>
    /// Used as the label position by the Horizontal and ShowName layouts; m_numpos_Vertical serves
    /// Vertical and m_numpos_conner serves ShopItem.
    /// </summary>
    public Vector3 m_numpos_Horizontal;
    public Vector3 m_numpos_Vertical;
    public Vector3 m_numpos_conner;
    /// <summary>
    /// Name position for the ShopItem, AwardTipItem, OnlyPicAndNum, PolishCaiLiao and RoyalShopItem
    /// layouts.
    /// </summary>
    public Vector3 m_namepos;
    public Vector3 IntegralShopItemNamePos;//积分商城物品名字的位置
    /// <summary>
    /// Icon width in pixels. Init sets it from the item type, and UpdateUI raises it to 54 for
    /// 96-pixel-wide source sprites before deriving the height from the sprite's aspect ratio.
    /// </summary>
    public int m_width;
    private AwardData m_data;//怪物死亡后掉落物品数据
    private int m_ID;
    /// <summary>
    /// Raw count, kept beside the formatted m_num because PolishCaiLiao compares it with the need
    /// and ShowName sizes its font from it.
    /// </summary>
    int m_Num;
    public GameObject FragmentIcon;
    private string m_num;
    private Vector2 _touchPos;
    private NewItemData _data;
    /// <summary>
    /// Kept from Init because AdjustAlignment reads it later to choose the ShowName font size.
    /// </summary>
    private bool isAbbreviate = true;
    private int deltaWidth = 10;
    [HideInInspector]
    public List<UI2DSprite> Sprites;
    public UILabel FirstPassFlag;
    public UI2DSprite m_AccessoryLevelSprite;
    public Transform LiuGuangRoot;

    private string _name;
    /// <summary>
    /// When true, UpdateUI spawns a quality-matched effect under LiuGuangRoot.
    /// </summary>
    bool isLiuGuang = false;

    private string _NeedNum;
    /// <summary>
    /// Required amount as a number, compared with m_Num; _NeedNum holds its formatted text for the
    /// label.
    /// </summary>
    int _needNumCount = 0;

    //商品详情面板
    HudItemDetail hudItemDetail;

    /// <summary>
    /// ItemID:物品编号  num:显示的数量
    /// NGUI显示物品UI
    /// </summary>
    public void Init(int ItemID, int num, bool showFirstPass = false, bool _isAbbreviate = true, bool _isLiuGuang = false, int _needNum = 0)
    {
        _data = DataManager.GetItemInfo(m_ID);

        // Resets any tint from an earlier SetSpritesColor call, so a reused slot starts at full
        // color.
        SetSpritesColor(Color.white);

        m_ID = ItemID;
        m_Num = num;
        _needNumCount = _needNum;
        _NeedNum = _needNum.GetEasyNumStr();
        isLiuGuang = _isLiuGuang;

        // Counts below 9999 are always shown in full. From 9999 up, GetEasyNumStr is used only
        // when _isAbbreviate is true: 500 gives "500", and 25000 without abbreviation gives
        // "25000".
        if (num < 9999)
        {
            m_num = (num).ToString();
        }
        else if (_isAbbreviate)
        {
            m_num = (num).GetEasyNumStr();
        }
        else
        {
            m_num = num.ToString();
        }
        isAbbreviate = _isAbbreviate;

        // The type sets the width: 54 for CharacterFlagment, 43 for KungFuFlagmemt, 38 otherwise.
        // With ID 0 or no NewItemData row, the earlier m_width stays.
        if (m_ID != 0)
        {
            NewItemData newItemData = Ex.GetObject(DataManager.NewItemData, m_ID);
            if (newItemData != null)
            {
                if (newItemData.ItemType == (int)ItemType.CharacterFlagment)
                {
                    m_width = 54;
                }
                else if (newItemData.ItemType == (int)ItemType.KungFuFlagmemt)
                {
                    m_width = 43;
                }
                else
                {
                    m_width = 38;
                }
            }
        }

        // Restores the default flag text before UpdateUI, so a string from an earlier SetLogoLbl
        // call does not carry over into the new item.
        _InitLogoLbl();

        // UpdateUI reloads _data for the new m_ID, and the accessory block below reads that
        // record.
        UpdateUI();




        // This runs after UpdateUI. The RoyalDuelEventItem and BottomNameTopFirstPass layouts
        // switch the flag on in AdjustAlignment, but this step still decides its final visibility
        // when the flag exists.
        if (showFirstPass)
        {
            if (FirstPassFlag != null)
            {
                FirstPassFlag.gameObject.SetActive(true);
            }
        }
        else
        {
            if (FirstPassFlag != null)
            {
                FirstPassFlag.gameObject.SetActive(false);
            }
        }
        // The level badge is shown only for AccessoryItem records, with its sprite taken from
        // PrefabLoader.AccessoryLevel at the accessory's level index. When _data is null, the
        // badge keeps its previous state.
        if (m_AccessoryLevelSprite != null)
        {
            if (_data != null)
            {
                if (_data.ItemType == ItemType.AccessoryItem.Int())
                {
                    if (!m_AccessoryLevelSprite.gameObject.activeSelf)
                    {
                        m_AccessoryLevelSprite.gameObject.SetActive(true);
                    }
                    AccessoryData _adata = DataManager.GetAccessoryDataByItemID(_data.Id);
                    m_AccessoryLevelSprite.sprite2D = PrefabLoader.AccessoryLevel[_adata.AccessoryLevel.Int()].sprite2D;
                }
                else
                {
                    m_AccessoryLevelSprite.gameObject.SetActive(false);
                }
            }
        }
    }

    void _InitLogoLbl()
    {
        if (FirstPassFlag != null)
        {
            FirstPassFlag.text = "首通";
        }
    }

    /// <summary>
    /// Shows the flag and replaces its text; the next Init restores the default text and sets
    /// visibility from showFirstPass.
    /// </summary>
    public void SetLogoLbl(string logoStr)
    {
        if (FirstPassFlag != null)
        {

            if (!FirstPassFlag.gameObject.activeSelf)
            {
                FirstPassFlag.gameObject.SetActive(true);
            }

            FirstPassFlag.text = logoStr;

        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    private void UpdateUI()
    {
        _data = DataManager.GetItemInfo(m_ID);

        // ID 0 or no record hides Root and returns before any label is touched, so the hidden
        // labels keep older values.
        if (m_ID == 0 || _data == null)
        {
            Root.gameObject.SetActive(false);
            return;
        }

        Root.gameObject.SetActive(true);

        // When the server's CardName switch is not None, Name is used. Otherwise NameNoIp is used,
        // falling back to Name when NameNoIp is empty. HunShi items then get a full name built
        // from that choice.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            _name = _data.Name;
        }
        else if (string.IsNullOrEmpty(_data.NameNoIp))
        {
            _name = _data.Name;
        }
        else
        {
            _name = _data.NameNoIp;
        }
        if (m_ID.GetItemType() == ItemType.HunShi)
        {
            _name = m_ID.GetHunShiFullName(_name);
        }

        // Runs after _name is chosen, because several layouts write _name into m_itemname inside
        // AdjustAlignment.
        AdjustAlignment();

        QUALITY_EMUM quality_emum = (QUALITY_EMUM)_data.ItemQuality;
        // The frame sprite is found by the quality enum's name under the textures $Goods folder.
        m_spritebg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + quality_emum.ToString());
        if (isLiuGuang)
        {
            string path = string.Empty;
            // Only five qualities map to an effect. Any other quality leaves path empty, so
            // LiuGuangRoot and its existing children are left untouched.
            switch (quality_emum)
            {
                case QUALITY_EMUM.QUALITY_GREEN:
                    path = AssetBundleManager.Convert2AssetBundlePath("LiuGuang_Effect_LV", ResourceType.Fx);
                    break;
                case QUALITY_EMUM.QUALITY_BLUE:
                    path = AssetBundleManager.Convert2AssetBundlePath("LiuGuang_Effect_Lan", ResourceType.Fx);
                    break;
                case QUALITY_EMUM.QUALITY_PUREPLE:
                    path = AssetBundleManager.Convert2AssetBundlePath("LiuGuang_Effect_Zi", ResourceType.Fx);
                    break;
                case QUALITY_EMUM.QUALITY_ORANGE:
                    path = AssetBundleManager.Convert2AssetBundlePath("LiuGuang_Effect_Jin", ResourceType.Fx);
                    break;
                case QUALITY_EMUM.QUALITY_RED:
                    path = AssetBundleManager.Convert2AssetBundlePath("LiuGuang_Effect_Hong", ResourceType.Fx);
                    break;
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(path))
            {
                // Old children are destroyed first so that repeated Init calls do not stack
                // effects under the root.
                LiuGuangRoot.DestroyAllChild();
                GameObject effect = GameObject.Instantiate(GameRunningData.Instance.Load(path) as GameObject);
                effect.transform.parent = LiuGuangRoot;
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localScale = Vector3.one;
            }
        }
        Sprite goodsicon = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
        // Cleared first, so an icon that fails to load leaves no sprite from the previous item.
        m_icon.sprite2D = null;
        if (goodsicon != null)
        {
            // Height is width divided by aspect ratio. A 96×96 sprite gives ratio 1 and a width of
            // 54, so the size is 54×54. An 80×100 sprite with width 38 gives ratio 0.8 and a
            // height of 47, since 47.5 is truncated.
            float ratio = goodsicon.rect.width / goodsicon.rect.height;
            m_icon.sprite2D = goodsicon;
            if (goodsicon.rect.width == 96f)
            {
                m_width = 54;
            }

            m_icon.width = m_width;
            m_icon.height = (int)(m_width / ratio);

            _AdjustWuXueIconSize();
        }

        // Every layout starts from the plain count; the shop layouts and PolishCaiLiao then
        // overwrite this text.
        m_numLabel.text = m_num;

        // ShowName and AwardTipItem join name and count, for example "Sword" and "500" give
        // "Swordx500".
        if (m_alignment.Equals(AlignMentType.ShowName))
        {
            m_itemname.text = string.Format("{0}x{1}", _name, m_num);
        }
        else if (m_alignment.Equals(AlignMentType.ShopItem))
        {
            m_itemname.text = _name;
        }
        else if (m_alignment.Equals(AlignMentType.AwardTipItem))
        {
            m_itemname.text = string.Format("{0}x{1}", _name, m_num);
        }
        else if (m_alignment.Equals(AlignMentType.IntergralShopItem)||m_alignment.Equals(AlignMentType.RoyalShopItem) )
        {
            m_numLabel.text = "x " + m_num;
        }
        else if (m_alignment.Equals(AlignMentType.PolishCaiLiao))
        {
            string mLableColor = "[FFEF82FF]";
            string m_QualityColor = Common.GetStandardUIColorPrefix(ColorUseType.GREEN_TEXT);
            string redColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
            // The owned count is red when below the need and green otherwise, inside an outer
            // colour tag. For example, 3 owned of 5 needed shows a red "3", then "[-]" pops back
            // to the outer colour for "/5". The label colour is set to white so it does not tint
            // the tags.
            if (m_Num < _needNumCount)
            {
                m_numLabel.color = Color.white;
                m_numLabel.text = mLableColor + redColor + m_num + "[-]" + "/" + _NeedNum;
            }
            else
            {
                m_numLabel.color = Color.white;
                m_numLabel.text = mLableColor + m_QualityColor + m_num + "[-]" + "/" + _NeedNum;
            }
        }
        else
        {
            m_itemname.text = _name;
        }

        // The fragment marker shows for these four item types and is hidden for all others.
        if (_data.ItemType == (int)ItemType.JueJi_SuiPian || _data.ItemType == (int)ItemType.KungFu_SuiPian || _data.ItemType == (int)ItemType.Suit || _data.ItemType == (int)ItemType.PetDanSuiPian)
        {
            FragmentIcon.gameObject.SetActive(true);
        }
        else
        {
            FragmentIcon.gameObject.SetActive(false);
        }
    }
    void _AdjustWuXueIconSize()
    {
    }
    /// <summary>
    /// Each branch sets only some label properties, so anything a branch leaves alone keeps its
    /// value from the prefab or an earlier layout. This applies to overflow, effect style and name
    /// colour. A layout value with no branch changes nothing here.
    /// </summary>
    void AdjustAlignment()
    {
        if (m_alignment.Equals(AlignMentType.Vertical))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(true);
            m_itemname.gameObject.SetActive(false);
            m_numLabel.fontSize = 17;
            m_numLabel.pivot = UIWidget.Pivot.Right;
            m_numLabel.alignment = NGUIText.Alignment.Automatic;
            m_numLabel.transform.localPosition = m_numpos_Vertical;
        }
        else if (m_alignment.Equals(AlignMentType.Horizontal))
        {
            // Alpha 0 hides the quality frame in the Horizontal layout; every other branch sets it
            // fully opaque.
            m_spritebg.color = new Color(1, 1, 1, 0f);
            m_numLabel.gameObject.SetActive(true);
            m_itemname.gameObject.SetActive(false);
            m_numLabel.fontSize = 22;
            m_numLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            m_numLabel.pivot = UIWidget.Pivot.Left;
            m_numLabel.alignment = NGUIText.Alignment.Left;
            m_numLabel.transform.localPosition = m_numpos_Horizontal;
        }
        else if (m_alignment.Equals(AlignMentType.ShowName))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(false);
            m_itemname.gameObject.SetActive(true);
            // Without abbreviation, the font shrinks as the count grows: 500000 gives 22, 5000000
            // gives 20 and 50000000 gives 18. 100000000 or more keeps the previous size.
            if (!isAbbreviate)
            {
                if (m_Num < 1000000)
                {
                    m_itemname.fontSize = 22;
                }
                else if (m_Num < 10000000)
                {
                    m_itemname.fontSize = 20;
                }
                else if (m_Num < 100000000)
                {
                    m_itemname.fontSize = 18;
                }
            }
            else
            {
                m_itemname.fontSize = 22;
            }
            m_itemname.pivot = UIWidget.Pivot.Left;
            m_itemname.alignment = NGUIText.Alignment.Left;
            m_itemname.transform.localPosition = m_numpos_Horizontal;
        }
        else if (m_alignment.Equals(AlignMentType.ShopItem))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(true);
            m_numLabel.fontSize = 14;
            m_numLabel.pivot = UIWidget.Pivot.Center;
            m_numLabel.alignment = NGUIText.Alignment.Automatic;
            m_numLabel.transform.localPosition = m_numpos_conner;
            m_itemname.gameObject.SetActive(false);
            m_itemname.fontSize = 22;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.transform.localPosition = m_namepos;
        }
        else if (m_alignment.Equals(AlignMentType.AwardTipItem))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(false);
            m_itemname.gameObject.SetActive(true);
            m_itemname.fontSize = 20;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.transform.localPosition = m_namepos;
            // Disables the Collider2D on the referenced object, so 2D input raycasts stop hitting
            // this slot in the award tip layout.
            Collider2D.GetComponent<Collider2D>().enabled = false;
        }
        else if (m_alignment.Equals(AlignMentType.OnlyPic))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(false);
            m_itemname.gameObject.SetActive(false);
        }
        else if (m_alignment.Equals(AlignMentType.OnlyPicAndNum))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(true);
            m_numLabel.fontSize = 12;
            m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            m_itemname.gameObject.SetActive(false);
            m_itemname.fontSize = 22;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.transform.localPosition = m_namepos;
        }
        else if (m_alignment.Equals(AlignMentType.PolishCaiLiao))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(true);
            m_numLabel.fontSize = 12;
            m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            m_itemname.gameObject.SetActive(false);
            m_itemname.fontSize = 22;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.transform.localPosition = m_namepos;
        }
        else if (m_alignment.Equals(AlignMentType.RoyalShopItem))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(true);
            m_numLabel.fontSize = 12;
            m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            m_itemname.gameObject.SetActive(false);
            m_itemname.fontSize = 22;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.transform.localPosition = m_namepos;
        }
        else if (m_alignment.Equals(AlignMentType.IntergralShopItem))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(true);
            m_numLabel.fontSize = 13;
            m_numLabel.pivot = UIWidget.Pivot.Center;
            m_numLabel.alignment = NGUIText.Alignment.Automatic;
            // The integral shop uses a fixed offset for the count and takes the name position from
            // IntegralShopItemNamePos.
            m_numLabel.transform.localPosition = new Vector3(0f, -34f, 0f);
            m_itemname.gameObject.SetActive(true);
            m_itemname.text = _name;
            m_itemname.fontSize = 11;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.effectStyle = UILabel.Effect.None;
            m_itemname.color = new Color(0, 0, 0);
            m_itemname.transform.localPosition = IntegralShopItemNamePos;
        }
        else if (m_alignment.Equals(AlignMentType.ShowNameAtBottom))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(false);
            m_itemname.gameObject.SetActive(true);
            m_itemname.text = _name;
            m_itemname.fontSize = 14;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.effectStyle = UILabel.Effect.None;
            m_itemname.transform.localPosition = new Vector3(0f, -36.4f, 0f);
        }
        else if (m_alignment.Equals(AlignMentType.RoyalDuelEventItem))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(true);
            // These layouts turn the flag on here, but Init's showFirstPass check runs afterwards
            // and sets the final visibility.
            FirstPassFlag.gameObject.SetActive(true);
            m_numLabel.fontSize = 12;
            m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            m_itemname.gameObject.SetActive(true);
            m_itemname.text = _name;
            m_itemname.fontSize = 14;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.effectStyle = UILabel.Effect.None;
            m_itemname.color = new Color(0.6313726f, 0.15686275f, 0.15686275f, 1f);
            m_itemname.transform.localPosition = new Vector3(0f, -36.4f, 0f);
        }
        else if (m_alignment.Equals(AlignMentType.BottomNameTopFirstPass))
        {
            m_spritebg.color = new Color(1, 1, 1, 1f);
            m_numLabel.gameObject.SetActive(false);
            FirstPassFlag.gameObject.SetActive(true);
            m_itemname.gameObject.SetActive(true);
            m_itemname.text = _name;
            m_itemname.fontSize = 14;
            m_itemname.pivot = UIWidget.Pivot.Center;
            m_itemname.alignment = NGUIText.Alignment.Automatic;
            m_itemname.effectStyle = UILabel.Effect.None;
            m_itemname.transform.localPosition = new Vector3(0f, -36.4f, 0f);
        }
    }

    /// <summary>
    /// 打开详情面板
    /// </summary>
    public void OpenDetailPanel()
    {
        // Cleared first, so CloseDetailPanel cannot close a stale panel when this call opens
        // nothing.
        hudItemDetail = null;
        _touchPos = Input.mousePosition;

        if (_data != null)
        {
            // The detail HUD receives the current record and the pointer position read above.
            hudItemDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail, true) as HudItemDetail;
            if (hudItemDetail != null)
            {
                hudItemDetail.SetData(_data, _touchPos);
            }
        }
    }

    /// <summary>
    /// 关闭详情面板
    /// </summary>
    public void CloseDetailPanel()
    {
        if (hudItemDetail != null)
        {
            hudItemDetail.CloseDetailPanel();
        }
    }

    /// <summary>
    /// Null entries are skipped, but the list itself is iterated directly.
    /// </summary>
    public void SetSpritesColor(Color color)
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
            if (Sprites[i] != null)
            {
                Sprites[i].color = color;
            }
        }
    }
}
