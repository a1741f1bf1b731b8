/*
 * Popup that lists a stage's three star conditions, each shown as the name of a
 * LevelStarConditionChineseType value.
 */
using UnityEngine;

public class EliteLevelConditionPanel : MonoBehaviour
{
	public UILabel Condition_1;
	public UILabel Condition_2;
	public UILabel Condition_3;
	
	private HudEliteLevel _manager;
	
	/// <summary>
	/// Reads indices 0 to 2, so a shorter array throws. A null array leaves the old labels as they
	/// are.
	/// </summary>
	public void Init(int []conditions)
	{
		if(conditions != null)
		{
			Condition_1.text = ((LevelStarConditionChineseType)conditions[0]).ToString();
			Condition_2.text = ((LevelStarConditionChineseType)conditions[1]).ToString();
			Condition_3.text = ((LevelStarConditionChineseType)conditions[2]).ToString();
		}
	}
	
	public void Invoke_Close()
	{
		this.gameObject.SetActive(false);
	}
}
