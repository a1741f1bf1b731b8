/*
 * Drives a quantity picker for buying items with gold. Init sets the unit price and a cap on how
 * many the player's gold covers, and the add and minus handlers move the count within that cap.
 * Invoke_Buy sends the purchase request and closes the panel. Every change to the count goes
 * through _UpdateNumUI, which keeps the count and total price labels in step.
 */
using UnityEngine;
using DG.Tweening;

public class BuyItemPanel : MonoBehaviour
{
    #region UI_Components
    [SerializeField] public UILabel m_CurBuyNumLbl;
    [SerializeField] public UILabel m_TotalPriceLbl;

    [SerializeField] public UILabel m_MultiMinusLbl;
    [SerializeField] public UILabel m_MultiAddLbl;
    #endregion

    #region Cache_Components
    GameObject m_GameObject;
    #endregion

    #region Private_Fields
    private int m_BuyCount = 1; //当前购买个数
    /// <summary>
    /// Step used by the multi add and minus buttons; Init also writes it into their labels.
    /// </summary>
    private int m_MultiBuyNumOnce = 10; //多选单次的加减数量

    private int m_MaxCanBuyCount = 1; //最大可购买个数

    private ItemType m_CurBuyItemType = ItemType.Weapon;       //当前购买的道具类型

    private int m_UnitPrice = 1;    //每一个道具的单价
    #endregion

    #region Public_Fields
    public GameObject CachedGameObject
    {
        get { return m_GameObject ?? (m_GameObject = gameObject); }
    }
    #endregion

    #region Init
    /// <summary>
    /// Only the cave rush mop coin type sets a price here; any other type keeps the previous price,
    /// which starts at 1. The cap uses integer division, so with 95 gold and a price of 10 the cap
    /// is 9, and a requested count of 12 drops to 9.
    /// </summary>
    public void Init(ItemType itemType, int buyCount = 1)
    {
        m_BuyCount = buyCount;

        if (itemType == ItemType.CaveRushMopCoin)
        {
            //洞穴扫荡券
            m_UnitPrice = (int)Common.GetStaticData(StaticDataEnum.BUY_CAVE_RUSH_MOP_COIN_PRICE);
        }

        m_MaxCanBuyCount = ProxyUser.Instance.RecLogin.UserInfo.Gold / m_UnitPrice;
        m_BuyCount = m_BuyCount > m_MaxCanBuyCount ? m_MaxCanBuyCount : m_BuyCount;

        m_MultiMinusLbl.text = string.Format("-{0}", m_MultiBuyNumOnce);
        m_MultiAddLbl.text = string.Format("+{0}", m_MultiBuyNumOnce);

        _UpdateUI();

        OpenPanel();
    }
    #endregion

    #region CommMethods
    private void _UpdateUI()
    {
        _UpdateNumUI();
    }

    private void _UpdateNumUI()
    {
        m_CurBuyNumLbl.text = m_BuyCount.ToString();
        m_TotalPriceLbl.text = (m_BuyCount * m_UnitPrice).ToString();
    }

    /// <summary>
    /// Recomputes the cap from the current gold and lowers the count if it now exceeds the cap; it
    /// never raises the count.
    /// </summary>
    public void OnRefreshBuyItem()
    {
        int ghostJade = ProxyUser.Instance.RecLogin.UserInfo.Gold;

        m_MaxCanBuyCount = ghostJade / m_UnitPrice;
        m_BuyCount = m_BuyCount > m_MaxCanBuyCount ? m_MaxCanBuyCount : m_BuyCount;

        _UpdateNumUI();
    }

    public void OpenPanel()
    {
        CachedGameObject.SetActive(true);

        CachedGameObject.transform.localScale = Vector3.zero;
        CachedGameObject.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void ClosePanel()
    {
        CachedGameObject.SetActive(false);
    }
    #endregion

    #region Invoke_Method
    public void Invoke_AddItemOnce()
    {
        m_BuyCount++;
        if (m_BuyCount > m_MaxCanBuyCount)
            m_BuyCount = m_MaxCanBuyCount;

        _UpdateNumUI();
    }

    public void Invoke_MinusItemOnce()
    {
        // The count is decremented in place and then clamped at 0, so the count can reach zero.
        m_BuyCount = Mathf.Max(m_BuyCount -= 1, 0);

        _UpdateNumUI();
    }

    public void Invoke_AddItemMulti()
    {
        m_BuyCount += m_MultiBuyNumOnce;

        if (m_BuyCount > m_MaxCanBuyCount)
            m_BuyCount = m_MaxCanBuyCount;

        _UpdateNumUI();
    }

    public void Invoke_MinusItemMulti()
    {
        m_BuyCount = Mathf.Max(m_BuyCount - m_MultiBuyNumOnce, 0);

        _UpdateNumUI();
    }

    public void Invoke_Buy()
    {
        // A count of zero sends no request. The request always goes through the mop coin purchase,
        // whatever item type was passed to Init.
        if (m_BuyCount != 0)
        {
            int totalPrice = m_BuyCount * m_UnitPrice;

            CaveRushReqUtils.Instance.ReqCaveRushBuyMopCoin(m_BuyCount, totalPrice);
        }

        ClosePanel();
    }

    public void Invoke_ClosePanel()
    {
        ClosePanel();
    }
    #endregion
}
