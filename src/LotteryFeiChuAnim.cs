/*
 * Adds card, panel, move and centre anchor references to the base animation driver.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 飞出后点击之前的动画
/// </summary>
public class LotteryFeiChuAnim : LotteryAnim
{
	public Transform MovePos;
	public Transform CenterPos;
	
	public List<UIPanel> CardPanelPos;
	public List<Transform> CardPos;
}
