/*
 * Hit popup for a passive skill. Trigger shows only the child matching the skill type and resets
 * position, colour and scale. It then chains a scale up to 4x over 0.06 s, back to 1x over 0.08 s,
 * then a gravity fling and a panel effect that calls End when it finishes. End resets the
 * CharStateDisplay passed to Init, so Init must run before any Trigger completes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ShowDamagePS : MonoBehaviour
{
    public List<ShowDamagePSObj> ShowDamagePSs;
    public PanelEffect PanelEffectAction2;
    public Gravity2 Gravity2;
    public UI2DSprite thisSprite;
    private CharStateDisplay _manager;

    public void Init(CharStateDisplay manager)
    {
        _manager = manager;
    }

    public void Trigger(PassiveSkillType type)
    {
        Gravity2.enabled = false;
        transform.localPosition = Vector3.zero;
        for (int i = 0; i < ShowDamagePSs.Count; i++)
        {
            if (ShowDamagePSs[i].Type == type)
            {
                ShowDamagePSs[i].Obj.SetActive(true);
            }
            else
            {
                ShowDamagePSs[i].Obj.SetActive(false);
            }
        }

        thisSprite.color = Color.white;
        transform.localScale = new Vector3(1f, 1f, 1f);
        // Running tweens are stopped so a retrigger mid-animation starts again from scale 1.
        // SetUpdate(true) makes these tweens ignore Time.timeScale.
        transform.DOKill();
        transform.DOScale(new Vector3(4f, 4f, 1f), 0.06f).OnComplete(Action1).SetUpdate(true);

    }

    void Action1()
    {
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.08f).OnComplete(Action2).SetUpdate(true);
    }

    private void Action2()
    {
        Gravity2.enabled = true;
        // The fling gets a random x push between -0.3 and 0.3 and a y push between 0.3 and 0.4.
        Gravity2.Play(GravityMoveStrategy.DamagePS, -10000f, new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(0.3f, 0.4f)),
            -3f, null);
        PanelEffectAction2.Do(0.2f, false, End, true);
    }

    public void End()
    {
        Gravity2.enabled = false;
        _manager.Reset();
    }

    void Update()
    {

    }
}

/// <summary>
/// Pairs a passive-skill type with the child object that Trigger shows for it.
/// </summary>
[System.Serializable]
public class ShowDamagePSObj
{
    public PassiveSkillType Type;
    public GameObject Obj;
}
