/*
 * Shows the combo counter. Each Trigger with a new count shows a randomly picked background,
 * places the LianJi transform according to the number of digits, shakes it and pulses the
 * background scale. Update advances Timing so the count first appears in MoHuLbl and switches to
 * NumLbl after ChangeTime. If no new Trigger arrives within two seconds, Over plays
 * ComboPanelColorTween. SetFontColor picks one of three colour tiers from ComboNum for whichever
 * label is shown.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;



public class ComboFontEffect : MonoBehaviour
{
    public Transform Bg;
    public Transform LianJi;
    public UILabel MoHuLbl;
    public UILabel NumLbl;
    /// <summary>
    /// Seconds since the last ShowMoHuNumDisplay or Over. Update drives both the label switch and
    /// the two-second timeout from it.
    /// </summary>
    public float Timing;
    public bool Effecting;
    public int ComboNum;
    public bool IsShowReallyNumDisplay;
    /// <summary>
    /// Seconds before NumLbl replaces MoHuLbl. It is also the length of the whole background pulse,
    /// half growing and half shrinking.
    /// </summary>
    public float ChangeTime = 0.1f;

    public float BgBigValue = 1.1f;
    public float BgNormalValue = 0.95f;

    public List<GameObject> BgSprite;
    public List<GameObject> FontSprite;
    public TransformShake LianJiFontShake;
    public Transform BgTween;
    public ColorTween ComboPanelColorTween;

    public UIPanel ComboUIPanel;

    /// <summary>
    /// Resets state and hides both labels; it is meant to run before the first Trigger.
    /// </summary>
    public void Init()
    {
        Timing = 0f;
        Effecting = false;
        ComboNum = 0;
        IsShowReallyNumDisplay = false;

        this.MoHuLbl.gameObject.SetActive(false);
        this.NumLbl.gameObject.SetActive(false);
        LianJiFontShake.Init();
        ComboPanelColorTween.Duration = 0.3f;

        
    }

    public void Trigger(int comboNum)
    {
        this.gameObject.SetActive(true);
        this.ComboNum = comboNum;
        this.MoHuLbl.text = ComboNum.ToString();
        this.NumLbl.text = ComboNum.ToString();
        IsShowReallyNumDisplay = false;

        this.Effecting = true;
        // A count of 1 skips the MoHuLbl stage and does not reset Timing here, so NumLbl appears
        // once Update sees Timing reach ChangeTime.
        if (ComboNum >= 2)
        {
            ShowMoHuNumDisplay();
        }

        ShowRandomBg();
        SetLianJiPos();

        LianJiFontShake.Shake(0.15f, 5f, 30, 90f, false);

        // Kills any running pulse first, so rapid triggers restart from the current scale. With
        // ChangeTime 0.1, the background grows to 1.1 in 0.05 s, then shrinks to 0.95 in 0.05 s.
        BgTween.DOKill();
        BgTween.DOScale(new Vector3(BgBigValue, BgBigValue, BgBigValue), this.ChangeTime / 2f).SetEase(Ease.Linear).OnComplete(
            () =>{

                BgTween.DOScale(new Vector3(BgNormalValue, BgNormalValue, BgNormalValue), this.ChangeTime / 2f).SetEase(Ease.Linear);
                
                }
            );

        // Restores full opacity and cancels tweens on ComboPanelColorTween, so a new hit stops a
        // fade started by Over.
        ComboUIPanel.alpha = 1;
        ComboPanelColorTween.DOKill();
    }

    public void ShowRandomBg()
    {
        // The index runs from 0 to 4, so only the first five BgSprite entries can be shown; every
        // other entry is hidden.
        int index = UnityEngine.Random.Range(0, 5); //int是左闭右开
        for (int i = 0; i < BgSprite.Count; i++)
        {
            if (i == index)
            {
                BgSprite[i].SetActive(true);
            }
            else
            {
                BgSprite[i].SetActive(false);
            }
        }
    }

    public void ShowMoHuNumDisplay()
    {
        this.NumLbl.gameObject.SetActive(false);
        this.MoHuLbl.gameObject.SetActive(true);
        this.SetFontColor(MoHuLbl);
        this.Timing = 0;
    }

    public void ShowReallyNumDisplay()
    {
        this.NumLbl.gameObject.SetActive(true);
        this.MoHuLbl.gameObject.SetActive(false);
        this.SetFontColor(NumLbl);
        IsShowReallyNumDisplay = true;
    }

    public void Over()
    {
        this.Effecting = false;
        IsShowReallyNumDisplay = false;
        this.Timing = 0;

        ComboPanelColorTween.Play(null, true);
    }


    private void Update()
    {
        if (Effecting)
        {
            Timing += Time.deltaTime;
            // IsShowReallyNumDisplay makes the switch happen once per trigger.
            if (Timing >= ChangeTime && !IsShowReallyNumDisplay)
            {
                ShowReallyNumDisplay();
            }
            // Over resets Timing and Effecting, so the timeout fires once per trigger.
            if (Timing > 2.0F)
            {
                this.Over();
            }
        }

        // Pressing M triggers the effect with the incrementing _test counter.
        if (Input.GetKeyDown(KeyCode.M))
        {
            if(!this.enabled)
            {
                this.gameObject.SetActive(true);
            }

            Trigger(_test += 1);

        }

    }

    public void SetFontColor(UILabel label)
    {
        int type = 0;

        // Tiers are: up to 20 uses index 0, 21 to 60 uses index 1, and above 60 uses index 2. For
        // example, 45 activates FontSprite[1] and takes the index-1 gradient colours. FontSprite
        // needs at least three entries.
        if (ComboNum <= 20)
        {
            type = 0;
            FontSprite[0].SetActive(true);
            FontSprite[1].SetActive(false);
            FontSprite[2].SetActive(false);
        }
        else if (ComboNum <= 60 && ComboNum > 20)  //中国橙
        {
            type = 1;
            FontSprite[0].SetActive(false);
            FontSprite[1].SetActive(true);
            FontSprite[2].SetActive(false);
        }
        else if (ComboNum > 60)
        {
            type = 2;
            FontSprite[0].SetActive(false);
            FontSprite[1].SetActive(false);
            FontSprite[2].SetActive(true);
        }


        label.gradientBottom = GlobalText.ComboBottomColor[type];
        label.gradientTop = GlobalText.ComboTopColor[type];
    }

    int _test = 0;

    public void SetLianJiPos()
    {
        // LianJi moves further right as the digit count grows: below 10 at x 160, 10 to 99 at 185,
        // and 100 and up at 208.
        if (ComboNum < 10)
        {
            LianJi.localPosition = new Vector3(160, 112, 0);
        }
        if (ComboNum >= 10 && ComboNum < 100)
        {
            LianJi.localPosition = new Vector3(185, 112, 0);
        }
        if (ComboNum >= 100)
        {
            LianJi.localPosition = new Vector3(208, 112, 0);
        }
    }

}
