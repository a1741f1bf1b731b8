/*
 * Lays out three hero cards in a UIGrid and tweens their shared root between a start and an end
 * pose. Init sets the normal spacing and draws the cards. SetAnimData stores the end-pose spacing
 * and snaps the root to its start pose. PlayHeroesRoot moves between the two poses in 0.2 seconds.
 * SetData rebuilds the card list from a slot dictionary before redrawing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleReadyCharPanel : MonoBehaviour
{
    public HeroCard[] CardsRoot;
    public GameObject HerosRoot;
    public UIGrid Grid;

    private List<CardInfo> _cardInfos;
    private bool _needGoToBattleBtn;

    public Vector3 HeroesRootEndPos = new Vector3(-150, -25, 0);
    public Vector3 HeroesRootEndScale = new Vector3(0.9f, 0.9f, 0.9f);
    public Vector3 HeroesRootStartPos = new Vector3(-150, -25, 0);
    public Vector3 HeroesRootStartScale = new Vector3(0.8f, 0.8f, 0.8f);

    private float _mirrorDistance;
    private float _normalDistance;

    /// <summary>
    /// Every card's go-to button flag is forced on here; needBattleBtn is only passed on to each
    /// card's UpdateUI. distance becomes the first grid spacing and also the spacing restored by
    /// PlayHeroesRoot(true).
    /// </summary>
    public void Init(List<CardInfo> cardInfos, float distance = 160f, bool needBattleBtn = false)
    {
        _cardInfos = cardInfos;
        _needGoToBattleBtn = needBattleBtn;
        _normalDistance = distance;
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            CardsRoot[i].SetGoToBtnActive = true;
            CardsRoot[i].Init(true);
        }
        Grid.cellWidth = distance;
        Grid.repositionNow = true;
        UpdateUI();
    }

    public void SetAnimData(Vector3 HeroesRootEndPos, Vector3 HeroesRootEndScale, Vector3 HeroesRootStartPos, Vector3 HeroesRootStartScale, float distance = 180f)
    {
        this.HeroesRootEndPos = HeroesRootEndPos;
        this.HeroesRootEndScale = HeroesRootEndScale;
        this.HeroesRootStartPos = HeroesRootStartPos;
        this.HeroesRootStartScale = HeroesRootStartScale;

        HerosRoot.transform.localPosition = this.HeroesRootStartPos;
        HerosRoot.transform.localScale = this.HeroesRootStartScale;

        // Used as the grid spacing while the root sits in its end pose; it defaults to 180,
        // against Init's 160.
        _mirrorDistance = distance;
    }

    public void SetData(Dictionary<int , CardInfo> selectCardInfos)
    {
        _cardInfos = new List<CardInfo>();
        // Slots are keyed 1 to 3, so the list always holds exactly three entries. A missing key,
        // such as slot 2 in {1, 3}, becomes an empty CardInfo, so list indexes still match card
        // positions.
        for (int i = 0; i < 3; i++)
        {
            if (selectCardInfos.ContainsKey(i + 1))
            {
                _cardInfos.Add(selectCardInfos[i + 1]);
            }
            else
            {
                _cardInfos.Add(new CardInfo());
            }
           
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            // Expects at least as many card infos as cards. The sorting order is 32 plus the
            // index, so three cards get 32, 33 and 34 on the "UI" layer, and later cards draw over
            // earlier ones.
            CardsRoot[i].UpdateUI(_cardInfos[i], _needGoToBattleBtn, 32 + i, "UI");
        }
    }

    public void ReturnCardsToPool()
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            // Moves the card back to the "Characters" layer at order 12 before pooling it,
            // replacing the UI layer that UpdateUI set.
            CardsRoot[i].ChangeSpriteRenderLayer("Characters", 12, false);
            CardsRoot[i].ReturnCardToPool();
        }
    }

    public void PlayHeroesRoot(bool mirror = false)
    {
        // mirror true goes back to the start pose with the normal spacing; false goes to the end
        // pose with the SetAnimData spacing. The spacing changes when the move tween starts, not
        // when it ends.
        if (mirror)
        {
            HerosRoot.transform.DOLocalMove(HeroesRootStartPos, 0.2f).SetEase(Ease.Linear).OnStart(() =>
            {
                Grid.cellWidth = _normalDistance;
                Grid.repositionNow = true;
            });
            HerosRoot.transform.DOScale(HeroesRootStartScale, 0.2f).SetEase(Ease.Linear);
        }
        else
        {
            HerosRoot.transform.DOLocalMove(HeroesRootEndPos, 0.2f).SetEase(Ease.Linear).OnStart(() =>
            {
                Grid.cellWidth = _mirrorDistance;
                Grid.repositionNow = true;
            });
            HerosRoot.transform.DOScale(HeroesRootEndScale, 0.2f).SetEase(Ease.Linear);
        }
    }

    public void UpdateHeroCardGoToBattle()
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            CardsRoot[i].UpdateBattleCase();
        }
    }

    public void SetAllGoToBtnDisplay(bool active)
    {
        for (int i = 0; i < CardsRoot.Length; i++)
        {
            CardsRoot[i].SetGoToBtnActive = active;
            CardsRoot[i].UpdateBattleCase();
        }
    }

}
