/*
 * One happiness reward box. SetData records whether the reward was received and whether the
 * lover's happiness reaches its threshold. Invoke_Get plays the opening animation and sound only
 * when the lover is unlocked, the reward is unreceived and the threshold is reached. TriggerGet
 * sends the claim request.
 */
using UnityEngine;

public class LoveHappinessRewardItem : MonoBehaviour
{
    public UILabel HappinessLbl;
    public TransformShake TransformShake;
    public LoveBoxAnim OpenBoxAnim;
    public UIPlaySound OpenSound;
    private bool _getted;

    public bool Getted { get { return _getted; } }

    private bool _conditionPass;

    public bool ConditionPass { get { return _conditionPass; } }

    private HappinessData _data;

    public ParticleSystem ConditionPassFx;

    public void SetData(bool getted, HappinessData data)
    {
        _getted = getted;
        _data = data;
        // Checked against the live happiness in user info, not the value the panel was given.
        if(ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_data.LoveId].Happiness >= _data.MinHappiness)
        {
            _conditionPass = true;
        }
        else
        {
            _conditionPass = false;
        }
        OpenBoxAnim.Init(this);
        
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (!_conditionPass)
        {
            // A box below its threshold has its shake stopped.
            TransformShake.Stop();
        }

        HappinessLbl.text = _data.MinHappiness.ToString();
    }

    public void Invoke_Get()
    {
        if(!Common.UnlockLover(_data.LoveId))
        {
            return;
        }
        if (_getted)
            return;
        if (!_conditionPass)
            return;
        OpenBoxAnim.Animator.Play("Open");
        OpenSound.Play();
    }

    public void TriggerGet()
    {
        // Invoke_Get itself sends nothing; the request goes out only when this method is called.
        ProxyUser.Instance.ReqRecLoveHappinessReward(_data.LoveId, _data.Id);
    }
}
