/*
 * Each time the object is enabled, replays a 0.2 s linear fade from transparent to opaque, reusing
 * one TweenAlpha and running in unscaled time.
 */
using UnityEngine;

public class PanelIn : MonoBehaviour
{


    void OnEnable()
    {
        PanelOutIn(true, .2f);
    }

    void PanelOutIn(bool isIn, float time = 1)
    {

        var gb = gameObject;

        var alpha = NGUITools.AddMissingComponent<TweenAlpha>(gameObject);
        if (isIn)
        {
            alpha.from = 0;
            alpha.to = 1;
            alpha.method = UITweener.Method.Linear;
            alpha.style = UITweener.Style.Once;
            alpha.duration = time;

        }
        else
        {
            alpha = gb.gameObject.AddComponent<TweenAlpha>();
            alpha.from = 1;
            alpha.to = 0;
            alpha.method = UITweener.Method.Linear;
            alpha.style = UITweener.Style.Once;
            alpha.duration = time;
        }

        alpha.ignoreTimeScale = true;
        alpha.enabled = true;
        // Restarts the tween from its from value, so re-enabling the panel fades it in again.
        alpha.ResetToBeginning();
    }
}
