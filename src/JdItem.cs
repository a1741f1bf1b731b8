/*
 * Shows one wave entry: the label gets the wave number, and one of four state sprites is made
 * visible according to the given JdState.
 */
using UnityEngine;

public class JdItem : MonoBehaviour
{
    public UILabel HisMaxLabel;
    public UILabel TodayMaxLabel;
    public UILabel GuanKaLabel;
    public UI2DSprite PassedSp;
    public UI2DSprite UnPassedSp;
    public UI2DSprite HisMaxSp;
    public UI2DSprite TodayMaxSp;
    public void SetData(JdState _state, int _Num)
    {
        // The number is placed into the wave text as given; for example, 3 gives the third-wave
        // label.
        GuanKaLabel.text = "第" + _Num.ToString() + "波";
        // Each case sets all four sprites explicitly, so a reused entry never keeps a sprite from
        // its previous state. A JdState value without a case leaves the sprites as they were.
        switch (_state)
        {
            case JdState.Passed:
                {
                    PassedSp.gameObject.SetActive(true);
                    UnPassedSp.gameObject.SetActive(false);
                    HisMaxSp.gameObject.SetActive(false);
                    TodayMaxSp.gameObject.SetActive(false);
                }
                break;
            case JdState.UnPassed:
                {
                    PassedSp.gameObject.SetActive(false);
                    UnPassedSp.gameObject.SetActive(true);
                    HisMaxSp.gameObject.SetActive(false);
                    TodayMaxSp.gameObject.SetActive(false);
                }
                break;
            case JdState.HisMax:
                {
                    PassedSp.gameObject.SetActive(false);
                    UnPassedSp.gameObject.SetActive(false);
                    HisMaxSp.gameObject.SetActive(true);
                    TodayMaxSp.gameObject.SetActive(false);
                }
                break;
            case JdState.TodayMax:
                {
                    PassedSp.gameObject.SetActive(false);
                    UnPassedSp.gameObject.SetActive(false);
                    HisMaxSp.gameObject.SetActive(false);
                    TodayMaxSp.gameObject.SetActive(true);
                }
                break;
        }
    }
}
