/*
 * Shows a popup with a character's card art and a button that leads to the character screen.
 * SetData looks up the character and its default skin, starts the small image download and sets
 * the button text. DownLoadSmallCardFinished then shows the panel through Open with a grow-in
 * tween and offers a larger image, which Invoke_WatchBigPic fetches and DownLoadFinished swaps in
 * without a tween. End shrinks the panel toward the bottom centre of the screen, and its
 * completion callbacks hide the object and restore position and scale so the next Open starts from
 * a known state.
 */
using UnityEngine;
using DG.Tweening;


public class HudGetCardItem : HudBase
{

    public UILabel GoToBtnLbl;
    private CharacterData _characterData;
    public GameObject Panel;

    public PicWatch picwatch;
    private Texture card;

    public UIButton closebutton;

    public LoadImageController LoadImageCtrl;

    private string _cardName;

    public GameObject WatchBigPicBtn;

    public GameObject WaitingFlag;

    public void SetData(int itemId)
    {
        _characterData = DataManager.CharacterData.GetObject(itemId);
        SkinData skinData = DataManager.GetDefaultSkinData(itemId);
        // When there is no default skin, no image is requested, so the panel stays hidden as Init
        // left it and only the label is updated.
        if (skinData != null)
        {
            StartDownLoad(skinData.ShortModelName);
        }
        UpdateUI();
    }

    public override void Init()
    {
        base.Init();
        // Turns on tween recycling and turns off DOTween safe mode.
        DOTween.Init(true, false);

        Panel.gameObject.SetActive(false);
        // Scale is reset to one because Open tweens from zero up to the current scale.
        Panel.transform.localScale = Vector3.one;

        WatchBigPicBtn.gameObject.SetActive(false);
        WaitingFlag.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        CardInfo _cardInfo = ProxyUser.Instance.GetCardInfo(_characterData.Id);
        // A missing card record and a card with zero stars both count as not owned, so the label
        // offers recruitment; any star count above zero gives the star-up text.
        if (_cardInfo == null || _cardInfo.CardStar == 0)
        {
            GoToBtnLbl.text = "前往招募";
        }
        else
        {
            GoToBtnLbl.text = "前往升星";
        }
    }

    public void Invoke_Click()
    {
        // Clicks are ignored while this HUD is still opening or closing, so the close and the
        // XiaKe open are not started twice.
        if (HudManager.Instance.OpeningHuds.ContainsKey(HudType) || HudManager.Instance.ClosingHuds.ContainsKey(HudType))
        {
            return;
        }
            HudManager.Instance.CloseHud(HudType, false);
        HudXiaKe _hudXiaKe = HudManager.Instance.OpenHud(global::HudType.HudXiaKe, true) as HudXiaKe;
        _hudXiaKe.SelectCardItemById(_characterData.Id);
    }

    public void StartDownLoad(string cardName)
    {
        _cardName = cardName;
        LoadImageCtrl.LoadImage(ResourceType.CG + "/Loading/" + cardName, DownLoadSmallCardFinished);
    }


    private void DownLoadSmallCardFinished()
    {

        Panel.gameObject.SetActive(true);
        card = LoadImageCtrl.Texture;
        card.name = _cardName;
        Open();

        WatchBigPicBtn.gameObject.SetActive(true);

    }

    private void DownLoadFinished()
    {
        Panel.gameObject.SetActive(true);
        card = LoadImageCtrl.Texture;
        card.name = _cardName;
        Open(false);
        WatchBigPicBtn.gameObject.SetActive(false);
        WaitingFlag.gameObject.SetActive(false);
    }

    public void Open(bool dotween = true)
    {
        gameObject.SetActive(true);
        picwatch.Change2DSprite(card);

        // Bottom centre of the screen in world space; for example, a width of 1080 gives x 540 and
        // y 0. Open tweens from here and End tweens back to it.
        Vector3 from = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));

        if (dotween)
        {
            Panel.transform.DOMove(from, 0.5f).From().OnComplete(InitMoveComplete);
            Panel.transform.DOScale(Vector3.zero, 0.5f).From().OnComplete(InitScaleComplete);
        }

    }

    private void InitMoveComplete()
    {


    }

    private void InitScaleComplete()
    {
        picwatch.Init();
    }

    public override void End()
    {

        Vector3 to = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(Screen.width/2, 0, 0));
        picwatch.End();
        Panel.transform.DOMove(to, 0.5f).OnComplete(EndMoveComplete);
        Panel.transform.DOScale(Vector3.zero, 0.5f).OnComplete(EndScaleComplete);
    }

    private void EndMoveComplete()
    {
        gameObject.SetActive(false);
        picwatch.Change2DSprite(null);
        Panel.transform.localPosition = Vector3.zero;
        card = null;
        LoadImageCtrl.Texture = null;
    }

    private void EndScaleComplete()
    {
        // Scale goes back to one after the shrink, so the next Open can tween from zero again.
        Panel.transform.localScale = Vector3.one;
        picwatch.SetWidthAndPos();
    }

    public void Invoke_WatchBigPic()
    {
        WatchBigPicBtn.gameObject.SetActive(false);
        WaitingFlag.gameObject.SetActive(true);
        LoadImageCtrl.LoadImage(Common.GetResourcePath(ResourceSystemType.Card) + _cardName + ".zip","Card", "Card_" + _cardName, TextureFormat.ETC_RGB4, false, DownLoadFinished);
    }

}
