/*
 * Reveals a list of rewards one at a time. SetData resets the counters and sizes the background,
 * drag area and clipped scroll view for up to two rows. Update then spawns one pooled item each
 * time the inherited _timing reaches the current interval. Each item pops in with a scale tween
 * and is placed in a grid of four per row, and the view scrolls up a row whenever a third or later
 * row begins. Closing while items are still appearing only switches to the fast interval; closing
 * afterwards returns every effect and item to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
public class HudMultiAwards : HudBase
{
    
    public UIScrollView m_ScrollView;
    public Transform m_ItemsRoot;
    public float m_DefaultFrequency;
    public float m_FastFrequenct;

    private static string m_ChenFxPath = ResourceType.Hud + "/$Fx/EF_kaiBaoXiang";
    private static string m_ZiFxPath = ResourceType.Hud + "/$Fx/EF_kaiBaoXiang1";

    private List<NewItemStruct> m_RewardsLst;
    public int m_CellWidth = 106;
    public int m_CellHeight = 84;
    public Vector3 m_BeginScale = Vector3.zero;
    public Vector3 m_EndScale = Vector3.one;
    public float m_ItemScaleDuration = 0.08f;
    public int m_PanelDeltaYPerLine;
    public int m_BGHeightPerLine = 100;
    public float m_PanelOriPosY = -20;//底图上半部分的高度
    public BoxCollider2D m_DragCol;
    public UI2DSprite m_BGSprite;
    public Transform m_PanelRoot;
    public Transform m_SeparateRoot;
    public Transform m_PoolObjRoot;
    private List<NewItem3> m_ItemsLst = new List<NewItem3>();
    private int m_MaxPerLine = 4;
    private int m_MaxShowLineCount = 2;
    /// <summary>
    /// Starts true, so Update spawns nothing until SetData has been called.
    /// </summary>
    private bool m_IsOver = true;

    //因为用到对象池，所以id类型的物品生成一种就从池中拿一个，不会卡顿
    private string m_PrefabPath = ResourceType.Hud + "/$Items/Item3";

    //粒子特效
    private List<GameObject> m_FxLst = new List<GameObject>();
    /// <summary>
    /// Parallel to m_FxLst: the quality each effect was borrowed under, so Invoke_Close can return
    /// it under the same path from m_FxPathArr.
    /// </summary>
    private List<int> m_ItemQualityLst = new List<int>();

	
    //fx path order by data.ItemQuality,when quality = 0/1/2/3/6/7-->""
    private string[] m_FxPathArr =
    {
        string.Empty,string.Empty,
        string.Empty,string.Empty,
        m_ZiFxPath,m_ChenFxPath,
        string.Empty,string.Empty
    };
    /// <summary>
    /// Name colours indexed by ItemQuality, entries 0 to 6; _GenerateOne leaves the label colour
    /// unchanged for qualities outside that range.
    /// </summary>
    private Color[] m_SpecificQualityColorArr =
    {
        Common.GetQualityColor(QUALITY_EMUM.QUALITY_WHITE),
        Common.GetQualityColor(QUALITY_EMUM.QUALITY_WHITE),
        new Color(0 / 255f, 158 / 255f, 109 / 255f, 1),
        new Color(38 / 255f, 119 / 255f, 193 / 255f, 1),
        new Color(169 / 255f, 78 / 255f, 212 / 255f, 1),
        new Color(238 / 255f, 150 / 255f, 74 / 255f, 1),
        new Color(221 / 255f, 68 / 255f, 54 / 255f, 1),
    };

    public override void Init()
    {
        base.Init();

    }
    public void SetData(List<NewItemStruct> rewardsLst)
    {
        m_RewardsLst = rewardsLst;
        m_CurShowIndex = 0;
        m_TotalCount = rewardsLst.Count;
        m_CurFrequency = m_DefaultFrequency;
        m_IsOver = false;

        // Reset here and moved off screen once the last item has been spawned.
        m_SeparateRoot.transform.localPosition = Vector3.zero;
        m_ScrollView.ResetPosition();
        _UpdateInitialUI();
    }
    private void _UpdateInitialUI()
    {
        // Ceiling division: 6 rewards at 4 per row give 5/4+1 = 2 rows, so with default sizes the
        // background is 100*min(2,2) = 200 high; 9 rewards also give 200 because at most two rows
        // are shown.
        int lineCount = (m_TotalCount - 1) / m_MaxPerLine + 1;//ceil
        m_BGSprite.height = m_BGHeightPerLine * Mathf.Min(lineCount, m_MaxShowLineCount);


        m_DragCol.size = new Vector2(m_DragCol.size.x, m_BGSprite.height);
        Vector3 originalDragColPos = m_DragCol.transform.localPosition;
        // Centred at minus half its height, so the collider hangs down from its pivot and covers
        // the background.
        m_DragCol.transform.localPosition = new Vector3(originalDragColPos.x, -m_BGSprite.height / 2, 0);

        Vector3 originalRewardsPanelPos = m_PanelRoot.transform.localPosition;
        // The panel is shifted by the number of lines minus one, capped at m_MaxShowLineCount minus one.
        float panelY = m_PanelOriPosY + Mathf.Min(m_MaxShowLineCount - 1, lineCount - 1) * m_PanelDeltaYPerLine;
        m_PanelRoot.transform.localPosition = new Vector3(originalRewardsPanelPos.x, panelY, 0);


        Vector4 originalClipRegion = m_ScrollView.panel.baseClipRegion;
        Vector3 originalDragContentPos = m_ScrollView.transform.localPosition;
        // The clip height follows the background, and the scroll view is placed at the
        // background's vertical middle with a zero clip offset, which undoes earlier scrolling.
        m_ScrollView.panel.baseClipRegion = new Vector4(originalClipRegion.x, originalClipRegion.y, originalClipRegion.z, m_BGSprite.height);
        m_ScrollView.transform.localPosition = new Vector3(originalDragContentPos.x, m_BGSprite.transform.localPosition.y - m_BGSprite.height / 2, 0);
        m_ScrollView.panel.clipOffset = Vector2.zero;
    }
    private void _GenerateOne()
    {
        if (m_RewardsLst == null)
        {
            return;
        }
        GameObject itemObj = Singleton<PoolManager>.Instance.BorrowResource(m_PrefabPath, 0, CacheResType.None, true);

        itemObj.transform.parent = m_ItemsRoot;
        itemObj.transform.localScale = m_BeginScale;
        itemObj.transform.DOScale(m_EndScale, m_ItemScaleDuration).SetEase(Ease.OutBack);
        NewItem3 itemObjScript = itemObj.GetComponent<NewItem3>();
        // Pooled items may still carry UIDragScrollView from an earlier use, so it is added only
        // when absent.
        if (itemObjScript.Collider2D.GetComponent<UIDragScrollView>() == null)
        {
            itemObjScript.Collider2D.gameObject.AddComponent<UIDragScrollView>();
        }
        NewItemStruct itemData = m_RewardsLst[m_CurShowIndex];
        itemObjScript.Init((int)itemData.id, (int)itemData.num, true, true, true);
        NewItemData newItemData = Ex.GetObject(DataManager.NewItemData, (int)itemData.id);
        if (0 <= newItemData.ItemQuality && newItemData.ItemQuality < m_SpecificQualityColorArr.Length)
        {
            itemObjScript.m_NameLbl.color = m_SpecificQualityColorArr[newItemData.ItemQuality];
        }
        itemObjScript.m_NameLbl.effectStyle = UILabel.Effect.None;
        itemObjScript.m_NameLbl.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
        itemObjScript.m_NameLbl.fontSize = 20;
        m_ItemsLst.Add(itemObjScript);

        _HandlePos(itemObjScript, m_CurShowIndex, m_TotalCount);
        m_CurShowIndex++;
        // m_IsOver is set before the effect is created, so Update stops after this spawn.
        if (m_CurShowIndex == m_TotalCount)
        {
            m_IsOver = true;
            _OnGenerateOver();
        }

        GameObject fxObj = _CreateFx((int)itemData.id);
        if (fxObj != null)
        {
            fxObj.transform.parent = itemObjScript.transform;
            fxObj.transform.localPosition = Vector3.zero;
            fxObj.transform.localScale = Vector3.one;
        }
        if (fxObj)
        {
            // The treasure-advance sound plays only when an effect was created for this item.
            AudioManager.PlaySound(AudioManager.TreasureRewardAdvance, 0.1f, 1f);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.TreasureRewardNormal, 0.1f, 1f);
        }
    }
    private GameObject _CreateFx(int itemID)
    {
        NewItemData newItemData = Ex.GetObject(DataManager.NewItemData, itemID);
        if (newItemData == null)
        {
            return null;
        }
        if (!newItemData.NeedFx)//0 means false
        {
            return null;
        }

        string fxPath = string.Empty;
        int selectedFxNum = newItemData.ItemQuality;
        // A quality outside the array, or one whose entry is empty, gets no effect; only indices 4
        // and 5 hold paths.
        if (0 <= selectedFxNum && selectedFxNum < m_FxPathArr.Length)
        {
            fxPath = m_FxPathArr[selectedFxNum];
        }

        if (string.IsNullOrEmpty(fxPath))
        {
            return null;
        }
        GameObject fxObj = Singleton<PoolManager>.Instance.BorrowResource(fxPath, 0, CacheResType.None, true);

        m_FxLst.Add(fxObj);
        m_ItemQualityLst.Add(selectedFxNum);
        return fxObj;
    }
    private void _HandlePos(NewItem3 itemObj, int curShowIndex, int totalCount)
    {
        // Centres a row of up to four cells: with 3 rewards and width 106 the shift is (2*106)/2 =
        // 106, so indices 0, 1 and 2 land at -106, 0 and 106. The shift uses the total count, so a
        // short last row starts at the same left edge as full rows.
        float posX = (curShowIndex % m_MaxPerLine) * m_CellWidth
            - ((Mathf.Min(4, totalCount) - 1) * m_CellWidth) / 2;

        int curLineIndex = curShowIndex / m_MaxPerLine;//left-most-item is the zero cell
        // Rows go down from half the visible span: with 6 rewards the second term is min(1,
        // 5/4)*84/2 = 42, so row 0 sits at 42 and row 1 at -42.
        float posY = -curLineIndex * m_CellHeight
            + Mathf.Min(m_MaxShowLineCount - 1, (totalCount - 1) / m_MaxPerLine) * m_CellHeight / 2;
        itemObj.transform.localPosition = new Vector3(posX, posY, 0);
        // From the third row on, each new row moves the scroll view up one cell height and lowers
        // the clip offset by the same amount, so the window stays in place while the content rises
        // by one row.
        if (curShowIndex % m_MaxPerLine == 0 && curLineIndex >= m_MaxShowLineCount)//new line ,and the lines are enough yet
        {
            float targetY = m_ScrollView.transform.localPosition.y + m_CellHeight;
            m_ScrollView.transform.DOLocalMoveY(targetY, 0.1f);
            float targetClipOffset = m_ScrollView.panel.clipOffset.y - m_CellHeight;
            DOTween.To(() => m_ScrollView.panel.clipOffset.y,
                (float y) => { m_ScrollView.panel.clipOffset = new Vector2(0, y); },
                targetClipOffset,
                0.1f);
        }
    }
    
    private float m_CurFrequency;
    private int m_CurShowIndex = 0;
    private int m_TotalCount = 0;
    public override void Update()
    {
        base.Update();
        // _timing is reset after each spawn, so at most one item appears per interval.
        if (_timing >= m_CurFrequency && !m_IsOver)
        {
            _GenerateOne();
            _timing = 0;
        }
        
    }
    private void _OnGenerateOver()
    {
        m_SeparateRoot.transform.localPosition = Common.OUT_OF_SCREEN_POS;
    }

    public override void Invoke_Close()
    {
        if (!m_IsOver)
        {
            // The first close request while items are still appearing only speeds up the remaining
            // spawns, and the window stays open.
            m_CurFrequency = m_FastFrequenct;
            return;
        }
        // fx recycle
        for (int i = m_FxLst.Count - 1;i >= 0;--i)
        {
            m_FxLst[i].transform.parent = m_PoolObjRoot;
            Singleton<PoolManager>.Instance.ReturnResource(m_FxPathArr[m_ItemQualityLst[i]], m_FxLst[i].gameObject, true);
        }
        m_FxLst.Clear();
        m_ItemQualityLst.Clear();
        // item recycle---pool
        for (int i = m_ItemsLst.Count - 1; i >= 0; --i)
        {
            // Items go back under the same prefab path used to borrow them in _GenerateOne.
            Singleton<PoolManager>.Instance.ReturnResource(m_PrefabPath, m_ItemsLst[i].gameObject, true);
        }
        m_ItemsLst.Clear();
        base.Invoke_Close();
    }
}
