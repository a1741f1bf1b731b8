/*
 * Base state for a skill button's readiness. It holds a current and maximum value and derives from
 * them a rate and a cooldown flag. Subclasses drive the value through ChangeCurValue and repaint
 * in UpdateDisplay. The base UpdateDisplay tells the BattleSkillBtn once each time the skill
 * becomes usable.
 */
using UnityEngine;
using PG;
using DG.Tweening;
public class SkillBtnBehaviorBase
{
	protected float _rate;
	protected float _curValue;
	protected float _maxValue;
	protected bool _coolDown = false;
	protected BattleSkillBtn _managerUI;
	protected SkillData _skillData;
	public int RandomSeed;
	/// <summary>
	/// Edge flag: NotifySkillCanUse fires once per switch from cooling to ready, and the flag is
	/// cleared again while cooling.
	/// </summary>
	private bool _notifyCoolDownFalse = false;
	/// <summary>
	/// While false, ChangeCurValue pins the value to zero.
	/// </summary>
	private bool _enable = true;

	/// <summary>
	/// 当前值
	/// </summary>
	public float CurValue
	{
		get
		{
			return _curValue;
		}
		set
		{
			_curValue = value;
		}
	}

	/// <summary>
	/// 最大值
	/// </summary>
	public float MaxValue
	{
		get
		{
			return _maxValue;
		}
	}

	// 是否处于冷却中
	public bool CoolDown
	{
		get
		{
			return _coolDown;
		}
	}

	public BattleSkillBtn ManagerUI
	{
		get
		{
			return _managerUI;
		}
		set
		{
			_managerUI = value;
		}
	}

	public SkillData SkillData{
		get{
			return _skillData;
		}
	}

	public void SetEnable(bool enable){
		_enable = enable;
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public virtual void Init(SkillData skillData, bool reset = false)
	{	
		_skillData = skillData;
		if (FightManager.Instance.CurFightMode != null) {
			// The fight mode may adjust the cooldown; without a mode the skill data's raw CoolDown
			// is used.
			_maxValue = FightManager.Instance.CurFightMode.GetSkillDataCoolDown (skillData);
		} else {
			_maxValue = skillData.CoolDown;
		}
		_notifyCoolDownFalse = false;
		// The integer overload excludes the upper bound, so the seed is 0 to 9999.
		RandomSeed = Random.Range(0, 10000);
	}

	public virtual void Update(){
	}

	/// <summary>
	/// 更新UI
	/// </summary>
	public virtual void UpdateUI(){
		if (_managerUI == null) {
			return;
		}
	}

	/// <summary>
	/// 被触发
	/// </summary>
	public virtual void OnTriggerSkill()
	{
	}

	/// <summary>
	/// 触发技能成功
	/// </summary>
	public virtual void TriggerSkillSuccess(float needCD = -1)
	{
	}

	/// <summary>
	/// 设置管理器
	/// </summary>
	public virtual void SetManagerUI(BattleSkillBtn managerUI)
	{
		_managerUI = managerUI;
	}

	/// <summary>
	/// 改变现在的强度
	/// </summary>
	public virtual void ChangeCurValue(float value){
		if (!_enable) {
			_curValue = 0f;
			return;
		}
		_curValue = value;
		// Values above the maximum are clamped, so 12 against a maximum of 10 stores 10.
		if (_curValue > _maxValue) {
			_curValue = _maxValue;
		}
	}
		
	/// <summary>
	/// 更新显示的信息
	/// </summary>
	public virtual void UpdateDisplay()
	{
		// A zero maximum counts as rate 1, which means ready at once.
		if (_maxValue != 0)
			_rate = _curValue / _maxValue;
		else
			_rate = 1;
		
		// Example: current 3, maximum 10 gives rate 0.3, so the skill is cooling; 10 of 10 gives
		// rate 1, so it is ready.
		if (_rate >= 1) {
			_coolDown = false;
		} else {
			_coolDown = true;
		}

		if (!_coolDown) {
			if (!_notifyCoolDownFalse && _managerUI != null) {
				_notifyCoolDownFalse = true;
				_managerUI.NotifySkillCanUse ();
			}
		} else {
			_notifyCoolDownFalse = false;
		}
	}

	/// <summary>
	/// 冷却时间结束
	/// </summary>
	public virtual void CoolDownOver()
	{
	}

}
