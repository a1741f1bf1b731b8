/*
 * Confirms swapping WanNeng fragments in for a shortfall of another fragment. OpenPanel stores the
 * target item, the amount needed and an optional callback, then UpdateUI sets actNum to the amount
 * that can actually be swapped. Invoke_Ok sends that exchange, runs the callback and closes the
 * panel.
 */
using UnityEngine;

public class WeaponTipsPanel : MonoBehaviour
{
    public UILabel Tips;
    public Transform WanNengRoot;
    public Transform Itemroot;
    public UILabel CostLbl;
    private Callback callBack;
    private int ItemId;
    private int WanNengFragId;
    private int FragNum;
    private int actNum;
    private NewItem _itemFrag;
    private NewItem _itemDishi;
    public void Invoke_Ok()
    {
        // When nothing can be swapped, a tip plays instead, and the panel still closes without
        // running the callback.
        if (actNum <= 0)
        {
            HudTips.Instance.PlayTip(Ex.GetObject(DataManager.NewItemData, WanNengFragId).Name + "数量不足", 1f);
        }
        else
        {
            ProxyWeapon.Instance.ExChangeFrag(ItemId, WanNengFragId, actNum);
            if (callBack != null)
            {
                // Runs as soon as ExChangeFrag returns. Callers pass Invoke_PoLish, Invoke_HeCheng
                // or a UI refresh so the action is tried again.
                callBack();
            }
        }
        ClosePanle();
    }

    public void OpenPanel(int _itemId, int _num, Callback _callBack = null)
    {
        gameObject.SetActive(true);
        // A need of 0 or less becomes 1. For example, -3 shows a need of 1.
        FragNum = _num <= 0 ? 1 : _num;
        ItemId = _itemId;
        callBack = _callBack;
        WanNengFragId = GetWanNengId(Ex.GetObject(DataManager.NewItemData, ItemId).ItemQuality);
        UpdateUI();
    }

    /// <summary>
    /// Same quality-to-id mapping as HudWeaponPolish. Any other quality gives 0.
    /// </summary>
    private int GetWanNengId(int _type)
    {
        QUALITY_EMUM quality = (QUALITY_EMUM)_type;
        int wanNengId = 0;
        switch (quality)
        {
            case QUALITY_EMUM.QUALITY_GREEN:
                wanNengId = 7007;
                break;
            case QUALITY_EMUM.QUALITY_BLUE:
                wanNengId = 7008;
                break;
            case QUALITY_EMUM.QUALITY_PUREPLE:
                wanNengId = 7009;
                break;
            case QUALITY_EMUM.QUALITY_ORANGE:
                wanNengId = 7010;
                break;
            default:
                break;
        }
        return wanNengId;
    }

    public void UpdateUI()
    {
        Tips.text = "确认消耗" + Ex.GetObject(DataManager.NewItemData, WanNengFragId).Name + "来替代" + Ex.GetObject(DataManager.NewItemData, ItemId).Name + "吗";

        //初始化材料
        if (_itemFrag == null)
        {
            _itemFrag = Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
            _itemFrag.transform.parent = WanNengRoot;
            _itemFrag.m_alignment = AlignMentType.OnlyPicAndNum;
            _itemFrag.transform.localScale = Vector3.one *0.8f;
            _itemFrag.transform.localPosition = Vector3.zero;
        }
        int ownNum = Common.GetItemNumber(WanNengFragId);
        _itemFrag.Init(WanNengFragId, ownNum, false, true);
        // actNum is the smaller of the owned WanNeng count and the need. Owning 5 with a need of 8
        // gives 5, and owning 12 gives 8.
        actNum = ownNum > FragNum ? FragNum : ownNum;

        if (_itemDishi == null)
        {
            _itemDishi = Instantiate<NewItem>(PrefabLoader.Instance.NewItemPrefab);
            _itemDishi.transform.parent = Itemroot;
            _itemDishi.m_alignment = AlignMentType.OnlyPicAndNum;
            _itemDishi.transform.localScale = Vector3.one *0.8f;
            _itemDishi.transform.localPosition = Vector3.zero;
        }
        _itemDishi.Init(ItemId, actNum, false, true);

        CostLbl.text = actNum.ToString();
    }

    public void ClosePanle()
    {
        gameObject.SetActive(false);
    }
}
