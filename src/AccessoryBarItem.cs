/*
 * A UI row that shows one accessory's name with a quality colour, a progress text and an icon, in
 * one of two modes. InitRefine compares the refine level reached from current experience with a
 * target level and fills the slider. InitJueXing shows awakening star and grade text and hides the
 * slider. Both store the save data in _info, then spawn an icon under ItemRoot.
 */
using UnityEngine;

public class AccessoryBarItem : MonoBehaviour
{
	public UILabel ItemNaneLabel;
	public UISlider ItemSlider;
	public UILabel ProcessLabel;
	public Transform ItemRoot;
	
	AccessorySavaInfo _info;
	public void InitRefine(AccessorySavaInfo _data, int _targetLevel)
	{
		_info = _data;
		
		// Despite its name, the denominator is the target level, so both sides of the ratio are
		// levels.
		int TotalExp = _targetLevel;
		int UsedExp = Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_info.CurExp, _info.AccessoryID);
		ProcessLabel.text = UsedExp.ToString() + "/" + TotalExp.ToString();
		// The float cast keeps the ratio fractional: level 3 of target 10 shows "3/10" and a
		// slider value of 0.3 rather than integer 0.
		ItemSlider.value = (float)UsedExp / TotalExp;
		ItemNaneLabel.text = Ex.GetObject(DataManager.NewItemData,DataManager.GetAccessoryDataById(_info.AccessoryID).ItemId).Name;
		// Only four qualities set a colour; any other value leaves the label's current colour
		// unchanged.
		switch((QUALITY_EMUM)Ex.GetObject(DataManager.NewItemData,DataManager.GetAccessoryDataById(_info.AccessoryID).ItemId).ItemQuality)
		{
		case QUALITY_EMUM.QUALITY_GREEN:
			ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_GREEN);
			break;
		case QUALITY_EMUM.QUALITY_BLUE:
			ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_BLUE);
			break;
		case QUALITY_EMUM.QUALITY_PUREPLE:
			ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_PUREPLE);
			break;
		case QUALITY_EMUM.QUALITY_ORANGE:
			ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
			break;
		}
		AccessoryItem _AccItem;
		_AccItem = Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
		_AccItem.m_alignment = AlignMentType.OnlyPic;
		// With its collider off, the icon receives no touches and acts only as a picture.
		_AccItem.Collider2D.enabled = false;
		// Local position and scale are set after parenting so they are relative to ItemRoot; each
		// call adds another icon there.
		_AccItem.transform.parent = ItemRoot;
		_AccItem.transform.localPosition = Vector3.zero;
		_AccItem.transform.localScale = Vector3.one*1.5f;
		_AccItem.Init(_info,Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_info.CurExp, _info.AccessoryID),false,false,false);

	}
	public void InitJueXing(AccessorySavaInfo _data, int _targetLevel)
	{
		_info = _data;
		AccessoryData _accessoryData = DataManager.GetAccessoryDataById(_data.AccessoryID);
		AccessoryAwakeData _awakeData = DataManager.GetAccessoryAwakeDataByStar(_data.AwakeLevel);
		// Levels pack stars in the tens digit and grade in the units digit, so 23 reads as 2
		// stars, grade 3.
		string strLevelNow = _targetLevel/10 + "星" + _targetLevel%10 + "品";
		string strLevelBefore = _awakeData.StarGrade/10 + "星" + _awakeData.StarGrade%10 + "品";
		// A star grade of 0 replaces the before/after text with a fixed left-aligned message,
		// though both strings are still built.
		if (_accessoryData.StarGrade == 0)
        {
			ProcessLabel.text = "不可觉醒";
            ProcessLabel.alignment = NGUIText.Alignment.Left;
		}else
        {
			ProcessLabel.text = strLevelBefore + "/" + strLevelNow;
        }
		
		ItemSlider.gameObject.SetActive(false);
		ItemNaneLabel.text = Ex.GetObject(DataManager.NewItemData, DataManager.GetAccessoryDataById(_info.AccessoryID).ItemId).Name;
		switch ((QUALITY_EMUM)Ex.GetObject(DataManager.NewItemData, DataManager.GetAccessoryDataById(_info.AccessoryID).ItemId).ItemQuality)
		{
			case QUALITY_EMUM.QUALITY_GREEN:
				ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_GREEN);
				break;
			case QUALITY_EMUM.QUALITY_BLUE:
				ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_BLUE);
				break;
			case QUALITY_EMUM.QUALITY_PUREPLE:
				ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_PUREPLE);
				break;
			case QUALITY_EMUM.QUALITY_ORANGE:
				ItemNaneLabel.color = Common.GetQualityColor(QUALITY_EMUM.QUALITY_ORANGE);
				break;
		}
		AccessoryItem _AccItem;
		_AccItem = Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
		_AccItem.m_alignment = AlignMentType.OnlyPic;
		_AccItem.Collider2D.enabled = false;
		_AccItem.transform.parent = ItemRoot;
		_AccItem.transform.localPosition = Vector3.zero;
		_AccItem.transform.localScale = Vector3.one * 1.5f;
		_AccItem.Init(_info, Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)_info.CurExp, _info.AccessoryID), false, false, false);

	}
}
