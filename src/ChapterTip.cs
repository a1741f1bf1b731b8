/*
 * Shows or hides the object carrying the alpha tween when SetPlay is called.
 */
using UnityEngine;
using PG;

/// <summary>
/// 章节提示
/// </summary>
public class ChapterTip : MonoBehaviour {

    public TweenAlpha TweenAlpha;

    public void Init(int chapterId)
    {
        
    }

    public void SetPlay(bool isPlay)
    {
        TweenAlpha.gameObject.SetActive(isPlay);
    }
}
