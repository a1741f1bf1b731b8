/*
 * Energy-charge skill button: its value is pushed in from outside through ChangeCurValue, not by a
 * timer. UpdateUI just repaints, and UpdateDisplay fills a vertical mask in proportion to the
 * charge.
 */
using UnityEngine;
using DG.Tweening;
public class SkillBtnBehaviorReserveEnergy : SkillBtnBehaviorBase {
	public override void Init (SkillData skillData, bool reset = false)
	{
		base.Init (skillData, reset);
		if (reset) {
			// With reset the energy starts empty.
			_curValue = 0;
		}
		UpdateUI ();
	}


	public override void SetManagerUI(BattleSkillBtn managerUI)
	{
		base.SetManagerUI(managerUI);

		if(_managerUI != null){
			_managerUI.cooldownmask.fillDirection = UIBasicSprite.FillDirection.Vertical;
			// The seconds label is moved off screen because this button shows no countdown.
			_managerUI.cooltime.transform.localPosition = new Vector3(100000f,0f,0f);
		}
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		UpdateDisplay();
	}

	/// <summary>
	/// 触发技能成功
	/// </summary>
	public override void TriggerSkillSuccess(float needCD = -1)
	{
		base.TriggerSkillSuccess(-1);
		_coolDown = true;
		UpdateUI();
	}

	/// <summary>
	/// 更新显示的信息
	/// </summary>
	public override void UpdateDisplay()
	{
		// The base call recomputes _coolDown from the rate, so readiness follows the current
		// charge.
		base.UpdateDisplay();

		if(_managerUI != null){

			// The fill equals the charge ratio: 6 of 10 gives 0.6.
			_managerUI.cooldownmask.fillAmount = _rate;
			if(_coolDown){
				_managerUI.cooldownmask.transform.localPosition = Vector3.zero;
				_managerUI.cooldownmask.color = new Color(1f, 0f, 0f, 1f);
				_managerUI.IconTexture.color = Color.black;
                if(_managerUI.UtrlSkillCDRoot != null)
				    _managerUI.UtrlSkillCDRoot.transform.localPosition = new Vector3(10000f, 0f, 0f);
				
			}else{
					_managerUI.IconTexture.color = Color.white;
					_managerUI.cooldownmask.transform.localPosition = new Vector3(10000f, 0f, 0f);
                if(_managerUI.UtrlSkillCDRoot != null)
				    _managerUI.UtrlSkillCDRoot.transform.localPosition = Vector3.zero;

					// The clip plays on every repaint made while the skill is ready, not only on
					// the first.
					if (_managerUI.SoundClip != null) {
						_managerUI.SoundClip.Play();
					}
			}
		}
	}
}
