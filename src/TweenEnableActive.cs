/*
 * On every enable, re-enables each listed tween and rewinds it so it replays from the start.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenEnableActive : MonoBehaviour
{
    public List<UITweener> tweens = new List<UITweener>();

    void OnEnable()
    {
        foreach (UITweener tween in tweens)
        {
            tween.enabled = true;
            tween.ResetToBeginning();
        }
    }
}
