/*
 * Shows a tip with one button. SetData stores the two texts and an optional callback and writes
 * the labels, and Invoke_Ok closes the hud before it runs that callback.
 */
using DG.Tweening;
using PG;
using System;
using UnityEngine;

public class HudBuyTips2 : HudBase
{
    public Transform PanelRoot;
    public UILabel m_TipsLbl;
    public UILabel m_BtnLbl;

    private Action m_BtnCallBack;
    private string m_TipsStr;
    private string m_BtnStr;

    public override void Init()
    {
        base.Init();

        PanelRoot.localScale = Vector3.zero;
        PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void SetData(string tipsStr,string btnStr,Action btnCallBack= null)
    {
        m_TipsStr = tipsStr;
        m_BtnStr = btnStr;
        m_BtnCallBack = btnCallBack;

        _UpdateUI();
    }

    private void _UpdateUI()
    {
        m_TipsLbl.text = m_TipsStr;
        m_BtnLbl.text = m_BtnStr;
    }

    public void Invoke_Ok()
    {
        // Closing happens first, so the callback runs after this hud has been asked to close.
        Invoke_Close();
        if (m_BtnCallBack != null)
        {
            m_BtnCallBack.Invoke();
        }
    }
}
