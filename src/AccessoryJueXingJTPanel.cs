/*
 * Fills a panel that compares the current and next awakening-mastery tier of the equipped
 * accessories. SetData reads the equipped list and the current level from ProxyAccessoryUser, then
 * looks up the MartialData rows for this tier and the next one. It writes their stats through
 * SetString and sorts the list by accessory type. Last, it rebuilds a grid of AccessoryBarItem
 * children, each given the target grade. ClosePanel only hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class AccessoryJueXingJTPanel : MonoBehaviour
{
	private int CurLevel;

	public Transform ItemRoot;

	public UILabel Title;

	public UILabel CurLabel;

	public UILabel NextLabel;

	public UILabel Tip;

	public UILabel CurAttackLabel;

	public UILabel NextAttackLabel;

	public UILabel CurDefanseLabel;

	public UILabel NextDefanseLabel;

	public UILabel CurHealthLabel;

	public UILabel NextHealthLabel;

	public UILabel CurReduceLabel;

	public UILabel NextReduceLabel;

	private const string defaultAttrStr = "--";

	public void SetData()
	{
		List<AccessorySavaInfo> equipAccessorysData = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
		this.CurLevel = Singleton<ProxyAccessoryUser>.Instance.GetCurJueXingGongMinLevel(equipAccessorysData);
		// The shown level number is a row Id modulo this count. For example, Id 13 with a count of
		// 10 shows level 3.
		int count = DataManager.GetMartialDataByType(MartialType.JingLian).Count;
		int targetGrade = 0;
		if (this.CurLevel == 0)
		{
			// At level 0 every current stat is shown as "0". The next tier is the row whose Id is
			// one above the level-0 row.
			MartialData martialDataById = DataManager.GetMartialDataById(DataManager.GetMartialDataByLevel(this.CurLevel, MartialType.JueXing).Id + 1);
			this.SetString("0", "0", "0", martialDataById.AttackAdd.ToString(), martialDataById.DefenceAdd.ToString(), martialDataById.HealthAdd.ToString(), "0", martialDataById.DamageReduce.ToString());
			this.NextLabel.text = "觉醒精通" + (martialDataById.Id % count).ToString() + "级";
			// MartislGrade packs two digits. For example, grade 23 becomes 2 星 (23 / 10) and 3 品
			// (23 % 10).
			this.Tip.text = "(全部装备觉醒到" + (martialDataById.MartislGrade / 10).ToString() + "星" + (martialDataById.MartislGrade % 10).ToString() + "品)";
			targetGrade = martialDataById.MartislGrade;
		}
		else
		{
			MartialData martialDataByLevel = DataManager.GetMartialDataByLevel(this.CurLevel, MartialType.JueXing);
			// When the level equals the configured maximum, the next-tier columns and the next
			// label show "--".
			if (this.CurLevel == (int)Common.GetStaticData(StaticDataEnum.ACCESSORY_AWAKE_LEVEL))
			{
				this.SetString(martialDataByLevel.AttackAdd.ToString(), martialDataByLevel.DefenceAdd.ToString(), martialDataByLevel.HealthAdd.ToString(), "--", "--", "--", martialDataByLevel.DamageReduce.ToString(), "--");
				this.NextLabel.text = "--";
				this.Tip.text = " ";
				targetGrade = this.CurLevel;
			}
			else
			{
				MartialData martialDataById = DataManager.GetMartialDataById(DataManager.GetMartialDataByLevel(this.CurLevel, MartialType.JueXing).Id + 1);
				this.SetString(martialDataByLevel.AttackAdd.ToString(), martialDataByLevel.DefenceAdd.ToString(), martialDataByLevel.HealthAdd.ToString(), martialDataById.AttackAdd.ToString(), martialDataById.DefenceAdd.ToString(), martialDataById.HealthAdd.ToString(), martialDataByLevel.DamageReduce.ToString(), martialDataById.DamageReduce.ToString());
				this.NextLabel.text = "觉醒精通" + (martialDataById.Id % count).ToString() + "级";
				this.Tip.text = "(全部装备觉醒到" + (martialDataById.MartislGrade / 10).ToString() + "星" + (martialDataById.MartislGrade % 10).ToString() + "品)";
				targetGrade = martialDataById.MartislGrade;
			}
		}
		this.Title.text = "觉醒精通" + (DataManager.GetMartialDataByLevel(this.CurLevel, MartialType.JueXing).Id % count).ToString() + "级";
		this.CurLabel.text = "觉醒精通" + (DataManager.GetMartialDataByLevel(this.CurLevel, MartialType.JueXing).Id % count).ToString() + "级";
		// The list is sorted in place, so the bars below are created in type order.
		this.OrderInfoList(equipAccessorysData);
		// Old bars are removed first, so repeated SetData calls do not stack items.
		this.ItemRoot.DestroyAllChild();
		for (int i = 0; i < equipAccessorysData.Count; i++)
		{
			AccessoryBarItem accessoryBarItem = UnityEngine.Object.Instantiate<AccessoryBarItem>(PrefabLoader.Instance.AccessoryBarPrefab);
			accessoryBarItem.transform.parent = this.ItemRoot;
			// Bars form three columns, 215.5 apart, with rows 86 lower each time. For example, i =
			// 4 gives column 1 and row 1, at (215.5, -86).
			accessoryBarItem.transform.localPosition = new Vector3((i % 3) * 215.5f, (float)(-(float)(i / 3)) * 86f, 0f);
			accessoryBarItem.transform.localScale = Vector3.one * 1f;
			accessoryBarItem.InitJueXing(equipAccessorysData[i], targetGrade);
		}
	}

	private void SetString(string curAtk, string curDfs, string curHth, string nextAtk, string nextDfs, string nextHth, string curReduce, string nextReduce)
	{
		this.CurAttackLabel.text = curAtk;
		this.CurDefanseLabel.text = curDfs;
		this.CurHealthLabel.text = curHth;
		this.NextAttackLabel.text = nextAtk;
		this.NextDefanseLabel.text = nextDfs;
		this.NextHealthLabel.text = nextHth;
		// A "--" value passes through unchanged, and any other value gets a "%" suffix.
		this.CurReduceLabel.text = ((!curReduce.Equals("--")) ? (curReduce + "%") : "--");
		this.NextReduceLabel.text = ((!nextReduce.Equals("--")) ? (nextReduce + "%") : "--");
	}

	/// <summary>
	/// The list is sorted ascending by AccessoryType. For each i, it scans from i to the end and
	/// swaps in any smaller type it finds. The type is looked up again at each step, and equal
	/// types may change order.
	/// </summary>
	private void OrderInfoList(List<AccessorySavaInfo> _list)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			AccessoryType minType = DataManager.GetAccessoryDataById(_list[i].AccessoryID).AccessoryType;
			for (int j = i; j < _list.Count; j++)
			{
				AccessoryType otherType = DataManager.GetAccessoryDataById(_list[j].AccessoryID).AccessoryType;
				if (minType > otherType)
				{
					AccessorySavaInfo value = _list[i];
					_list[i] = _list[j];
					_list[j] = value;
					minType = otherType;
				}
			}
		}
	}

	public void ClosePanel()
	{
		// The panel is only deactivated. Its bars stay until the next SetData call clears them.
		base.gameObject.SetActive(false);
	}
}
