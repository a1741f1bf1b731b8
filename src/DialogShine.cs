/*
 * Bobs the object up and down without end: Start fixes targets _distance above and below its
 * starting local Y, and PlayAnim and PlayAnimCallback each tween linearly to one target, starting
 * the other when done.
 */
using UnityEngine;
using DG.Tweening;

public class DialogShine : MonoBehaviour
{
    public float _animDuration;
    public float _distance;

    private float _startPosY;
    private float _endPosY;

    public bool AutoPlay = true;

    // Use this for initialization
    void Start()
    {
        // Targets are captured once, so the motion stays centred on the position at Start.
        _startPosY = this.gameObject.transform.localPosition.y + _distance;
        _endPosY = this.gameObject.transform.localPosition.y - _distance;
        if (AutoPlay)
        {
            PlayAnim();
        }
    }

    public void PlayAnim()
    {
        transform.DOLocalMoveY(_startPosY,_animDuration).SetEase(Ease.Linear).OnComplete(PlayAnimCallback);
    }

    public void PlayAnimCallback()
    {
        transform.DOLocalMoveY(_endPosY,_animDuration).SetEase(Ease.Linear).OnComplete(PlayAnim); 
    }
}
