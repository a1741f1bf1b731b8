/*
 * Shows one card in a member-selection list. UpdateUI places a pooled Card under ScaleRoot, fills
 * it from the character table and labels it with its selection index. Clicks go to Invoke_Select,
 * which reports to the manager given to Init, so Init must run before any click.
 */
using UnityEngine;

public class SelectCardItem : MonoBehaviour
{
    public UILabel Indexllbl;
    public Card CardItem;
    private int _selectIndex;
    private HudChangeMemberBase _manager;
    public Transform ScaleRoot;

    private float _scale;
    private CardInfo _cardInfo;

    public void Init(HudChangeMemberBase manager, float scale)
    {
        this._manager = manager;
        this._scale = scale;
        ScaleRoot.localScale = new Vector3(_scale, _scale, _scale);
    }


    public void UpdateUI(CardInfo cardInfo, int selectIndex)
    {
        _cardInfo = cardInfo;
        _selectIndex = selectIndex;
        CharacterData cardData = null;
        // A null info or CardId 0 leaves cardData null, and Invoke_Select treats that as an empty
        // slot.
        if (_cardInfo != null && _cardInfo.CardId != 0)
        {
            cardData = Ex.GetObject(DataManager.CharacterData, _cardInfo.CardId);
        }

        if (CardItem == null)
        {
            GameObject go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Card", 0, CacheResType.None, true);
            CardItem = go.GetComponent<Card>();
        }

        CardItem.transform.parent = this.ScaleRoot;
        CardItem.transform.localPosition = Vector3.zero;
        CardItem.transform.localScale = Vector3.one;

        CardItem.BoxCollider2d.gameObject.AddComponent<UIDragScrollView>();

        if (_cardInfo != null)
        {
            CardItem.Init(cardData, _cardInfo.CardStar);
        }
        else
        {
            CardItem.Init(cardData, 0);
        }

        CardItem.Callback = Invoke_Select;
        // Index 0 means not selected, so no number is shown.
        Indexllbl.text = (_selectIndex > 0) ? _selectIndex.ToString() : string.Empty;
    }

    public void Invoke_Select()
    {
        // A selected card hands its index back to the manager, an unselected card with data is
        // selected, and an empty card does nothing.
        if (_selectIndex != 0)
        {
            _manager.AddCanSelectIndex(_selectIndex);
        }
        else if (CardItem.Data != null)
        {
            _manager.SelectItem(_cardInfo);
        }
    }
}
