/*
 * Shows the result of a fast battle in two stages. OpenPanel stores the result and fills the
 * labels and stars through UpdateUI, but only the battle animation is visible while the result
 * panel and mask are scaled to zero. When the broadcast registered by AddListener arrives,
 * FastBattleAction scales both back to one and plays the panel effect and a win or lose sound.
 * While the panel is open, the manager's NeedPopNext stays false; ClosePanel runs the stored
 * callback and then sets it back to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoyalDuelMopResultPanel : MonoBehaviour
{
    HudRoyalDuel _manager;

    /// <summary>
    /// Set by OpenPanel; FastBattleAction and UpdateUI both read its Conditions, so the panel must
    /// be opened before the broadcast arrives.
    /// </summary>
    RoyalDuelFightParam _result;
    public UI2DSprite Icon;
    public UILabel RemainLbl;
    public UILabel GetStarNumLbl;
    public UILabel BoCiLbl;

    public PanelEffect PanelEffect;

    public GameObject RootPanel;
    public GameObject Mask;


    /// <summary>
    /// Filled and empty star sprites share indices: 0 for BeatEnemy, 1 for NoXiaKeDead and 2 for
    /// SixtyPctBloodRemain. UpdateUI shows exactly one sprite of each pair.
    /// </summary>
    [SerializeField]
    public List<UI2DSprite> StarList;
    [SerializeField]
    public List<UI2DSprite> StarEmptyList;

    public Callback CloseCallback;
    public GameObject FastBattleAni;
    public void Init(HudRoyalDuel manager)
    {
        _manager = manager;
        FastBattleAni.SetActive(false);
    }
    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ROYALDUES_FASTBATTLEANINOTIFY_SUCCESS.ToString(),
                                                       new Broadcast.Callback(FastBattleAction));
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ROYALDUES_FASTBATTLEANINOTIFY_SUCCESS.ToString(),
                                                       new Broadcast.Callback(FastBattleAction));
    }

    public void FastBattleAction()
    {
        RootPanel.transform.localScale = Vector3.one;
        Mask.transform.localScale = Vector3.one;
        FastBattleAni.gameObject.SetActive(false);
        PanelEffect.Do();

        // No satisfied conditions counts as a loss; any other count plays the win sound.
        if (_result.Conditions.Count == 0)
            AudioManager.PlaySound(AudioManager.FastBattleLose);
        else
            AudioManager.PlaySound(AudioManager.FastBattleWin);
    }

    public void UpdateUI()
    {
        string _iconName = string.Empty;
        BoCiLbl.text = "第" + Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo.PassedLayer.ToString() + "波";
        // Three conditions give the perfect icon, none gives the fail icon, and one or two give
        // the normal icon.
        if (_result.Conditions.Count == 3)
        {
            _iconName = "Icon_FastResult_PerFect";
        }
        else if (_result.Conditions.Count == 0)
        {
            _iconName = "Icon_FastResult_Fail";
        }
        else
        {
            _iconName = "Icon_FastResult_Normal";
        }
        Sprite testSprite =
           Common.GetSpriteFromResources(ResourceType.Hud + "/$HudRoyalDuel/" + _iconName);

        var _curGroup = Singleton<ProxyRoyalDuel>.Instance.CurFightGroupInfo;
        Icon.sprite2D = testSprite;
        var redColor = Common.GetStandardUIColorPrefix(ColorUseType.RED_TEXT);
        var brownColor = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);

        RemainLbl.text = string.Format("{0}我方剩余血量：{1}{2}%[-]", brownColor, redColor, _result.BloodRemianPct);

        // The star text is the condition count times the group difficulty cast to int; for
        // example, 2 conditions in a group of difficulty 3 reads 2X3.
        string _getStarNum = _result.Conditions.Count.ToString() + "X" + ((int)_curGroup.Diffcilty).ToString();
        GetStarNumLbl.text = string.Format("{0}获得星数：{1}{2}[-]", brownColor, redColor,
            _getStarNum);

        if (_result.Conditions.Contains(LevelStarConditionType.BeatEnemy))
        {
            StarList[0].gameObject.SetActive(true);
            StarEmptyList[0].gameObject.SetActive(false);
        }
        else
        {
            StarList[0].gameObject.SetActive(false);
            StarEmptyList[0].gameObject.SetActive(true);
        }
        if (_result.Conditions.Contains(LevelStarConditionType.NoXiaKeDead))
        {
            StarList[1].gameObject.SetActive(true);
            StarEmptyList[1].gameObject.SetActive(false);
        }
        else
        {
            StarList[1].gameObject.SetActive(false);
            StarEmptyList[1].gameObject.SetActive(true);
        }
        if (_result.Conditions.Contains(LevelStarConditionType.SixtyPctBloodRemain))
        {
            StarList[2].gameObject.SetActive(true);
            StarEmptyList[2].gameObject.SetActive(false);
        }
        else
        {
            StarList[2].gameObject.SetActive(false);
            StarEmptyList[2].gameObject.SetActive(true);
        }

    }

    public void OpenPanel(RoyalDuelFightParam _resultData, Callback callback = null)
    {
        gameObject.SetActive(true);

        // Zero scale hides the result until FastBattleAction restores it, while the panel object
        // itself stays active.
        RootPanel.transform.localScale = Vector3.zero;
        Mask.transform.localScale = Vector3.zero;

        FastBattleAni.gameObject.SetActive(true);

        _result = _resultData;
        // Held false while the result is shown; ClosePanel sets it back to true after running the
        // callback.
        _manager.NeedPopNext = false;
        Singleton<ProxyRoyalDuel>.Instance.JustPassLevel = false;
        UpdateUI();
        // Stored after UpdateUI. A call without a callback replaces any earlier one with null, so
        // ClosePanel then invokes nothing.
        CloseCallback = callback;
    }
    public void ClosePanel()
    {
        gameObject.SetActive(false);
        if (CloseCallback != null)
        {
            CloseCallback();
        }
        _manager.NeedPopNext = true;
    }



}
