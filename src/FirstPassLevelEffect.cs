/*
 * Plays the panel effect at once and schedules the color tween ColorTweenDelay seconds later,
 * first cancelling the timer stored by the previous Play.
 */
using UnityEngine;

public class FirstPassLevelEffect : MonoBehaviour
{
    public PanelEffect PanelEffect;
    public ColorTween ColorTween;

    public float ColorTweenDelay = 0.3f;

    private int _index;

    public void Play()
    {
        PanelEffect.Do();
        GameRunningData.Instance.RemoveTimer(_index);
        _index=GameRunningData.Instance.Timer(ColorTweenDelay, () =>
            {
                ColorTween.Play();
            });
    }
}
