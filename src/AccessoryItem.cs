/*
 * A reusable NGUI slot shows one item: an accessory, an accessory fragment, a refine stone or
 * another goods entry, with its quality frame, icon, count or level text and state badges. One of
 * the Init overloads stores the id, the count text and the mode flags, then calls UpdateUI.
 * UpdateUI loads the item data, picks the display name and lays out the labels through
 * AdjustAlignment according to m_alignment. Clicks go through OpenDetailPanel, which acts by item
 * type. Holding a refine stone calls RefineDelta over and over from Update, between RefineStart
 * and RefineEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Broadcast;

public class AccessoryItem : MonoBehaviour {

	public GameObject Root;

	public UI2DSprite m_spritebg;

	public BoxCollider2D Collider2D;
	public BoxCollider2D BgCollider2D;

	public UI2DSprite m_icon;
	public UILabel ActiveLabel;
	public UILabel m_numLabel;
	public UILabel LevelLabel;
	public UILabel m_itemname;

	/// <summary>
	/// Target of the flying refine effect, and also the position of the "+exp" float label that
	/// appears when that effect ends.
	/// </summary>
	Vector3 _FxPos = new Vector3 (0.52f, -0.17f, 0f);
	int deltaWidth = 10;

	//精炼星星
	[SerializeField]
	public List<UI2DSprite> PinJiList;
	[SerializeField]
	public List<UI2DSprite> StarList;

	//可进阶
	public UI2DSprite BottomIcon;

	/// <summary>
	/// Chooses the label layout in AdjustAlignment and the text that UpdateUI writes into
	/// m_itemname and m_numLabel.
	/// </summary>
	public AlignMentType m_alignment;

	public Vector3 m_numpos_Horizontal;
	public Vector3 m_numpos_Vertical;
	public Vector3 m_numpos_conner;
	public Vector3 m_namepos;
	public Vector3 IntegralShopItemNamePos;//积分商城，商品名字的位置

	/// <summary>
	/// Icon width in pixels. Each Init sets it from the item type, and UpdateUI raises it to 54 for
	/// 96-pixel-wide sprites; the icon height then follows from the sprite's aspect ratio.
	/// </summary>
	public int m_width;

	public RedPoint RedPoint;

	public GameObject FragmentIcon;

	public UILabel IsCanSynthetic;

	public UI2DSprite IsSelect;

	/// <summary>
	/// Flipped by each click in recovery or sell mode, and mirrored on the IsSelect sprite.
	/// </summary>
	public bool IsSelectFlag = false;


	/// <summary>
	/// Count given at init. RefineDelta only plays its fly effect while this is above zero, and
	/// nothing in this class lowers it.
	/// </summary>
	public int ItemNum;
	/// <summary>
	/// Seconds between repeated refines while a refine stone is held down.
	/// </summary>
	public float RefineDeltaTime;
	/// <summary>
	/// Set by RefineStart and cleared by RefineEnd; while it is true, Update keeps firing
	/// RefineDelta.
	/// </summary>
	private bool isPress = false;
	private float timer = 0;

	private bool isSell=false;
	private bool isRecovery=false;//是否回收
	private bool isAwakeCaiLiao = false;//是否为觉醒材料
	private bool isJingJie = false;//是否为进阶饰品

	AwardData m_data;
	int m_ID;
	/// <summary>
	/// Preformatted count, level or "have/need" text, written to m_numLabel or built into
	/// m_itemname by UpdateUI.
	/// </summary>
	string m_num;

	/// <summary>
	/// Owned accessory instance. OpenDetailPanel and RefineDelta read its InstanceID, so it must be
	/// set before either runs on an accessory or a refine stone.
	/// </summary>
	AccessorySavaInfo _AccessoryData;

	Vector2 _touchPos;

	/// <summary>
	/// Experience amount shown by ShowExpLabel once the fly tween completes.
	/// </summary>
	int _showLabel = 0;

	/// <summary>
	/// Only InitNormalItem sets this; while true, OpenDetailPanel and RefineDelta return at once,
	/// so the item is display-only.
	/// </summary>
	bool _isNormal;

	NewItemData _data;

	string _name;

    /// <summary>
    /// Plain count display. It clears any black tint, stores the count and icon width, then
    /// redraws.
    /// </summary>
    public void InitNormalItem(int ItemID, int num,bool isNormal = true) {
        SetSpritesColor(Color.white);
        m_ID = ItemID;
        ItemNum = num;
        _isNormal = isNormal;
        // Counts below 9999 are shown as they are. Larger counts become ten-thousands with one
        // decimal: 12345 gives 1 + 0.2345 = 1.2345, shown as "1.2w".
        if (num < 9999) {
            m_num = "" + num;
        }
        else {
            m_num = (num / 10000 + (num % 10000) / 10000f).ToString("0.0") + "w";
        }
		
        // Fragments get width 54, martial-art fragments 43 and everything else 38. Id 0 keeps the
        // previous width, and UpdateUI then hides the slot anyway.
        if (m_ID != 0) {
            NewItemData newitemdata = Ex.GetObject(DataManager.NewItemData, m_ID);
            if (newitemdata != null) {
                if (newitemdata.ItemType == (int)ItemType.AccessoryFragment) {
                    m_width = 54;
                }
                else if (newitemdata.ItemType == (int)ItemType.WuXueFragment) {
                    m_width = 43;
                }
                else {
                    m_width = 38;
                } 
            }
        }
        UpdateUI();
    }

	/// <summary>
	/// Fragment display as "owned/needed". Outside sell mode, a "can synthesize" badge appears once
	/// the owned count reaches the fragment count of the accessory that the fragment builds.
	/// </summary>
	public void Init(int ItemID, int num,bool _isSell) 
	{
		SetSpritesColor (Color.white);
		m_ID = ItemID;
		isSell = _isSell;

		// Maps the fragment id to its accessory id, then reads that accessory's required fragment
		// count.
		int accessoryId = Singleton<ProxyAccessoryUser>.Instance.GetAccessoryIdByFragId(m_ID);
		if (num >= DataManager.GetAccessoryDataById(accessoryId).FragmentNum && !_isSell)
		{
			SetSyntheticActive(true);
		}
		else
		{
			SetSyntheticActive(false);
		}

		// The same required count, used as the denominator; for example 30 owned of 50 gives
		// "30/50".
		int wholenum =DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetAccessoryIdByFragId( ItemID)).FragmentNum;
		if (num < 9999)
		{
			m_num = num + "/"+wholenum;
		}
		else
		{
			m_num = (num / 10000 + (num % 10000) / 10000f).ToString("0.0") + "w/"+wholenum;
		}

		if (m_ID != 0)
		{
			NewItemData newitemdata = Ex.GetObject(DataManager.NewItemData, m_ID);
			if (newitemdata != null)
			{
				if (newitemdata.ItemType == (int)ItemType.AccessoryFragment)
				{
					//碎片
					m_width = 54;
				}
				else if (newitemdata.ItemType == (int)ItemType.WuXueFragment)
				{
                    //武学
                    m_width = 43;
                }
                else
				{
					m_width = 38;
				}
			}
		}
		UpdateUI();
	}

    /// <summary>
    /// Material display as "have/need". When there is not enough, the count is red and every sprite
    /// in Sprites is tinted black.
    /// </summary>
    public void Init2( int ItemID, int num, int needNum,bool _isAwakeCaiLiao=true) {
        SetSpritesColor(Color.white);
        m_ID = ItemID;
        isSell = false;
        // This flag stays set across later Init calls that do not touch it, and it decides what a
        // fragment click does in OpenDetailPanel.
        isAwakeCaiLiao = _isAwakeCaiLiao;
        
        string redColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        string brownColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);

        if (num < 9999) {
            if (num < needNum) {
                // The "[-]" closes the NGUI color tag, so only the owned number is red: 3 of 5
                // shows a red 3 followed by "/5".
                m_num = string.Format("{0}{1}[-]/{2}", redColor, num, needNum);
            }
            else {
                m_num = string.Format("{0}/{1}", num, needNum);
            }
           
        }
        else {
            m_num = (num / 10000 + (num % 10000) / 10000f).ToString("0.0") + "w/" + needNum;
        }

        if (m_ID != 0) {
            NewItemData newitemdata = Ex.GetObject(DataManager.NewItemData, m_ID);
            if (newitemdata != null) {
                if (newitemdata.ItemType == (int)ItemType.AccessoryFragment) {
                    m_width = 54;
                }
                else if (newitemdata.ItemType == (int)ItemType.WuXueFragment) {
                    //武学
                    m_width = 43;
                }
                else {
                    m_width = 38;
                }
            }
        }
        UpdateUI();

        // The black tint is applied after UpdateUI, so it is the last color change this call
        // makes.
        if(num< needNum) {
            SetSpritesColor(Color.black);
        }
    }

    /// <summary>
    /// Accessory-linked count display. It stores the instance so that UpdateUI can draw the red
    /// point and the refine level.
    /// </summary>
    public void Init(AccessorySavaInfo _data, int ItemID, int num) {

        SetSpritesColor(Color.white);
        m_ID = ItemID;
		ItemNum = num;
        _AccessoryData = _data;
        if (num < 9999) {
            m_num = "" + num;
        }
        else {
            m_num = (num / 10000 + (num % 10000) / 10000f).ToString("0.0") + "w";
        }
        if (m_ID != 0) {
            NewItemData newitemdata = Ex.GetObject(DataManager.NewItemData, m_ID);
            if (newitemdata != null) {
                
                if (newitemdata.ItemType == (int)ItemType.AccessoryFragment) {
                    //碎片
                    m_width = 54;
                } else if (newitemdata.ItemType == (int)ItemType.WuXueFragment) {
                    //武学
                    m_width = 43;
                } else {
                    m_width = 38;
                }
            }
        }
        UpdateUI();
    }

	/// <summary>
	/// 带饰品等级的Item
	/// </summary>
	/// <param name="ItemInfo">Item info.</param>
	/// <param name="level">Level.</param>
	/// <param name="isActive">是否显示装备中.</param>
	public void Init(AccessorySavaInfo ItemInfo, int level,bool isActive = false, bool _isRecovery=false, bool _isJingJie = false) {
        // Owned accessory display. The number shown is the level argument, the item id comes from
        // the accessory table, and the refine-grade and awaken-star sprites are set. isRecovery
        // and isJingJie are set only here, so a reused slot keeps them through other Init calls.
        SetSpritesColor(Color.white);
        m_ID = DataManager.GetAccessoryDataById(ItemInfo.AccessoryID).ItemId;
		_data = Ex.GetObject(DataManager.NewItemData, m_ID);
		_AccessoryData = ItemInfo;

		// ActiveLabel marks an equipped accessory; when it is shown, the grade and star sprites
		// are left untouched.
		ActiveLabel.gameObject.SetActive(isActive);
		isRecovery = _isRecovery;
		isJingJie = _isJingJie;

        if (level < 9999) {
            m_num = "" + level;
        } else {
            m_num = (level / 10000 + (level % 10000) / 10000f).ToString("0.0") + "w";
        }

		// The "can advance" badge needs both JingJie checks to pass, and it is only considered
		// when advance mode is requested.
		if (_isJingJie 
		    && Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJie(ItemInfo.AccessoryID)
		    && Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJieCondition(ItemInfo.AccessoryID)) 
		{
			SetSyntheticActive(true);
			IsCanSynthetic.text = "可进阶";
		}
		else
		{
			SetSyntheticActive(false);
		}

		if(!isActive)
		{
			// AccessoryLevel is 1-based, so level 1 turns on PinJiList[0]. Only the matching entry
			// is switched on here; entries turned on earlier stay on.
			PinJiList[(int)DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).AccessoryLevel - 1].gameObject.SetActive(true);

			// Every ten awaken levels add one star: AwakeLevel 25 gives weight 2, so StarList[0]
			// and StarList[1] are on and the rest are off.
			int weight    = ItemInfo.AwakeLevel / 10;
			for(int i=0;i< StarList.Count; i++)
			{
				if(i < weight)
				{
					StarList[i].gameObject.SetActive(true);
				}
				else
				{
					StarList[i].gameObject.SetActive(false);
				}
			}
		}

        if (m_ID != 0) {
            NewItemData newitemdata = Ex.GetObject(DataManager.NewItemData, m_ID);
            if (newitemdata != null) {
                if (newitemdata.ItemType == (int)ItemType.AccessoryFragment) {
                    //碎片
                    m_width = 54;
                } else if (newitemdata.ItemType == (int)ItemType.WuXueFragment) {
                    //武学
                    m_width = 43;
                } else {
                    m_width = 38;
                }
            }
        }
        UpdateUI();
    }

	/// <summary>
	/// Re-runs the advance badge test on the stored accessory. It needs _AccessoryData to have been
	/// set by an accessory Init.
	/// </summary>
	public void SetItemJingJie(bool isJj)
	{
		if (isJj) 
		{
			if (Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJie(_AccessoryData.AccessoryID) 
				&& Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJieCondition(_AccessoryData.AccessoryID)) 
			{
				SetSyntheticActive(true);
				IsCanSynthetic.text = "可进阶";
			}
			else
			{
				SetSyntheticActive(false);
			}
		}
		else
		{
			SetSyntheticActive(false);
		}
	}

	/// <summary>
	/// Swaps in fresh instance data without redrawing; the next UpdateUI or click uses it.
	/// </summary>
	public void RefreshAccessorySavaData(AccessorySavaInfo _info) {
		_AccessoryData = _info;
	}

	public void SetSyntheticActive(bool _flag)
	{
		IsCanSynthetic.gameObject.SetActive (_flag);
	}

	/// <summary>
	/// Redraw pipeline: red point, visibility, name, layout, quality frame, icon, labels, then the
	/// fragment badge. _data is fetched again each time, so a new m_ID takes effect here.
	/// </summary>
	private void UpdateUI() {
        _data = DataManager.GetItemInfo(m_ID);
        // The red point is bound to the instance only for owned accessories that are outside
        // recovery and advance mode. Non-accessories and recovery mode hide it; otherwise it is
        // left as it was.
        if(_data != null && _data.ItemType == (int)ItemType.Accessory && !isRecovery)
        {
			if(_AccessoryData!=null && !isJingJie)//进阶加载不要红点.
			{
            	RedPointManager.Instance.SetRedPoint(RedPoint,RedPointType.饰品_可替换,_AccessoryData.InstanceID);
			}
        }
        else
        {
            RedPoint.enabled = false;
			RedPoint.gameObject.SetActive(false);
        }
		// Id 0 or an unknown item hides the whole slot and stops here, so the code after this
		// always has a non-null _data.
		if (m_ID == 0 || _data == null) {
			Root.gameObject.SetActive(false);
			return;
		} else {
			Root.gameObject.SetActive(true);
		}

        // When the server switch is not None, the full Name is used. Otherwise NameNoIp is
        // preferred, with a fall back to Name when it is empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None) 
        {
			_name = _data.Name;
		} else if (string.IsNullOrEmpty(_data.NameNoIp)) {
			_name = _data.Name;
		} else {
			_name = _data.NameNoIp;
		}

		// HunShi items get their name expanded by Common.GetHunShiFullName.
		if(Common.GetItemType(m_ID) == ItemType.HunShi)
		{
			_name = Common.GetHunShiFullName(m_ID,_name);

		}

		// This has to come after _name is set, because several layouts write _name into m_itemname
		// themselves.
		AdjustAlignment();

		QUALITY_EMUM iQuality = (QUALITY_EMUM)_data.ItemQuality;
		// The frame sprite path ends in the quality enum's name, so each quality needs a matching
		// texture under $Goods.
		m_spritebg.sprite2D = Common.GetSpriteFromResources (ResourceType.Textures + "/$Goods/" + iQuality,false);

		Sprite spriteItem = Common.GetSpriteFromResources( ResourceType.Textures + "/$Goods/" + _data.IconName,false);

        // The icon is cleared first, so a missing sprite leaves it empty rather than showing the
        // previous item's icon.
        m_icon.sprite2D = null;
		if(spriteItem != null)
        {
			// The height keeps the sprite's aspect: an 80x100 sprite has rate 0.8, so width 38
			// gives height (int)47.5 = 47.
			float rate = (float)spriteItem.rect.width/(float)spriteItem.rect.height;
			m_icon.sprite2D = spriteItem;
            // A 96-pixel-wide sprite overrides the type-based width with 54 before sizing.
            if (spriteItem.rect.width == 96) {
                m_width = 54;
            }
            m_icon.width = m_width;
			m_icon.height = (int)(m_width/rate);
            _AdjustWuXueIconSize();
        }
        
		m_numLabel.text = m_num;


		// Layout-specific text, checked in order. The accessory branch is reached only when no
		// earlier alignment matched.
		if(m_alignment.Equals(AlignMentType.ShowName))
		{
			m_itemname.text = string.Format("{0}x{1}",_name,m_num);
		}
		else if(m_alignment.Equals(AlignMentType.ShopItem))
		{
			m_itemname.text =_name;
		}
		else if(m_alignment.Equals(AlignMentType.AwardTipItem))
		{
			m_itemname.text = string.Format("{0}x{1}",_name,m_num);
		}
		else if(m_alignment.Equals(AlignMentType.IntergralShopItem))
		{
			// The integral-shop layout puts the count under the icon as "x 12" and keeps the name
			// text set by AdjustAlignment.
			m_numLabel.text = "x " + m_num;
		}
		else if(m_alignment.Equals(AlignMentType.AccessoryRefineStone))
		{
			// Here m_ID is read as a RefineType, and the label shows that stone's experience value
			// from static data. Ids outside the four cases leave the text that AdjustAlignment
			// set.
			switch ((RefineType)m_ID) {
			case RefineType.GreenRefine:
				m_itemname.text = Common.GetStaticData(StaticDataEnum.CHUJIJINGLIANSHI_JINGYAN).ToString()+ "经验";
                    break;
            case RefineType.BlueRefine:
				m_itemname.text = Common.GetStaticData(StaticDataEnum.CHONGJIJINGLIANSHI_JIANYAN).ToString()+ "经验";
                    break;
            case RefineType.VioletRefine:
				m_itemname.text = Common.GetStaticData(StaticDataEnum.GAOJIJINGLIANSHI_JINGYAN).ToString()+ "经验";
                    break;
            case RefineType.OrangeRefine:
				m_itemname.text = Common.GetStaticData(StaticDataEnum.DINGJIJINGLIANSHI_JINGYAN).ToString()+ "经验";
                    break;
			}
        } else if (_data.ItemType == (int)ItemType.Accessory && _AccessoryData != null)
        {
            //+等级显示
            int level = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID);
            // The refine level comes from the instance's current experience; "+0" is hidden, so
            // only refined accessories show a badge.
            LevelLabel.text = "+" + level;
            if(level == 0)
            {
                LevelLabel.gameObject.SetActive(false);
            }
            else
            {
                LevelLabel.gameObject.SetActive(true);
            }

            // Only these two layouts color the name by quality. Qualities outside the five cases
            // keep whatever color the label already had.
            if(m_alignment.Equals(AlignMentType.AccessoryEquipItem)
               || m_alignment.Equals(AlignMentType.AccessoryJingJieItem))
            {
                m_itemname.text = _name;
                switch (iQuality)
                {
                    case QUALITY_EMUM.QUALITY_GREEN:
                        m_itemname.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_GREEN); ;
                        break;
                    case QUALITY_EMUM.QUALITY_BLUE:
                        m_itemname.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_BLUE); 
                        break;
                    case QUALITY_EMUM.QUALITY_PUREPLE:
                        m_itemname.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_PUREPLE); 
                        break;
                    case QUALITY_EMUM.QUALITY_ORANGE:
                        m_itemname.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE); 
                        break;
                    case QUALITY_EMUM.QUALITY_RED:
                        m_itemname.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_RED); 
                        break;
                }
            }
        }
		else
		{
			m_itemname.text =_name;
		}

		// All three fragment types share one overlay badge.
		if(_data.ItemType == (int)ItemType.AccessoryFragment||_data.ItemType == (int)ItemType.WuXueFragment||_data.ItemType == (int)ItemType.HunShiFragment)
		{
			FragmentIcon.gameObject.SetActive(true);
		}
		else
		{
			FragmentIcon.gameObject.SetActive(false);
		}
    }

    private void _AdjustWuXueIconSize() {

    }
	/// <summary>
	/// Sets label visibility, font size, pivot and position for the current m_alignment. Only the
	/// matched branch changes anything, so settings from a previous layout stay on the other
	/// widgets.
	/// </summary>
	private  void AdjustAlignment()
	{
		if(m_alignment.Equals(AlignMentType.Vertical))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(true);
			m_itemname.gameObject.SetActive(false);
			m_numLabel.fontSize = 17;
			m_numLabel.pivot = UIWidget.Pivot.Right;
			m_numLabel.alignment = NGUIText.Alignment.Automatic;
			m_numLabel.transform.localPosition = m_numpos_Vertical;
		}
		else if(m_alignment.Equals(AlignMentType.Horizontal))
		{
			// The horizontal layout makes the frame fully transparent, so only the icon and count
			// show.
			m_spritebg.color = new Color(1,1,1,0);
			m_numLabel.gameObject.SetActive(true);
			m_itemname.gameObject.SetActive(false);
			m_numLabel.fontSize = 22;
			m_numLabel.overflowMethod=UILabel.Overflow.ResizeFreely;
			m_numLabel.pivot                         =UIWidget.Pivot.Left;
			m_numLabel.alignment          =NGUIText.Alignment.Left;
			m_numLabel.transform.localPosition  =m_numpos_Horizontal;
		}
		else if(m_alignment.Equals(AlignMentType.ShowName))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(true);
			m_itemname.fontSize         =22;
			m_itemname.pivot            =UIWidget.Pivot.Left;
			m_itemname.alignment        =NGUIText.Alignment.Left;
			m_itemname.transform.localPosition = m_numpos_Horizontal;
		}
		else if(m_alignment.Equals(AlignMentType.ShopItem))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(true);
			m_numLabel.fontSize = 14;
			m_numLabel.pivot   =UIWidget.Pivot.Center;
			m_numLabel.alignment =NGUIText.Alignment.Automatic;
			m_numLabel.transform.localPosition = m_numpos_conner;
			m_itemname.gameObject.SetActive(false);
			m_itemname.fontSize         =22;
			m_itemname.pivot            =UIWidget.Pivot.Center;
			m_itemname.alignment        =NGUIText.Alignment.Automatic;
			m_itemname.transform.localPosition = m_namepos;
		}
		else if(m_alignment.Equals(AlignMentType.AwardTipItem))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(true);
			m_itemname.fontSize         =20;
			m_itemname.pivot            =UIWidget.Pivot.Center;
			m_itemname.alignment        =NGUIText.Alignment.Automatic;
			m_itemname.transform.localPosition = m_namepos;
			// Award tips turn off the click collider, so the slot cannot be clicked.
			Collider2D.GetComponent<Collider2D>().enabled = false;
		}
		else if(m_alignment.Equals(AlignMentType.OnlyPic))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(false);
			// Icon-only mode hides every grade sprite.
			for (var i = 0; i < PinJiList.Count; i++) {
				PinJiList[i].gameObject.SetActive(false);
			}
		}
		else if(m_alignment.Equals(AlignMentType.OnlyPicAndNum))
		{
			m_spritebg.color = new Color(1,1,1,1);
			// In these layouts accessories use LevelLabel and other items show the count at the
			// bottom right.
			if (_data.ItemType == (int)ItemType.Accessory) {
				m_numLabel.gameObject.SetActive(false);
				LevelLabel.fontSize = 12;

			} else {
				m_numLabel.gameObject.SetActive(true);
				LevelLabel.gameObject.SetActive(false);
				m_numLabel.fontSize = 12;
                m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            }
			m_itemname.gameObject.SetActive(false);
			m_itemname.fontSize         =22;
			m_itemname.pivot            =UIWidget.Pivot.Center;
			m_itemname.alignment        =NGUIText.Alignment.Automatic;
			m_itemname.transform.localPosition = m_namepos;
		}
		else if(m_alignment.Equals(AlignMentType.AccessoryRefineStone))
		{
			m_spritebg.color = new Color(1,1,1,1);
			if (_data.ItemType == (int)ItemType.Accessory) {
				m_numLabel.gameObject.SetActive(false);
				LevelLabel.fontSize = 12;

			} else {
				m_numLabel.gameObject.SetActive(true);
				LevelLabel.gameObject.SetActive(false);
				m_numLabel.fontSize = 12;
				m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            }
			// The name text is set here from _name, which is why UpdateUI computes the name before
			// calling this.
			m_itemname.gameObject.SetActive(true);
			m_itemname.text = _name;
			m_itemname.fontSize       	=14;
			m_itemname.pivot          	=UIWidget.Pivot.Bottom;
		}
		else if(m_alignment.Equals(AlignMentType.IntergralShopItem))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(true);
			m_numLabel.fontSize = 13;
			m_numLabel.pivot    =UIWidget.Pivot.Center;
			m_numLabel.alignment =NGUIText.Alignment.Automatic;
			// Fixed offset below the icon for the integral-shop count; the name position comes
			// from the inspector.
			m_numLabel.transform.localPosition = new Vector3(0,-34f,0);
			m_itemname.gameObject.SetActive(true);
			m_itemname.text = _name;
			m_itemname.fontSize         =11;
            m_itemname.pivot            = UIWidget.Pivot.Center;
            m_itemname.alignment        =NGUIText.Alignment.Automatic;
			m_itemname.effectStyle = UILabel.Effect.None;
			m_itemname.color = new Color(0,0,0);
			m_itemname.transform.localPosition = IntegralShopItemNamePos;
		}
		else if(m_alignment.Equals(AlignMentType.ShowNameAtBottom))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(true);
			m_itemname.text = _name;
			m_itemname.fontSize         =14;
			m_itemname.pivot            =UIWidget.Pivot.Center;
			m_itemname.alignment        =NGUIText.Alignment.Automatic;
			m_itemname.effectStyle = UILabel.Effect.None;
			m_itemname.transform.localPosition = new Vector3(0,-36.4f,0);
		}
		else if(m_alignment.Equals(AlignMentType.AccessoryShowItem))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(true);
			m_itemname.gameObject.SetActive(true);
			m_itemname.text = _name;
			m_itemname.fontSize         =14;
			m_itemname.pivot            =UIWidget.Pivot.Bottom;
		}
		else if(m_alignment.Equals(AlignMentType.AccessoryEquipItem))
		{
			// Equip layout shows the bottom icon for accessories; the advance layout below hides
			// it.
			m_spritebg.color = new Color(1,1,1,1);
			if (_data.ItemType == (int)ItemType.Accessory) {
				m_numLabel.gameObject.SetActive(false);
				LevelLabel.gameObject.SetActive(true);
				LevelLabel.fontSize = 12;
				BottomIcon.gameObject.SetActive(true);
				m_itemname.gameObject.SetActive(true);
			
			} else {
				m_numLabel.gameObject.SetActive(true);
				LevelLabel.gameObject.SetActive(false);
				m_numLabel.fontSize = 12;
                m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            }
		
			m_itemname.fontSize       	=14;
			m_itemname.pivot          	=UIWidget.Pivot.Bottom;
		}
		//饰品进阶
		else if(m_alignment.Equals(AlignMentType.AccessoryJingJieItem))
		{
			m_spritebg.color = new Color(1,1,1,1);
			if (_data.ItemType == (int)ItemType.Accessory) {
				m_numLabel.gameObject.SetActive(false);
				LevelLabel.gameObject.SetActive(true);
				LevelLabel.fontSize = 12;
				BottomIcon.gameObject.SetActive(false);
				m_itemname.gameObject.SetActive(true);

			} else {
				m_numLabel.gameObject.SetActive(true);
				LevelLabel.gameObject.SetActive(false);
				m_numLabel.fontSize = 12;
                m_numLabel.pivot = UIWidget.Pivot.BottomRight;
            }

			m_itemname.fontSize       	=14;
            m_itemname.pivot          	= UIWidget.Pivot.Bottom;
		}
		else if(m_alignment.Equals(AlignMentType.BottomNameTopFirstPass))
		{
			m_spritebg.color = new Color(1,1,1,1);
			m_numLabel.gameObject.SetActive(false);
			m_itemname.gameObject.SetActive(true);
			m_itemname.text = _name;
			m_itemname.fontSize         =14;
			m_itemname.pivot            =UIWidget.Pivot.Center;
			m_itemname.alignment        =NGUIText.Alignment.Automatic;
			m_itemname.effectStyle = UILabel.Effect.None;
			m_itemname.transform.localPosition = new Vector3(0,-36.4f,0);
		}
	}
    //跳转到物品详细界面
    private HudAccessoryDetail hudItemDetail;

	/// <summary>
	/// Click handler that branches on item type. Display-only items do nothing.
	/// </summary>
	public void OpenDetailPanel()
	{
        if (_isNormal)
            return;

		NewItemData itemData = Ex.GetObject (DataManager.NewItemData, m_ID);
		switch ((ItemType)itemData.ItemType) {
		case ItemType.Accessory:
			// Reloads the instance from the user's accessory dictionary by InstanceID. This needs
			// _AccessoryData set and its key present, or the indexer throws.
			_AccessoryData = Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().AccessorysDic[_AccessoryData.InstanceID];
			// Recovery mode only toggles selection and broadcasts the change. Outside advance mode
			// the detail HUD opens with this slot passed in; in advance mode the click selects an
			// advance target.
			if(isRecovery)
			{
				IsSelectFlag = !IsSelectFlag;
				IsSelect.gameObject.SetActive(IsSelectFlag);
				BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORY_SELECT_SUCCESS.ToString());
			}
			else if(Singleton<ProxyAccessoryUser>.Instance.HudAccessoryType != HudAccessoryType.JingJie)
			{
                // Kept so CloseDetailPanel can close the HUD this click opened.
                hudItemDetail = null;
                if (_data != null)
                {
                    hudItemDetail = HudManager.Instance.OpenHud(HudType.HudAccessoryDetail,true) as HudAccessoryDetail;
                    if (hudItemDetail != null)
                    {
                        hudItemDetail.SetData(_AccessoryData, this);
					}
				}
			}
			else
			{
				// An accessory that fails the advance check only shows a tip; one that passes
				// broadcasts its InstanceID.
				if(!Singleton<ProxyAccessoryUser>.Instance.CheckAccessoryCanJingJie(_AccessoryData.AccessoryID))
				{
					HudTips.Instance.PlayTip("该饰品暂不能进阶",1,0,false);
				}
				else
				{
					BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ACCESSORY_SELECTJINGJIE_SUCCESS.ToString(),_AccessoryData.InstanceID);
				}
			}
			break;
		case ItemType.AccessoryFragment:
			// Awaken materials open the get-path HUD with 0 as the second argument, and sell mode
			// toggles selection.
			if(isAwakeCaiLiao)
			{
				var goodsGetPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
				goodsGetPath.SetData(m_ID,0,HudType.HudAccessory);
			}
			else if(isSell)
			{
				IsSelectFlag = !IsSelectFlag;
				IsSelect.gameObject.SetActive(IsSelectFlag);
				BroadcastMsg.Instance.Broadcast(MSG_HUD.ACCESSORYFRAGMET_SELECT_SUCCESS.ToString());
			}
			else
			{
			var goodsGetPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
			// In the default fragment case the get-path HUD gets the required fragment count of
			// the target accessory.
			goodsGetPath.SetData (m_ID, DataManager.GetAccessoryDataById(Singleton<ProxyAccessoryUser>.Instance.GetAccessoryIdByFragId(m_ID)).FragmentNum, HudType.HudAccessory);
			}
			break;
		case ItemType.RefineStone:
			// A tap on a refine stone applies one stone, the same as one tick of a held press.
			RefineDelta();
			break;
		case ItemType.AccessoryJingJieMaterials:
			var goodsGetPathh = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
			goodsGetPathh.SetData (m_ID, 0, HudType.HudAccessory);
			break;
		}
	}

	/// <summary>
	/// Starts hold-to-refine. Other item types are ignored, so Update never repeats for them.
	/// </summary>
	public void RefineStart() {
		if (_data.ItemType != (int)ItemType.RefineStone) {
			return;
		}
		isPress = true;
    }

	/// <summary>
	/// Stops repeating. timer is not reset here, so time left over from one press carries into the
	/// next.
	/// </summary>
	public void RefineEnd() {
		isPress = false;
    }

	/// <summary>
	/// Spends one refine stone on the current accessory instance and plays the fly effect. It needs
	/// _AccessoryData set on this slot.
	/// </summary>
	public void RefineDelta() {
        if (_isNormal)
            return;
			// The sound plays before the stock check, so it is heard even when no stone is left.
			AudioManager.PlaySound (AudioManager.AccessoryRefine,0.1f);
		// A missing or empty stock opens the get-path HUD for this stone and returns before any
		// upgrade request.
		if(!Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().RefineStoneDic.ContainsKey((RefineType)m_ID))
		{
			var goodsGetPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
			goodsGetPath.SetData (m_ID, 1, HudType.HudAccessory);
			return;
		}
		if((int)(Singleton<ProxyAccessoryUser>.Instance.GetProxyUserSummaryData().RefineStoneDic[(RefineType)m_ID])<=0)
		{
			var goodsGetPath = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath) as HudGoodsGetPath;
			goodsGetPath.SetData (m_ID, 1, HudType.HudAccessory);
			return;
		}
		// Experience per stone comes from static data by tier; ids outside the four tiers send 0.
		int expNum = 0;
		switch((RefineType)m_ID) {
		case RefineType.GreenRefine:
			expNum = (int)Common.GetStaticData(StaticDataEnum.CHUJIJINGLIANSHI_JINGYAN);
			break;
		case RefineType.BlueRefine:
			expNum = (int)Common.GetStaticData(StaticDataEnum.CHONGJIJINGLIANSHI_JIANYAN);
			break;
		case RefineType.VioletRefine:
			expNum = (int)Common.GetStaticData(StaticDataEnum.GAOJIJINGLIANSHI_JINGYAN);
			break;
		case RefineType.OrangeRefine:
			expNum = (int)Common.GetStaticData(StaticDataEnum.DINGJIJINGLIANSHI_JINGYAN);
			break;
		}

		// The request maps one stone id to a count of 1.
		Dictionary<int, int> stones = new Dictionary<int, int> ();
		stones.Add(m_ID, 1);
		Singleton<ProxyAccessoryUser>.Instance.AccessoryUpgradeLevel(stones,_AccessoryData.InstanceID,expNum);

		// The effect plays only while ItemNum is positive and the refine level, read from CurExp
		// after the request, is below the accessory's UpgradeLevel.
		if (ItemNum > 0 && Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_AccessoryData.CurExp, _AccessoryData.AccessoryID) < DataManager.GetAccessoryDataById(_AccessoryData.AccessoryID).UpgradeLevel)
		{
			// A copy of the prefab sprite, dressed with this icon, starts at the slot centre at
			// 1.07 scale.
			UI2DSprite star = (GameRunningData.Instance.Load("Hud/$Items/AccessoryAwardSprite") as GameObject).GetComponent<UI2DSprite>();
			var fxItem = Object.Instantiate(star);
			fxItem.sprite2D = m_icon.sprite2D;
			fxItem.transform.parent = transform;
			fxItem.transform.localScale = Vector3.one * 1.07f;
			fxItem.transform.localPosition = Vector3.zero;
			// The move takes 0.46 s and ShowExpLabel runs when it completes; the shrink to zero
			// takes 0.5 s, so the copy is still fading when the label appears.
			fxItem.transform.DOMove (_FxPos, 0.46f).SetEase(Ease.OutSine).OnComplete(ShowExpLabel);
			fxItem.transform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.OutSine);
			// Set right after the tweens start, which is still before the 0.46 s callback reads
			// it.
			_showLabel = expNum;
		}
    }

	public int GetItemId()
	{
		return m_ID;
	}
	// Update is called once per frame
	void Update() {
		// Hold-to-repeat: with RefineDeltaTime 0.25 and 0.1 s frames, timer reaches 0.3 on the
		// third frame, fires once, and restarts at 0.
		if (isPress) {
			timer += Time.deltaTime;
			if (timer > RefineDeltaTime) {
				RefineDelta();
				timer = 0;
            }
        }
    }

	/// <summary>
	/// Floats "+exp" at _FxPos using the amount stored by the last RefineDelta.
	/// </summary>
	void ShowExpLabel() {
		HudFloatTips.Instance.PlayFloatLabel ("+" + _showLabel , _FxPos);
	}
	public void OpenAccessoryGetTip()
	{
		HudTips.Instance.PlayTip ("可从决战皇宫获得！", 1f, 0f, false);
	}

    /// <summary>
    /// Closes only the detail HUD this slot opened through OpenDetailPanel.
    /// </summary>
    public void CloseDetailPanel() {
        if (hudItemDetail != null) {
            hudItemDetail.CloseDetailPanel();
		}
	}
	/// <summary>
	/// 设置精灵颜色
	/// </summary>
	/// <param name="color">Color.</param>
	public List<UI2DSprite> Sprites;
	/// <summary>
	/// Tints each sprite in the list and skips null entries. White is applied at the start of every
	/// Init to undo an earlier black tint.
	/// </summary>
	public void SetSpritesColor(Color color) {
		for (int i = 0; i < Sprites.Count; i++) {
			if (Sprites[i] != null) {
				Sprites [i].color = color;
			}
		}
	}
}
