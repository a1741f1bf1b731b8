/*
 * Animates one prize slot of a box-opening draw. SetData loads the reward into the item widget,
 * and InitMiddlePos works out the offset the slot moves to. MoveOut and MoveBack tween the
 * position while fading the panel's alpha, but only for ten-draw slots; other slots stay in place.
 * UpdatePanelEffect shows the flower effect for ten-draw slots whose reward counts as a
 * normal-draw ZhengKa, coloured by item quality.
 */
using UnityEngine;
using Broadcast;
using Newtonsoft.Json;
using DG.Tweening;

public class LotteryKaiXiangZiAnim : LotteryAnim
{
    [HideInInspector]
    public Transform Parent;
    public UIPanel uiPanel;
    public UI2DSprite pic_mask;
    /// <summary>
    /// 开启后的道具
    /// </summary>
    public NewItem3 item;
    protected Vector3 m_OutPos = new Vector3();
    [HideInInspector]
    public float StartAlpha = 1.0f;
    [HideInInspector]
    public float EndAlpha;


    private LotteryAnimEvent BroadEvent;
    private Color color = Color.white;
    public bool isFor10;
    private Color initColor = Color.white;
    public LotteryItemEffect panelEffect;
    private LotteryRewardsStruct _rewardStruct;
    /// <summary>
    /// The offset points from the middle point through this slot, scaled to the given distance. A
    /// slot at (3, 4, 0) around the origin with distance 100 gets (60, 80, 0).
    /// </summary>
    public void InitMiddlePos(Vector3 _middlePos, float _distance, float _startAlpha = 1.0f, float _endAlpha = 0.02f)
    {
        var dir = (transform.position - _middlePos);
        m_OutPos = dir.normalized * _distance;
        StartAlpha = _startAlpha;
        EndAlpha = _endAlpha;
    }
    //显示花朵特效
    public void UpdatePanelEffect()
    {
        // Reads _rewardStruct, so SetData must run first.
        if (panelEffect != null && isFor10 && _rewardStruct.IsZhengKa(LotteryType.Normal))
        {
            panelEffect.gameObject.SetActive(true);
            panelEffect.UpdateColor((QUALITY_EMUM)item.Data.ItemQuality);
        }
    }

    public void SetData(LotteryRewardsStruct _item)
    {
        _rewardStruct = _item;
        item.Init(_item.ItemID, _item.Num);
        if (panelEffect != null)
        {
            // Hidden for each new reward until UpdatePanelEffect decides to show it again.
            panelEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示物品详情
    /// </summary>
    public void OpenShowDetail()
    {
        item.CanOpenDetail = true;
    }

    /// <summary>
    /// 是否正卡
    /// </summary>
    /// <returns></returns>
    public bool IsZhengKa()
    {
        return _rewardStruct.IsZhengKa(LotteryType.Normal);
    }

    public bool IsUnCommon()
    {
        return _rewardStruct.IsUnCommon;
    }

    public void SnapMask()
    {
        this.pic_mask.MakePixelPerfect();
    }

    /// <summary>
    /// 往外移动
    /// </summary>
    /// <param name="duration"></param>
    public void MoveOut(float duration)
    {
        if (!isFor10)
        {
            return;
        }

        transform.DOLocalMove(m_OutPos, duration);
        DoDoTweenAlpha(true, duration);
    }

    public void MoveBack(float duration)
    {
        if (!isFor10)
        {
            return;
        }

        transform.DOLocalMove(Vector3.one, duration);
        // Fades from StartAlpha down to EndAlpha, the reverse of MoveOut, which rises from
        // EndAlpha to StartAlpha.
        DoDoTweenAlpha(false, duration);
    }

    /// <summary>
    /// The tween drives the private color field, and ColorUpdate copies its alpha to uiPanel on
    /// every tween update.
    /// </summary>
    public void DoDoTweenAlpha(bool _isMoveOut, float _duration)
    {
        initColor = Color.white;
        if (!_isMoveOut)
        {
            SetColor(new Color(initColor.r, initColor.g, initColor.b, StartAlpha));
            color = new Color(initColor.r, initColor.g, initColor.b, StartAlpha);
            DOTween.ToAlpha(() => color, x => color = x, EndAlpha, _duration).OnUpdate(ColorUpdate).SetEase(Ease.Linear);
        }
        else
        {
            SetColor(new Color(initColor.r, initColor.g, initColor.b, EndAlpha));
            color = new Color(initColor.r, initColor.g, initColor.b, EndAlpha);
			
			DOTween.ToAlpha(() => color, x => color = x, StartAlpha, _duration).OnUpdate(ColorUpdate).SetEase(Ease.Linear);
        }
    }

    private void SetColor(Color _color)
    {
        uiPanel.alpha = _color.a;
    }

    private void ColorUpdate()
    {
        SetColor(color);
    }
}
