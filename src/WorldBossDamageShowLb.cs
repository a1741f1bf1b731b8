/*
 * Floating damage label for one player. SetData fills in the name and damage and plays a scale-in
 * tween. When that tween ends, a timer waits the exit time; then alpha and position tweens fade
 * the label out while it drifts up, and it deactivates at the end. OnExit stops a running timer
 * and hides the label at once.
 */
using UnityEngine;
public class WorldBossDamageShowLb : MonoBehaviour {
    public UILabel m_ShowNameLb;
    public UILabel m_ShowDamageLb;
    public TweenPosition m_TweenPos;
    public TweenScale m_TweenScale;
    public TweenAlpha m_TweenAlpha;

    private EventDelegate _callBack;
    private NewTimer _timer;
    /// <summary>
    /// Seconds the label stays after the scale-in ends; SetData replaces it on every call.
    /// </summary>
    private float _exitTime = 2f;
    private void Awake()
    {
        
        _callBack = new EventDelegate(_delayDisappear);
        // One timer is taken in Awake and reused for every show.
        _timer = TimerMgr.Instance.GetNewTimer();
    }
    public void SetData(string userName, long userDamage, float exitTime)
    {
        gameObject.SetActive(true);
        m_ShowNameLb.text = userName;
        m_ShowDamageLb.text ="造成伤害"+ userDamage.ToString();
        _exitTime = exitTime;
        ShowAnim();
    }
    public void DisShow()
    {
        m_ShowNameLb.text = string.Empty;
        m_ShowDamageLb.text = string.Empty;
    }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.F))
        {
            ShowAnim();
        }
    }
    public void ShowAnim()
    {
        Reset();
        // Each show starts at x 0 and a random y from -30 to 19.
        transform.localPosition = new Vector3(0, Random.Range(-30, 20), 0);
        m_TweenScale.SetOnFinished(_callBack);
        m_TweenScale.PlayForward();
    }
    /// <summary>
    /// 延时消失
    /// </summary>
    private void _delayDisappear()
    {
        // Starts the wait; _disappear runs when it ends.
        _timer.Init(_exitTime, null, _disappear);
        _timer.TimerStart();
    }
    private void _disappear()
    {
        m_TweenAlpha.PlayForward();
        m_TweenPos.from = transform.localPosition;
        // Drifts up by a random 0 to 149 units from the current position.
        m_TweenPos.to = m_TweenPos.from + new Vector3(0, Random.Range(0, 150), 0);
        m_TweenPos.SetOnFinished(new EventDelegate(()=> {
            gameObject.SetActive(false);
        }));
        m_TweenPos.PlayForward();
    }
    public void Reset()
    {
        if (m_TweenPos != null)
        {
            m_TweenPos.ResetToBeginning();
        }
        if (m_TweenScale != null)
        {
            m_TweenScale.ResetToBeginning();
        }
        if (m_TweenAlpha != null)
        {
            m_TweenAlpha.ResetToBeginning();
        }
    }
    public void OnExit()
    {
        if (_timer !=null && _timer.IsUsing)
        {
            // Ends the pending wait so _disappear does not run after the label is hidden.
            _timer.EndEmergency();
            _timer.IsLocked = false;
        }
        gameObject.SetActive(false);
    }
}
