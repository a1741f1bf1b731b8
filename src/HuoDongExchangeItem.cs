/*
 * Shows one item slot in an activity exchange. Init stores the item id, the required count and the
 * cost flag, sets up the embedded NewItem with its name and first-pass marker hidden and its
 * collider on, and attaches a glow effect only for orange or red quality items. UpdateItemCountUI
 * then sets the count label from the current holding. It can be called again after holdings
 * change, because it reads the stored id and count rather than taking arguments.
 */
using UnityEngine;

/// <summary>
/// 活动兑换物品.
/// </summary>
public class HuoDongExchangeItem : MonoBehaviour
{
    private int m_ID;                       //物品id
    private int m_TotalNeedCount;           //数量
    private bool m_IsCost;
    private GameObject m_FxObj;

    public NewItem m_Item;
    public UILabel m_CurItemNumLbl;         //当前拥有的数量

    /// <summary>
    /// Returns false when the id has no NewItemData entry, so unknown ids never get the effect.
    /// </summary>
    private bool _NeddAddFx(int id)
    {
        NewItemData data = Ex.GetObject(DataManager.NewItemData, id);
        if (data == null)
        {
            return false;
        }
        return data.ItemQuality == (int)QUALITY_EMUM.QUALITY_ORANGE || data.ItemQuality == (int)QUALITY_EMUM.QUALITY_RED;
    }
    /// <summary>
    /// totalCount is not used, so every call returns the same uniform scale.
    /// </summary>
    private Vector3 _GetFxScale(int totalCount)
    {
        return new Vector3(0.72f, 0.72f, 0.72f);
    }
    private void _AddFx(NewItem item, int totalCount)
    {
        // The effect is instantiated once per slot and then reused; later Init calls only
        // reparent, rescale and reactivate it.
        if (m_FxObj == null)
        {
            m_FxObj = Instantiate(GameRunningData.Instance.Load(ResourceType.Fx + "/$LiuGuang_Effect/LiuGuang_Effect", CacheResType.None)) as GameObject;
        }
        if (m_FxObj != null)
        {
            m_FxObj.transform.parent = item.transform;
            m_FxObj.transform.localPosition = Vector3.zero;
            m_FxObj.transform.localScale = _GetFxScale(totalCount);
            m_FxObj.SetActive(true);
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="id">物品id</param>
    /// <param name="totalNeedCount">数量</param>
    /// <param name="isCost">是否损耗</param>
    /// <param name="lblSize">文本大小</param>
    public void Init(int id, int totalNeedCount, bool isCost, int lblSize)
    {
        m_ID = id;
        m_TotalNeedCount = totalNeedCount;
        m_IsCost = isCost;

        m_Item.Init(id, totalNeedCount, false, true, false);
        m_Item.m_itemname.gameObject.SetActive(false);
        m_Item.FirstPassFlag.gameObject.SetActive(false);
        m_Item.Collider2D.enabled = true;
        if (_NeddAddFx(id))
        {
            _AddFx(m_Item, totalNeedCount);
        }
        else if (m_FxObj != null)
        {
            m_FxObj.SetActive(false);
        }
        m_CurItemNumLbl.fontSize = lblSize;
        UpdateItemCountUI();
    }

    public void UpdateItemCountUI()
    {
        int cost = Common.GetItemNumber(m_ID);
        // With the cost flag set, the label takes one color while the holding is below the
        // required count and another once the holding reaches it. For example, needing 10 while
        // holding 7 picks the first color. In both branches the number shown is the required
        // count, not the holding.
        if (m_IsCost)
        {
            if (cost < m_TotalNeedCount)
            {
                m_CurItemNumLbl.text = string.Format("[A12828]{0}[-]", m_TotalNeedCount);
            }
            else
            {
                m_CurItemNumLbl.text = string.Format("[634037]{0}[-]", m_TotalNeedCount);
            }
        }
        else
        {
            m_CurItemNumLbl.text = m_TotalNeedCount.ToString();
        }
    }
}
