/*
 * Displays one band of map layers: its layer range label, background, reward icons and lock state.
 * Init stores the data and owner and works out unlock state from the user's highest reached layer.
 * It creates reward icons only when none exist yet, then refreshes the display and repositions the
 * grid. Clicking an unlocked band opens the owner's item popup with this band's data; a locked
 * band shows a tip naming the layer to clear first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对应地图上每一层的显示脚本
/// </summary>
public class CaveRushLayerItem : MonoBehaviour
{
    // ------变量----
    public HudCaveRushSelect Manager;
    public UILabel m_LayerLbl;
    public UI2DSprite m_BG;
    public UIGrid m_Grid;
    public GameObject m_LockObj;
    public BoxCollider2D m_RootCol;
    public Transform m_CanGetLblTrans;

    public UIButtonScale m_BtnScale;
    public Vector3 m_Scale = new Vector3(0.6f, 0.6f, 1f);

    private CaveRushLevelData m_Data;
    private List<NewItem> m_RewardsItemList;
    /// <summary>
    /// Parsed only when the icons are first created, so a later Init with other data keeps the
    /// first IDs and icon count.
    /// </summary>
    private int[] rewardsIDArr;
    private bool m_IsUnLock;


    public CaveRushLevelData Data
    {
        get
        {
            return m_Data;
        }
    }

    public void Init(CaveRushLevelData data, HudCaveRushSelect _manager)
    {
        m_Data = data;
        Manager = _manager;
        m_IsUnLock = _CheckIsUnlock();

        if (m_RewardsItemList == null)
        {
            m_RewardsItemList = new List<NewItem>();
        }
        if (m_RewardsItemList.Count == 0)
        {
            // Rewards is a '|'-separated ID string, with one icon created per entry.
            rewardsIDArr = Singleton<SplitUtils>.Instance.SplitToIntArr(m_Data.Rewards, '|');

            for (int i = 0, count = rewardsIDArr.Length; i < count; i++)
            {
                NewItem itemScript = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
                itemScript.transform.parent = m_Grid.transform;
                itemScript.transform.localScale = m_Scale;
                m_RewardsItemList.Add(itemScript);
            }
        }

        _UpdateUI();
        m_Grid.Reposition();
    }

    /// <summary>
    /// 更新界面元素
    /// </summary>
    private void _UpdateUI()
    {
        m_LayerLbl.text = string.Format("{0}-{1}", m_Data.BeginLayerID, m_Data.EndLayerID);
        m_BG.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$CaveRush/" + m_Data.BgName);
        Vector3 _lbl = m_CanGetLblTrans.localPosition;
        float _grid = m_Grid.transform.localPosition.x;
        float _width = m_Grid.cellWidth;
        // Places the label just past the last icon. With 3 icons, cell width 80 and grid x 20,
        // this gives 3*80 + 20 - 40 = 220.
        m_CanGetLblTrans.localPosition = new Vector3(m_RewardsItemList.Count * _width + _grid - 0.5f * _width, _lbl.y, _lbl.z);

        for (int i = 0, count = m_RewardsItemList.Count; i < count; i++)
        {
            NewItem itemScript = m_RewardsItemList[i];

            itemScript.Init(rewardsIDArr[i], 1, false, true, false);
            itemScript.m_numLabel.text = string.Empty;
            itemScript.m_itemname.text = string.Empty;

            //这里虽然不能重复播放奖励动画，通关后仍然可以查看奖励，所以这里不能disable collider
            itemScript.Collider2D.enabled = true;

            // Objects are named by index, which also sets their order in the UIGrid.
            itemScript.gameObject.name = i.ToString();
        }

        _UpdateLockState(m_IsUnLock);
    }

    private bool _CheckIsUnlock()
    {
        int maxReachLayer = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MaxReachLayer;
        // A band unlocks once the layer just before its first layer has been reached. For example,
        // a band starting at 11 unlocks at MaxReachLayer 10.
        return maxReachLayer >= (m_Data.BeginLayerID - 1);
    }

    /// <summary>
    /// 检测更新该层是否为解锁状态
    /// </summary>
    private void _UpdateLockState(bool isUnlock)
    {
        // The collider stays enabled even when locked, so Invoke_Click can still show the tip.
        m_RootCol.enabled = true;
        int maxReachLayer = ProxyUser.Instance.RecLogin.UserInfo.CaveRushInfo.MaxReachLayer;
        if (isUnlock)
        {
            m_LockObj.SetActive(false);
            // Press feedback shrinks the item only when it is unlocked.
            m_BtnScale.pressed = new Vector3(0.9f, 0.9f, 0.9f);
        }
        else
        {
            m_LockObj.SetActive(true);
            m_BtnScale.pressed = Vector3.one;
        }
    }

    public void Invoke_Click()
    {
        if (!m_IsUnLock)
        {
            HudTips.Instance.PlayTip(string.Format("请先通关第{0}层", m_Data.BeginLayerID - 1), 1);
            return;
        }

        // The popup is opened before Init fills it with this band's data.
        Manager._CaveRushItemPopPanel.OpenPanel();
        Manager._CaveRushItemPopPanel.Init(m_Data, this);
    }
}
