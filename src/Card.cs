/*
 * Draws one character card, with a head icon, a star row, a level badge, a quality frame and a
 * step label, and reports clicks on it. Init stores the CharacterData and copies the star, weapon,
 * skin and step values into CardInfo. UpdateUI then recomputes how many stars to show and redraws
 * the head icon, stars, badge and frame in that order. All the update methods share m_data,
 * CardInfo and _showStarLevel, so Init must run before either UpdateUI overload. A click runs the
 * callback, refreshes the fashion ids and broadcasts the card and its CardInfo.
 */
using UnityEngine;

/// <summary>
/// 卡牌
/// </summary>
public class Card : MonoBehaviour
{
    /// <summary>
    /// 卡片小红点
    /// </summary>
    public RedPoint RedPoint;
    /// <summary>
    /// 星星
    /// </summary>
    public GameObject[] m_stars;
    /// <summary>
    /// 选择卡片特效
    /// </summary>
    public GameObject SelectFx;
    /// <summary>
    /// 卡片等级
    /// </summary>
    public UI2DSprite CardLevelSprite;
    /// <summary>
    /// 精级数
    /// </summary>
    public UILabel CardStepLvLbl;
    /// <summary>
    /// 卡牌头像
    /// </summary>
    public UI2DSprite m_headicon;
    /// <summary>
    /// 卡片品质
    /// </summary>
    public UI2DSprite CardFrameLevel;
    /// <summary>
    /// 已上阵
    /// </summary>
    public GameObject m_CaveRushOnBattleFlagObj;
    /// <summary>
    /// 战损标志
    /// </summary>
    public GameObject m_CaveRushDeadFlagObj;
    /// <summary>
    /// 血条
    /// </summary>
    public GameObject HpSlider;
    /// <summary>
    /// 通关不消耗图标
    /// </summary>
    public GameObject JinIcon;
    /// <summary>
    /// 数量Label
    /// </summary>
    public UILabel m_NumLb;
    /// <summary>
    /// 卡片数据
    /// </summary>
    private CharacterData m_data;
    /// <summary>
    /// 回调方法
    /// </summary>
    public Callback Callback;
    /// <summary>
    /// BoxCollider
    /// </summary>
    public BoxCollider2D BoxCollider2d;
    /// <summary>
    /// 卡牌星级
    /// </summary>
    private int m_starlevel;
    /// <summary>
    /// m_headicon 大小
    /// </summary>
    public int m_width;
    /// <summary>
    /// 可以显示的星星数
    /// </summary>
    private int _showStarLevel;
    /// <summary>
    /// 卡片信息
    /// </summary>
    public CardInfo CardInfo;

    /// <summary>
    /// 外部UIDragScrollView的引用
    /// 在显示英雄卡面板里传入这个值
    /// </summary>
    public UIDragScrollView m_DragScrollView;

    public CharacterData Data
    {
        get
        {
            return m_data;
        }
    }

    /// <summary>
    ///  最简单情况的赋值
    /// </summary>
    /// <param name="data"></param>
    /// <param name="starlevel"></param>
    /// <param name="weaponId"></param>
    /// <param name="skinId"></param>
    /// <param name="stepLv"></param>
    public void Init(CharacterData data, int starlevel, int weaponId = 0, int skinId = 0, int stepLv = 0)
    {
        // A null data leaves the card exactly as it was, including the collider, the select effect
        // and the red point.
        if (data == null) { return; }

		BoxCollider2d.enabled = true;

        SelectFx.SetActive(false);

        m_data = data;
        m_starlevel = starlevel;

        // The displayed star count is the raw star level plus the table's CardStarShowAdd, and the
        // add applies only to a non-zero level. For example, level 3 with an add of 2 shows 5
        // stars, while level 0 shows none.
        _showStarLevel = m_starlevel;

        CardData cardData = null;
        cardData = Ex.GetObject(DataManager.CardData, m_data.Id);
        if (cardData != null && m_starlevel != 0)
        {
            _showStarLevel += cardData.CardStarShowAdd;
        }

        // CardInfo is created only while it is null. Each later Init or UpdateUI overwrites the
        // fields of that same instance.
        if (CardInfo == null)
        {
            CardInfo = new CardInfo();
        }
        CardInfo.CardId = data.Id;
        CardInfo.CardStar = starlevel;
        CardInfo.WeaponId = weaponId;
        CardInfo.SkinId = skinId;
        CardInfo.StepLv = stepLv;

        // CardInfo is passed to itself here, so the copy inside UpdateUI leaves its values
        // unchanged and only the star count and visuals are refreshed.
        UpdateUI(CardInfo);

        // Every Init that gets past the null check hides the red point; SetRedPoint turns it back
        // on.
        this.RedPoint.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置卡片的小红点
    /// </summary>
    /// <param name="redPointType"></param>
    /// <param name="id"> id 指的是该红点相应的数据类型的id数值</param>
    public void SetRedPoint(RedPointType redPointType, int id)
    {
        RedPoint.RedPointType = redPointType;
        this.RedPoint.gameObject.SetActive(true);
        // The type is set and the object activated before SetId receives the id.
        RedPoint.SetId(id);
    }

    
    public void SetCardFrameLevelColor(Color color)
    {
        CardFrameLevel.color = color;
    }

    /// <summary>
    /// Picks the frame the same way as UpdateFrameLevel but uses a width the caller gives; with no
    /// data the frame is hidden.
    /// </summary>
    public void SetFrameLevelSize(int _size)
    {
        if (m_data == null)
        {
            CardFrameLevel.gameObject.SetActive(false);
            return;
        }

        CardFrameLevel.gameObject.SetActive(true);
        CardData t_cardData = null;
        t_cardData = Ex.GetObject(DataManager.CardData, m_data.Id);
        Sprite sp = null;

        if (t_cardData == null)
        {
            sp = Common.GetItemQualityKuang(QUALITY_EMUM.QUALITY_GREEN);
        }
        else
        {
            int NthisLev = (int)CARD_LEVEL.SSS;
            // The quality index is (int)CARD_LEVEL.SSS minus the table Level plus one. A card
            // whose Level equals SSS gets index 1, and each lower Level value adds one; a missing
            // table entry falls back to the green frame.
            sp = Common.GetItemQualityKuang((QUALITY_EMUM)(NthisLev - t_cardData.Level + 1));
        }

        if (sp != null)
        {
            float aspectRatio = sp.rect.width / sp.rect.height;
            CardFrameLevel.sprite2D = sp;
            CardFrameLevel.aspectRatio = aspectRatio;
            CardFrameLevel.width = _size;
        }
    }

    public void UpdateHeroIcon()
    {
        UpdateHeadIcon();
    }

    /// <summary>
    /// Needs Init first, because it writes into CardInfo and reads m_data.Id without null checks.
    /// The star count is recomputed as in Init.
    /// </summary>
    public void UpdateUI(int _cardStar, int _weaponId, int _skinId, int _stepLv)
    {
        m_starlevel = _cardStar;
        CardInfo.CardStar = _cardStar;
        CardInfo.WeaponId = _weaponId;
        CardInfo.SkinId = _skinId;
        CardInfo.StepLv = _stepLv;

        _showStarLevel = m_starlevel;

        CardData cardData = null;
        cardData = Ex.GetObject(DataManager.CardData, m_data.Id);
        if (cardData != null && m_starlevel != 0)
        {
            _showStarLevel += cardData.CardStarShowAdd;
        }

        UpdateHeadIcon();
        UpdateStars();
        UpdateLevel();
        UpdateFrameLevel();
    }

    /// <summary>
    /// 仅更新品质框
    /// </summary>
    /// <param name="_QUALITY_TYPE"></param>
    public void UpdateCardFrameLevel(QUALITY_EMUM _QUALITY_TYPE)
    {
        Sprite sp = null;
        // Changes only the frame sprite and sets a fixed width of 50, without touching the card
        // data or the other visuals.
        sp = Common.GetItemQualityKuang(_QUALITY_TYPE);

        if (sp != null)
        {
            float aspectRatio = sp.rect.width / sp.rect.height;
            CardFrameLevel.sprite2D = sp;
            CardFrameLevel.aspectRatio = aspectRatio;
            CardFrameLevel.width = 	50;
        }
    }

    /// <summary>
    /// 卡片刷新
    /// </summary>
    /// <param name="cardInfo"></param>
    public void UpdateUI(CardInfo cardInfo)
    {
        m_starlevel = cardInfo.CardStar;
        CardInfo.CardStar = cardInfo.CardStar;
        CardInfo.WeaponId = cardInfo.WeaponId;
        CardInfo.SkinId = cardInfo.SkinId;
        CardInfo.StepLv = cardInfo.StepLv;

        _showStarLevel = m_starlevel;

        CardData cardData = null;
        cardData = Ex.GetObject(DataManager.CardData, m_data.Id);
        if (cardData != null && m_starlevel != 0)
        {
            _showStarLevel += cardData.CardStarShowAdd;
        }

        UpdateHeadIcon();
        UpdateStars();
        UpdateLevel();
        UpdateFrameLevel();
    }

    public void ShowNum(string num)
    {
        if (m_NumLb != null)
        {
            m_NumLb.text = num;
        }
    }

    private void UpdateHeadIcon()
    {
        if (m_data == null) 
        {
            m_headicon.gameObject.SetActive(false);
            return; 
        }
        m_headicon.gameObject.SetActive(true);

        SkinData skinData = null;
        // Takes the icon from DataManager's default skin for the character, not from
        // CardInfo.SkinId.
        skinData = DataManager.GetDefaultSkinData(m_data);

        Sprite sp = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Head/" + skinData.IconName);
        if (sp != null)
        {
            float aspectRatio = sp.rect.width / sp.rect.height;
            m_headicon.sprite2D = sp;
            m_headicon.width = m_width;
            // Fixes the width to m_width and lets the height follow the sprite's proportions. A
            // 128x256 sprite with m_width 80 gives an aspect of 0.5 and a height of 160.
            m_headicon.height = (int)(m_width / aspectRatio);
        }
    }

    private void UpdateStars()
    {
        for (int i = 0; i < m_stars.Length; i++)
        {
            // Shows the first _showStarLevel star objects and hides the rest; with no data all of
            // them are hidden.
            if (i < _showStarLevel && m_data != null)
            {
                m_stars[i].SetActive(true);
            }
            else
            {
                m_stars[i].SetActive(false);
            }
        }

        // A star level of 0 tints the head, badge and frame black. Any other value sets them back
        // to white, which overrides any earlier SetIconColor or SetCardFrameLevelColor.
        if (CardInfo.CardStar == 0)
        {
            m_headicon.color = Color.black;
            CardLevelSprite.color = Color.black;
            CardFrameLevel.color = Color.black;
        }
        else
        {
            m_headicon.color = Color.white;
            CardLevelSprite.color = Color.white;
            CardFrameLevel.color = Color.white;
        }

        // 设置精级数
        if (CardStepLvLbl != null)
        {
            if (CardInfo.StepLv <= 0)
            {
                // A step level of 0 or below moves the label far off to the side and clears it
                // instead of deactivating it. A positive value shows it as +N at the origin.
                this.CardStepLvLbl.transform.localPosition = new Vector3(100000f, 0.0f, 0.0f);
                CardStepLvLbl.text = string.Empty;
            }
            else
            {
                this.CardStepLvLbl.transform.localPosition = Vector3.zero;
                CardStepLvLbl.text = "+" + CardInfo.StepLv.ToString();
            }
        }
    }

    private void UpdateLevel()
    {
        if (m_data == null) { return; }
        CardData CoData = Ex.GetObject(DataManager.CardData, m_data.Id);

        if (CoData != null)
        {
            // DoubleSCard cards use a fixed SS badge path instead of the level lookup, and a
            // missing table entry shows the C badge. MakePixelPerfect then sizes the badge to its
            // sprite.
            if (!CoData.DoubleSCard)
            {
                this.CardLevelSprite.sprite2D = Common.LoadCardLevelSprite((CARD_LEVEL)CoData.Level);
            }
            else
            {
                this.CardLevelSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_Small_SS");
            }
            this.CardLevelSprite.MakePixelPerfect();
        }
        else
        {
            this.CardLevelSprite.sprite2D = Common.LoadCardLevelSprite(CARD_LEVEL.C);
            this.CardLevelSprite.MakePixelPerfect();
        }
    }

    private void UpdateFrameLevel()
    {
        if (m_data == null)
        {
            CardFrameLevel.gameObject.SetActive(false);
            return;
        }
        CardFrameLevel.gameObject.SetActive(true);
        CardData CoData = Ex.GetObject(DataManager.CardData, m_data.Id);
        Sprite sp = null;

        if (CoData == null)
        {
            sp = Common.GetItemQualityKuang(QUALITY_EMUM.QUALITY_GREEN);
        }
        else
        {
            int NthisLev = (int)CARD_LEVEL.SSS;
            sp = Common.GetItemQualityKuang((QUALITY_EMUM)(NthisLev - CoData.Level + 1));
        }

        if (sp != null)
        {
            float aspectRatio = sp.rect.width / sp.rect.height;
            CardFrameLevel.sprite2D = sp;
            CardFrameLevel.aspectRatio = aspectRatio;
            // The width is fixed at 50 for every card, unlike SetFrameLevelSize.
            CardFrameLevel.width = 50; 
        }
    }

    public void Invoke_Click()
    {
        // The callback runs before the fashion ids are refreshed, so it still sees the ids from
        // the last Init or UpdateUI.
        if (Callback != null)
        {
            Callback();
        }

        if (CardInfo != null)
        {
            // Weapon and skin ids are taken from the user's current fashion, so the second
            // broadcast carries current ids.
            CardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(CardInfo.CardId, ItemType.Weapon);
            CardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(CardInfo.CardId, ItemType.Skin);
        }

        // Sends two messages in this order: first the Card component, then CardInfo.
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_SELECT_CARD_ITEM.ToString(), this);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), CardInfo);
    }

    public void SetIconColor(Color color)
    {
        m_headicon.color = color;
        CardLevelSprite.color = color;
        CardFrameLevel.color = color;
    }
}
