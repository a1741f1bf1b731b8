/*
 * Shows an item slot with a quality frame, icon, count and optional name. Init stores the ID, the
 * count and the flags. UpdateUI then reloads the record, hides Root for ID 0 or a missing record,
 * sizes the icon, fills the labels and toggles the fragment and accessory markers. UpdateUI and
 * the Data property both write _data, so OpenDetailPanel sees the last loaded record and opens
 * only when CanOpenDetail is true. AddFx keeps a single effect instance per slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewItem3 : MonoBehaviour 
{
	public GameObject Root;
	public UI2DSprite m_FrameBg;
	public UI2DSprite m_icon;
    public UILabel m_numLabel;
	public int m_width;

	public BoxCollider2D Collider2D;

	public GameObject FragmentIcon;

    public UILabel m_NameLbl;

	public UIEventTrigger m_EventTrigger;

	private Vector2 _touchPos;
	private NewItemData _data;

	public int m_ID;
	public int m_Num;

	private int deltaWidth = 20;

	private bool m_ShowName = false;

	private GameObject m_FxObj = null;

	private bool m_NoNumOne;

	public bool CanOpenDetail = false;

	/// <summary>
	/// Returns the cached record when one exists, without comparing it with m_ID; it loads a record
	/// only when nothing is cached yet.
	/// </summary>
	public NewItemData Data
	{
		get
		{
			if(_data == null)
			{
				_data = DataManager.GetItemInfo(m_ID);
			}
			
			return _data;
		}
	}

    /// <summary>
    /// ItemID:物品编号  num:显示的数量
    /// NGUI显示物品UI
    /// </summary>
	public void Init(int ItemID, int num, bool showName = false, bool noNumOne = false, bool canOpenDetail = true)
    {
		SetSpritesColor(Color.white);
		m_ID = ItemID;
		m_Num = num;
		m_ShowName = showName;
		m_NoNumOne = noNumOne;
		CanOpenDetail = canOpenDetail;
		UpdateUI();
    }

	/// <summary>
    /// 更新UI
    /// </summary>
    private void UpdateUI()
    {
        _data = DataManager.GetItemInfo(m_ID);

        if (m_ID == 0 || _data == null)
        {
			Root.gameObject.SetActive(false);
            return;
        }

		Root.gameObject.SetActive(true);

		QUALITY_EMUM quality_emum = (QUALITY_EMUM) _data.ItemQuality;
		m_FrameBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + quality_emum.ToString());

		Sprite goodsicon = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + _data.IconName);
		m_icon.sprite2D = null;
		if (goodsicon != null)
		{
			float ratio = goodsicon.rect.width/goodsicon.rect.height;
			m_icon.sprite2D = goodsicon;

			// Source sprites 90 pixels or wider get width 54, KungFu_SuiPian items 43, and all
			// others 38. A 100×100 sprite therefore ends up 54×54.
			if (goodsicon.rect.width >= 90f)
			{
				m_width = 54;
			}
			else if(_data.ItemType == (int)ItemType.KungFu_SuiPian)		//合成表中图片比较大
			{
				m_width = 43;
			}
			else
			{
				m_width = 38;
			}

			m_icon.width = m_width;
			m_icon.height = (int)(m_width/ratio);
		}

		// With noNumOne, a count of exactly 1 shows an empty label; any other count is formatted
		// by GetEasyNumStr.
		if (m_NoNumOne && m_Num == 1)
		{
        	m_numLabel.text = string.Empty;
		}
		else
		{
        	m_numLabel.text = Common.GetEasyNumStr(m_Num);
		}
		
        m_NameLbl.gameObject.SetActive(m_ShowName);
        // The name takes the quality colour. HunShi items replace the text with a full name built
        // from _data.Name rather than from GetItemName.
        if (m_ShowName)
        {
            m_NameLbl.text = Common.GetItemName(_data);
            m_NameLbl.color = Common.GetQualityColor((QUALITY_EMUM)_data.ItemQuality);
            if (m_ID.GetItemType() == ItemType.HunShi)
            {
                m_NameLbl.text = m_ID.GetHunShiFullName(_data.Name);
            }
        }

		if (_data.ItemType == (int)ItemType.JueJi_SuiPian || _data.ItemType == (int)ItemType.KungFu_SuiPian || _data.ItemType == (int)ItemType.Suit || _data.ItemType == (int)ItemType.PetDanSuiPian)
		{
			FragmentIcon.gameObject.SetActive(true);
		}
		else
		{
			FragmentIcon.gameObject.SetActive(false);
		}

		if (m_AccessoryLevelSprite != null)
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
	/// <summary>
	/// For KungFuFlagmemt items, width is the frame width times the frame's x scale minus
	/// deltaWidth; frame width 80 at scale 1 gives 60. BasedOnWidth lets the height follow the new
	/// width, then the aspect setting is freed again.
	/// </summary>
	void _AdjustWuXueIconSize()
	{
		ItemType _type = m_ID.GetItemType();
		if (_type == ItemType.KungFuFlagmemt)
		{
			float ratio = m_FrameBg.transform.localScale.x;
			m_icon.MakePixelPerfect();
			m_icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			m_icon.width = (int)(m_FrameBg.width*ratio)-deltaWidth;
			m_icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		}
	}
	public void SetNumLabelSize(Vector3 scale,int fontSize)
	{
		m_numLabel.transform.localScale = scale;
		m_numLabel.fontSize = fontSize;
	}

	/// <summary>
	/// The effect is created only on the first call. Later calls just re-parent it to this slot,
	/// centre it and apply the scale. The path is prefixed with the Fx resource folder.
	/// </summary>
	public void AddFx(string effPath="$LiuGuang_Effect/LiuGuang_Effect",float scale=0.72f)
	{
		if (m_FxObj == null)
		{
			m_FxObj = Instantiate(GameRunningData.Instance.Load(ResourceType.Fx + "/" +effPath)) as GameObject;
		}
		if (m_FxObj != null)
		{
			m_FxObj.transform.parent = this.transform;
			m_FxObj.transform.localPosition = Vector3.zero;
			m_FxObj.transform.localScale = scale*Vector3.one;
		}
	}
    //商品详情面板
    HudItemDetail hudItemDetail;
    /// <summary>
    /// 打开详情面板
    /// </summary>
    public void OpenDetailPanel()
    {
        // Slots initialised with canOpenDetail false ignore the request entirely.
        if (!CanOpenDetail)
        {
            return;
        }

        hudItemDetail = null;
        _touchPos = Input.mousePosition;

        if (_data != null)
        {
            hudItemDetail = HudManager.Instance.OpenHud(HudType.HudItemDetail, true) as HudItemDetail;
            if (hudItemDetail != null)
            {
                hudItemDetail.SetData(_data, _touchPos);
            }
        }
    }

	public UI2DSprite m_AccessoryLevelSprite;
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

    [HideInInspector]
	public List<UI2DSprite> Sprites;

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
