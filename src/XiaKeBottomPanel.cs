/*
 * Shows the attack, defence and health bonus totals from ProxyUser.CalculateAllCardsValue as "+"
 * labels. On request it opens an instruction panel that reads the same values as percentages of
 * the base stats for the user's level. RefreshBottomInfo caches the bonus vector and
 * RefreshADHInfo reuses it, so the panel shows figures from the last bottom refresh, not a new
 * calculation.
 */
using UnityEngine;
using System.Collections.Generic;

public class XiaKeBottomPanel : MonoBehaviour
{
#region Variables
	//提升动画
	public UILabel AddAttack;
    public UILabel AddDefence;
    public UILabel AddHealth;
	//提升特效
	public List<Animation> Fxs;

	//计算结果
	private Vector3 _RateResult;

	//属性说明
	public UILabel BaseAttLbl;
	public UILabel RateAttLbl;
	public UILabel TotalAttLbl;
	public UILabel BaseDefLbl;
	public UILabel RateDefLbl;
	public UILabel TotalDefLbl;
	public UILabel BaseHpLbl;
	public UILabel RateHpLbl;
	public UILabel TotalHpLbl;
	//属性说明面板
	public GameObject InstructionPanelRoot;
#endregion
#region Functions
	//初始化
	public void Init(HudXiaKe manager)
	{
		//提升特效
		foreach (var item in Fxs)
		{
			// Effects start hidden. PlayImprovementFx turns each one back on before playing it.
			item.gameObject.SetActive(false);
		}
		UpdateUI();
		InstructionPanelRoot.SetActive(false);
	}
	//刷新界面
	public void UpdateUI()
	{
		//更新BottomInfo面板
		RefreshBottomInfo();
	}
	//刷新BottomInfo面板
	public void RefreshBottomInfo()
	{
		// Cached in _RateResult for RefreshADHInfo. Until this runs, which Init does through
		// UpdateUI, the cached vector is zero.
		_RateResult = ProxyUser.Instance.CalculateAllCardsValue();
		// The cast drops any fraction, so 12.7 is formatted as 12.
		AddAttack.text = "+" + Common.GetEasyNumStr((int)_RateResult.x);
		AddDefence.text = "+" + Common.GetEasyNumStr((int)_RateResult.y);
		AddHealth.text = "+" + Common.GetEasyNumStr((int)_RateResult.z);
	}
	//播放UP数字变化特效
	public void PlayImprovementFx()
	{
		foreach (var item in Fxs)
		{
			item.gameObject.SetActive(true);
			item.Play();
		}
	}
	//打开属性说明界面
	public void Invoke_XiaKeInstruction()
	{
		RefreshADHInfo();
		InstructionPanelRoot.SetActive(true);
	}
	//刷新ADH数值面板
	public void RefreshADHInfo()
	{
		Vector3 _baseADH = Vector3.zero;
		// Base stats come from the level table row keyed by the user's current level.
		var _userLeveData = Ex.GetObject(DataManager.UserLevelData, ProxyUser.Instance.RecLogin.UserInfo.Lv);
		_baseADH = new Vector3(_userLeveData.BaseAttack, _userLeveData.BaseDefence, _userLeveData.BaseHealth);
		BaseAttLbl.text = _baseADH.x.ToString();
		BaseDefLbl.text = _baseADH.y.ToString();
		BaseHpLbl.text = _baseADH.z.ToString();
		RateAttLbl.text = _RateResult.x.ToString() + "%";
		RateDefLbl.text = _RateResult.y.ToString() + "%";
		RateHpLbl.text = _RateResult.z.ToString() + "%";
		// The total is the base scaled by the percentage and rounded to the nearest int. For
		// example, base 200 at 150 gives 200*150/100 = 300.
		TotalAttLbl.text = (Mathf.RoundToInt(_baseADH.x * _RateResult.x / 100)).ToString();
		TotalDefLbl.text = Mathf.RoundToInt(_baseADH.y * _RateResult.y / 100).ToString();
		TotalHpLbl.text = Mathf.RoundToInt(_baseADH.z * _RateResult.z / 100).ToString();
	}
	//关闭属性说明面板
	public void Invoke_CloseInstruction()
	{
		InstructionPanelRoot.SetActive(false);
	}
#endregion
}
