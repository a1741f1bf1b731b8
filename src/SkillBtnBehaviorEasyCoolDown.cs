/*
 * Time-based cooldown for a skill button. UpdateUI starts a linear DOTween that feeds
 * ChangeCurValue from the current value up to the maximum, at one unit per second. Every tween
 * step calls UpdateDisplay, which draws the radial mask and the seconds still left.
 * TriggerSkillSuccess drops the value and restarts the tween.
 */
using UnityEngine;
using DG.Tweening;
public class SkillBtnBehaviorEasyCoolDown : SkillBtnBehaviorBase {
	private Tweener _tweener;
	public override void Init (SkillData skillData, bool reset = false)
	{
		base.Init (skillData, reset);
		if (reset) {
			// With reset the skill starts fully charged, so the button is usable immediately.
			_curValue = _maxValue;
		}
		UpdateUI ();
	}


	public override void SetManagerUI(BattleSkillBtn managerUI)
	{
		base.SetManagerUI(managerUI);

		if(_managerUI != null){
			_managerUI.cooldownmask.fillDirection = UIBasicSprite.FillDirection.Radial360;
		}
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

   		if(_tweener != null){
			// The old tween is killed so two tweens never write the value at once.
			_tweener.Kill(false);
		}

		if(_maxValue == _curValue)	//满状态
		{
			ChangeCurValue(_curValue);
			UpdateDisplay();
		}else {
			// The duration equals the missing amount, so current 2 and maximum 8 run for 6
			// seconds. Completion calls CoolDownOver for a final repaint.
			_tweener = DOTween.To(ChangeCurValue,_curValue,_maxValue,(_maxValue - _curValue)).SetEase(Ease.Linear).OnUpdate(UpdateDisplay).OnComplete(CoolDownOver);
		}
	}

	/// <summary>
	/// 触发技能成功
	/// </summary>
	public override void TriggerSkillSuccess(float needCD = -1)
	{
		base.TriggerSkillSuccess(-1);
		float cdValue = 0;
		if (needCD != -1) {
			// The default -1 restarts from zero, a full cooldown. Otherwise needCD is the time
			// left: maximum 10 with needCD 4 starts at 6, and needCD above the maximum clamps to
			// 0.
			cdValue = Mathf.Max(0, MaxValue - needCD);
		}
		_curValue = cdValue;
		UpdateUI();
	}

	/// <summary>
	/// 更新显示的信息
	/// </summary>
	public override void UpdateDisplay()
	{
		base.UpdateDisplay();

		if(_managerUI != null){
			// The icon is darkened while cooling, and also while the manager is disabled even if
			// the skill is ready.
			if(_coolDown || !_managerUI.Enable){
				_managerUI.IconTexture.color = Color.black;
				_managerUI.cooldownmask.transform.localPosition = Vector3.zero;
                _managerUI.cooltime.transform.localPosition = Vector3.zero; ;
				// The mask covers the missing share: rate 0.3 gives fill 0.7.
				_managerUI.cooldownmask.fillAmount = 1-_rate;
                // Remaining whole seconds plus one, so 2.4 seconds left shows "3".
                _managerUI.cooltime.text = ((int)(_maxValue - _curValue) + 1).ToString();
	            if (_managerUI.FxCD != null)
	            {
	                // Hidden by moving it far off screen rather than by deactivating it.
	                _managerUI.FxCD.transform.localPosition = new Vector3(100000f, 0f, 0f);
	                if (_managerUI.FxCDTweenAlpha != null)
	                {
	                    _managerUI.FxCDTweenAlpha.DOKill(false);
	                    _managerUI.FxCDTweenAlpha.enabled = false;
	                }
	            }
			}else{
				_managerUI.IconTexture.color = Color.white;
				_managerUI.cooldownmask.color = new Color(1f/255f, 1f/255f, 1f/255f, 128f/255f);
                _managerUI.cooldownmask.transform.localPosition = new Vector3(100000f, 0f, 0f);
                _managerUI.cooltime.transform.localPosition = new Vector3(100000f, 0f, 0f);
			}
		}
	}

	public override void CoolDownOver()
	{
        base.CoolDownOver();
        UpdateDisplay();
    }
}
