/*
 * Drives one slot in a row of passive-skill icons for a card. Init stores the click callback and
 * scales Offset. SetData works out whether the slot is locked from the logged-in user's record,
 * looks up the passive skill for the slot's type and star, and then UpdateUI draws the icon, lock
 * tint, type markers and star label. Select only forwards to the callback, so the owning panel
 * decides the highlight through SetSelectDisplay. If no skill data is found, the redraw is skipped
 * and the slot keeps its previous look.
 */
using UnityEngine;
using System;

public class XiaKeTianFuItem : MonoBehaviour
{
    public GameObject Offset;

    public UI2DSprite Icon;
    public GameObject LockObj;
    public GameObject StarRoot;
    public GameObject JueXingRoot;
    public GameObject StepRoot;
    public UILabel StarLbl;

    public GameObject SelectEfObj;
    CardData _cardData;
    TianFuType _tianFuType;
    int _showStar = 1;
    bool _lock;
    bool _select;
    /// <summary>
    /// Skill shown by a Step slot whose star is 0 or below.
    /// </summary>
    const int defaultPassiveSkillId = 71000;
    public int ShowStar { get { return _showStar; } }
    public TianFuType TianFuType { get { return _tianFuType; } }
    PassiveSkillData _passiveSkillData;
    public PassiveSkillData PassiveSkillData { get { return _passiveSkillData; } }
    public string CardName { get { return _cardName; } }
    System.Action _clickCallback;
    float _scale;
    string _cardName;
    /// <summary>
    /// Must run before Select can do anything, since the callback starts out null. The scale is
    /// applied to Offset, not to this object's own transform.
    /// </summary>
    public void Init(System.Action clickCallback, float scale)
    {
        _scale = scale;
        _clickCallback = clickCallback;
        Offset.transform.localScale = new Vector3(scale, scale, 1f);
    }

    public void SetData(CardData cardData, int showStar, TianFuType tianFuType = TianFuType.None)
    {
        _cardData = cardData;
        _showStar = showStar;
        _tianFuType = tianFuType;

        // Awakening and per-star slots unlock when the user's stored star is at least showStar
        // minus CardStarShowAdd. For example, showStar 3 with CardStarShowAdd 1 needs a stored
        // value of 2 or more. TianFuType.None matches no branch here, so _lock keeps its old
        // value.
        if (_tianFuType == TianFuType.JueXing || _tianFuType == TianFuType.TianFu)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id)
                && ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] >= (_showStar - _cardData.CardStarShowAdd))
            {
                _lock = false;
            }
            else
            {
                _lock = true;
            }
        }
        else if (_tianFuType == TianFuType.BaoYi)
        {
            // BaoYi needs the card to be owned and its ID to be listed in UnlockedBaoYiCards.
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id)
                && ProxyUser.Instance.RecLogin.UserInfo.UnlockedBaoYiCards.Contains(_cardData.Id))
            {
                _lock = false;
            }
            else
            {
                _lock = true;
            }
        }
        else if(_tianFuType == TianFuType.Step)
        {
            // Step unlocks once the user's step count for the card is above zero.
            if (ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo.ContainsKey(_cardData.Id)
                && ProxyUser.Instance.RecLogin.UserInfo.CardsStepInfo[_cardData.Id] > 0)
            {
                _lock = false;
            }
            else
            {
                _lock = true;
            }
        }

        if (_tianFuType == TianFuType.JueXing)
        {
            _passiveSkillData = DataManager.PassiveSkillData.GetObject(_cardData.MaxStarPassiveSkill);
        }
        else if (_tianFuType == TianFuType.TianFu)
        {
            // PassiveSkill is a '|'-separated ID list indexed by star minus one, so showStar 1
            // picks the first ID. showStar must lie between 1 and the list length.
            _passiveSkillData = DataManager.PassiveSkillData.GetObject(_cardData.PassiveSkill.GetIntArrayFromString('|')[_showStar - 1]);
        }
        else if (_tianFuType == TianFuType.BaoYi)
        {
            _passiveSkillData = DataManager.PassiveSkillData.GetObject(_cardData.BaoYiPassiveSkill);
        }
        else if (_tianFuType == TianFuType.Step)
        {
            // A positive star indexes StepPassiveSkill the same way; 0 or below falls back to the
            // default skill.
            if (_showStar > 0)
            {
                _passiveSkillData = DataManager.PassiveSkillData.GetObject(_cardData.StepPassiveSkill.GetIntArrayFromString('|')[_showStar - 1]);
            }
            else
            {
                _passiveSkillData = DataManager.PassiveSkillData.GetObject(defaultPassiveSkillId);
            }
        }

        // No branch assigns for TianFuType.None, so the earlier skill data is kept. Null data
        // leaves the UI unchanged.
        if (_passiveSkillData == null)
            return;

        UpdateUI();
    }

    public void Select()
    {
        if (_clickCallback != null)
        {
            _clickCallback();
        }
    }

    public void SetSelectDisplay(bool select = false)
    {
        _select = select;
        UpdateSelectDisplay();
    }

    public void UpdateUI()
    {
        // The cached short model name is also read by the panel to build the TianFu icon path.
        var skinData = DataManager.GetDefaultSkinData(_cardData.Id);
        _cardName = skinData.ShortModelName;

        Icon.sprite2D = null;
        // Per-star TianFu icons are named after the card; every other type uses the skill's
        // IconName.
        if (_tianFuType == TianFuType.TianFu)
        {
            Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$TianFu/" + _cardName + "_TianFu");
        }
        else
        {
            Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$TianFu/" + _passiveSkillData.IconName);
        }

        if (_lock)
        {
            Icon.color = Color.black;
        }
        else
        {
            Icon.color = Color.white;
        }

        LockObj.SetActive(_lock);

        // Star markers show for TianFu and BaoYi only. JueXing and Step have their own roots, and
        // None shows none of the three.
        if (_tianFuType == TianFuType.TianFu || _tianFuType == TianFuType.BaoYi)
        {
            StarRoot.SetActive(true);
        }
        else
        {
            StarRoot.SetActive(false);
        }

        if (_tianFuType == TianFuType.JueXing)
        {
            JueXingRoot.SetActive(true);
        }
        else
        {
            JueXingRoot.SetActive(false);
        }

        if (_tianFuType == TianFuType.Step)
        {
            StepRoot.SetActive(true);
        }
        else
        {
            StepRoot.SetActive(false);
        }

        // The label is set for every type, even when StarRoot is hidden.
        StarLbl.text = _showStar.ToString();

        UpdateSelectDisplay();
    }

    void UpdateSelectDisplay()
    {
        // SelectEfObj is optional, so a missing highlight object is skipped.
        if (SelectEfObj != null)
        {
            SelectEfObj.SetActive(_select);
        }
    }

    public void Invoke_Select()
    {
        Select();
    }
}
