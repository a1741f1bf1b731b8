/*
 * Shows fragment progress toward a card's next star and sends the upgrade request. SetData stores
 * the card info and data, then UpdateUI refreshes the red point, the owned-over-needed fragment
 * label and the fill bar. It also switches between recruit and upgrade flags and shows a display
 * card that is created on first use. Invoke_Upgrade relies on the counts from the last UpdateUI.
 */
using UnityEngine;

public class XiaKeUpgradeProgressPanel : MonoBehaviour
{
	public RedPoint RedPoint;
    public Card DisplayCard;
    public Transform CardPos;
    public UILabel CurMaxSuiPianLbl;
    public UI2DSprite SuiPianProgressSprite;
    public GameObject UpgradeStarFlag;
    public GameObject ZhaoMuFlag;
    public UI2DSprite UpgradeBtn;
    bool _fullStar;
    int _needSuiPian;
    public int NeedSuiPian { get { return _needSuiPian; } }
    int _curSuiPian;
    public int CurSuiPian { get { return _curSuiPian; } }
    CardInfo _selectCardInfo;
    CardData _selectCardData;
    public void SetData(CardInfo cardInfo, CardData cardData)
    {
        _selectCardInfo = cardInfo;
        _selectCardData = cardData;
        UpdateUI();
    }

    public void UpdateUI()
    {
        RedPointManager.Instance.SetRedPoint(RedPoint, RedPointType.侠客_升星, _selectCardInfo.CardId);

        _curSuiPian = Common.GetItemNumber(_selectCardInfo.CardId);
        var fragmentArr = _selectCardData.CardFragmentNumArr;
        _needSuiPian = 0;
        bool isMaxStar = false;
        // The cost is indexed by the current star, so star 0 reads fragmentArr[0] as the recruit
        // cost. At or past the array length nothing more is needed, so the label reads "n/0" and
        // the bar is full.
        if (_selectCardInfo.CardStar >= fragmentArr.Length)
        {
            isMaxStar = true;
        }
        else
            _needSuiPian = fragmentArr[_selectCardInfo.CardStar];
        CurMaxSuiPianLbl.text = _curSuiPian.ToString() + "/" + _needSuiPian;
        // A zero requirement would divide by zero, so the bar is simply filled.
        if (_needSuiPian == 0)
        {
            SuiPianProgressSprite.fillAmount = 1f;
        }
        else
        {
            SuiPianProgressSprite.fillAmount = (float)_curSuiPian / _needSuiPian;
        }

        // Surplus fragments are clamped, for example 30/20 = 1.5 becomes 1.
        if (SuiPianProgressSprite.fillAmount > 1f)
        {
            SuiPianProgressSprite.fillAmount = 1f;
        }

        if (_selectCardInfo.CardStar < 1)
        {
            ZhaoMuFlag.SetActive(true);
            UpgradeStarFlag.SetActive(false);
        }
        else
        {
            ZhaoMuFlag.SetActive(false);
            UpgradeStarFlag.SetActive(true);
        }

        // Created once under CardPos and reused on later refreshes.
        if (DisplayCard == null)
        {
            DisplayCard = Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/Card", CacheResType.None) as GameObject).GetComponent<Card>();
            DisplayCard.transform.parent = CardPos.transform;
            DisplayCard.transform.localPosition = Vector3.zero;
            DisplayCard.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);
        }

        DisplayCard.Init(DataManager.CharacterData.GetObject(_selectCardInfo.CardId), _selectCardInfo.CardStar, 0, 0, 0);

        // The display card is not clickable, and its star icons are hidden.
        DisplayCard.BoxCollider2d.enabled = false;
        foreach (var item in DisplayCard.m_stars)
        {
            item.SetActive(false);
        }
    }

    public void Invoke_Upgrade()
    {
        var fragmentArr = _selectCardData.CardFragmentNumArr;
        // The full-star check reads the user's Cards record rather than the stored CardInfo.
        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_selectCardData.Id)
            && ProxyUser.Instance.RecLogin.UserInfo.Cards[_selectCardData.Id] >= fragmentArr.Length)
        {
            HudTips.Instance.PlayTip("当前已经满星", 1f);
            return;
        }

        // When fragments are short, the item source view for the needed amount is opened instead
        // of sending a request.
        if (CurSuiPian < NeedSuiPian)
        {
            Common.OpenItemPathHud(_selectCardData.Id, NeedSuiPian, HudType.HudXiaKe);
            return;
        }

        ProxyUser.Instance.ReqCardUpgradeStar(_selectCardData.Id, false, true, true);
    }
}
