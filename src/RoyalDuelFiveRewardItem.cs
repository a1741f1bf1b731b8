/*
 * Fills one row of the five-layer reward list with a condition text, a completed or uncompleted
 * mark, an optional star with a number, and one reward icon with the item's name. Init rebuilds
 * the row each time by clearing ItemRoot first, so a reused row holds a single icon.
 */
using UnityEngine;

public class RoyalDuelFiveRewardItem : MonoBehaviour
{
    //内容
    public UILabel DescLbl;
    public UILabel ItemName;
    //星标icon
    public UI2DSprite Star;
    //完成icon
    public UI2DSprite FinishIcon;
    //未完成的Icon
    public UI2DSprite UnFinishIcon;
    //奖励挂点
    public Transform ItemRoot;
    //描述后数字
    public UILabel DescNum;

    public void Init(int _ItemId, int _num, string _desc, string _descNum, bool isNeedStar, bool _isFinish)
    {
        TransformExtension.DestroyAllChild(ItemRoot);
        FinishIcon.gameObject.SetActive(_isFinish);
        UnFinishIcon.gameObject.SetActive(!_isFinish);
        Star.gameObject.SetActive(isNeedStar);
        // The star and the number after the description are shown or hidden together, both by
        // isNeedStar.
        DescNum.gameObject.SetActive(isNeedStar);
        DescLbl.text = _desc;
        DescNum.text = _descNum;
        NewItem item = UnityEngine.Object.Instantiate(PrefabLoader.Instance.NewItemPrefab);
        item.m_alignment = AlignMentType.OnlyPicAndNum;
        item.Init(_ItemId, _num, false, true, false);
        item.transform.parent = ItemRoot;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        // The name is looked up by the same item id that was given to the icon.
        NewItemData data = DataManager.GetItemInfo(_ItemId);
        ItemName.text = data.Name;
    }
}
