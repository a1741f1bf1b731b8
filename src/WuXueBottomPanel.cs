/*
 * Shows the total attack, defence and health bonus from all skills, and plays the improvement
 * effects on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class WuXueBottomPanel : MonoBehaviour
{
	public UILabel TotalAddAttack;
	public UILabel TotalAddDefence;
	public UILabel TotalAddHealth;
	public List<Animation> Fxs;
	public Vector3 TotalAddValue;

	public void Init(HudWuXue manager)
	{
		foreach (var item in Fxs)
		{
			item.gameObject.SetActive(false);
		}

		UpdateUI();
	}

	public void UpdateUI()
	{
		// x, y and z hold attack, defence and health. The casts to int drop fractions before
		// formatting.
		TotalAddValue = ProxyUser.Instance.CalculateAllWuGongsValue();
		TotalAddAttack.text = "+" + Common.GetEasyNumStr((int)TotalAddValue.x);
		TotalAddDefence.text = "+" + Common.GetEasyNumStr((int)TotalAddValue.y);
		TotalAddHealth.text = "+" + Common.GetEasyNumStr((int)TotalAddValue.z);
	}

	public void PlayImprovementFx()
	{
		foreach (var item in Fxs)
		{
			item.gameObject.SetActive(true);
			item.Play();
		}
	}
}
