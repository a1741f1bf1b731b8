/*
 * Owns the scrolling skill list. It creates one item per configured skill, sorts them and keeps
 * centring inside the list's ends. Up and down buttons jump three items and are shown or hidden by
 * the centred position. Item names hold their list index as a string, which the centring callback
 * compares against.
 */
using UnityEngine;
using System.Collections.Generic;

public class WuXueLeftPanel : MonoBehaviour
{
	public List<WuXueItem> WuXueItems;
	public GameObject WuXueItemsGrid;
	public UIScrollView ScrollView;
	public UICenterOnChild UICenter;
	public GameObject UpBtn;
	public GameObject DownBtn;
	public GameObject UpJianBian;
	public GameObject DownJianBian;
	private Transform _target;

	public void Init(HudWuXue manager)
	{
		UICenter.onCenter = OnCenterCallback;
		UICenter.onFinished = OnCenterCompleteCallback;

		// Items are created only once, and later calls just refresh their data.
		if (WuXueItems == null || WuXueItems.Count == 0)
		{
			int index = 0;
			foreach (var item in DataManager.WuGongDataDict)
			{
				var obj = Instantiate(PrefabLoader.Instance.WuXueItemPrefab);
				if (ProxyUser.Instance.RecLogin.UserInfo.WuGong == null)
				{
					obj.SetData(item.Key, 0);
					obj.Init(ScrollView, RedPointType.武学_升级升阶);
				}
				else
				{
					bool hasWuGong = false;
					foreach (var wuGong in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
					{
						if (wuGong.Key / 100 == item.Key / 100)
						{
							obj.SetData(wuGong.Key, (int)wuGong.Value);
							obj.Init(ScrollView, RedPointType.武学_升级升阶);
							hasWuGong = true;
							break;
						}
					}
					if (!hasWuGong)
					{
						obj.SetData(item.Key, 0);
						obj.Init(ScrollView, RedPointType.武学_升级升阶);
					}
				}
				WuXueItems.Add(obj);
				index++;
			}
			WuXueItems.Sort((x, y) => { return x.WuGongData.ShowIndex.CompareTo(y.WuGongData.ShowIndex); });
			for (int i = 0; i < WuXueItems.Count; i++)
			{
				WuXueItems[i].transform.parent = WuXueItemsGrid.transform;
				WuXueItems[i].transform.localScale = new Vector3(1, 1, 1);
				// index equals the item count here, so every item gets the same y position until
				// Sort at the end of Init places them.
				WuXueItems[i].transform.localPosition = new Vector3(0, (index) * -96, 0);
				WuXueItems[i].name = i.ToString();
			}
			// Attaches guide button 301 to every item in group 1.
			AddGuideBtn(100, 301);
		}

		if (ProxyUser.Instance.RecLogin.UserInfo.WuGong != null)
		{
			for (int i = 0; i < WuXueItems.Count; i++)
			{
				foreach (var wuGong in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
				{
					if (wuGong.Key / 100 == (WuXueItems[i].WuGongData.Id) / 100)
					{
						WuXueItems[i].SetData(wuGong.Key, (int)wuGong.Value);
					}
				}
			}
		}

		Sort();
	}

	/// <summary>
	/// One pass partitions the items in order: equipped first, then owned, then items whose bag
	/// holds enough of the next step's second material, with the rest left in place. Each Insert
	/// shifts the current item one place right, so RemoveAt(i + 1) deletes that old copy. Example:
	/// [A,B,C] with C equipped becomes [C,A,B,C] and then [C,A,B].
	/// </summary>
	public void Sort()
	{
		int equipedIndex = 0;
		int hasWugIndex = 0;
		int hasMaterialsIndex = 0;
		for (int i = 0, length = WuXueItems.Count; i < length; i++)
		{
			if (ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Contains(WuXueItems[i].WuGongData.Id))
			{
				WuXueItems.Insert(equipedIndex, WuXueItems[i]);
				WuXueItems.RemoveAt(i + 1);
				// An equipped item also advances the later insert points, so those groups land
				// after it.
				equipedIndex++;
				hasWugIndex++;
				hasMaterialsIndex++;
			}
			else if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(WuXueItems[i].WuGongData.Id))
			{
				WuXueItems.Insert(hasWugIndex, WuXueItems[i]);
				WuXueItems.RemoveAt(i + 1);
				hasWugIndex++;
				hasMaterialsIndex++;
			}
			else
			{
				var data = DataManager.GetNextStepWuGongData(WuXueItems[i].WuGongData);
				if (data == null)
				{
					// With no next step, the item keeps its position.
					continue;
				}
				int hasNumber = 0;
				if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(data.UpgradeStepItemId2))
				{
					hasNumber = (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[data.UpgradeStepItemId2];
				}
				if (hasNumber >= data.UpgradeStepItemNumber2)
				{
					WuXueItems.Insert(hasMaterialsIndex, WuXueItems[i]);
					WuXueItems.RemoveAt(i + 1);
					hasMaterialsIndex++;
				}
			}
		}

		// Positions are 96 units apart, and each name is reset to the new index.
		for (int i = 0; i < WuXueItems.Count; i++)
		{
			WuXueItems[i].transform.localPosition = new Vector3(0, i * -96, 0);
			WuXueItems[i].name = i.ToString();
		}
	}

	public void OnSelectWuXue(int wuGongId)
	{
		for (int i = 0; i < WuXueItems.Count; i++)
		{
			// Every item in the selected group gets the selected id and turns on its highlight.
			if (wuGongId / 100 * 100 == WuXueItems[i].WuGongData.Id / 100 * 100)
			{
				WuXueItems[i].SetData(wuGongId, -1);
				WuXueItems[i].SelectFxObj.gameObject.SetActive(true);
			}
			else
			{
				WuXueItems[i].SelectFxObj.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateUI()
	{
		Sort();
		for (int i = 0; i < WuXueItems.Count; i++)
		{
			WuXueItems[i].UpdateUI();
		}
	}

	private void OnCenterCallback(GameObject centeredObject)
	{
		_target = centeredObject.transform;
		UpdateUpDownDisplay();
		if (WuXueItems == null || WuXueItems.Count == 0)
		{
			return;
		}
		// Skips correction while the pointer is held or changing, so a drag is not interrupted.
		if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
		{
			return;
		}
		// Centring on the first or last item is redirected to its neighbour, which keeps the
		// centred index between 1 and Count-2.
		if (centeredObject.name == "0")
		{
			Transform target = WuXueItems[1].transform;
			UICenter.CenterOn(target);
		}
		else if (centeredObject.name == (WuXueItems.Count - 1).ToString())
		{
			Transform target = WuXueItems[WuXueItems.Count - 1 - 1].transform;
			UICenter.CenterOn(target);
		}
	}

	private void OnCenterCompleteCallback()
	{
	}

	public void Invoke_Up()
	{
		_target = null;
		if (UICenter.centeredObject == null)
		{
			UICenter.Recenter();
		}
		var comp = UICenter.centeredObject.GetComponent<WuXueItem>();
		int index = WuXueItems.IndexOf(comp);
		// Jumps three items and clamps at 1. Example: index 5 gives 2, and index 2 gives -1, which
		// becomes 1.
		index = index - 3;
		if (index < 1)
		{
			index = 1;
		}
		_target = WuXueItems[index].transform;
		UICenter.CenterOn(_target);
	}

	public void Invoke_Down()
	{
		_target = null;
		var comp = UICenter.centeredObject.GetComponent<WuXueItem>();
		int index = WuXueItems.IndexOf(comp);
		index = index + 3;
		// Clamps at the second-to-last item. Example: 10 items with index 7 gives 10, which
		// becomes 8.
		if (index > WuXueItems.Count - 1 - 1)
		{
			index = WuXueItems.Count - 1 - 1;
		}
		_target = WuXueItems[index].transform;
		UICenter.CenterOn(_target);
	}

	public void UpdateUpDownDisplay()
	{
		if (_target == null)
		{
			return;
		}
		var comp = _target.gameObject.GetComponent<WuXueItem>();
		int index = WuXueItems.IndexOf(comp);
		// At either limit only one button shows. Between them both show and their tweens restart
		// from the beginning.
		if (index <= 1)
		{
			UpBtn.SetActive(false);
			UpJianBian.SetActive(false);
			DownBtn.SetActive(true);
			DownJianBian.SetActive(true);
		}
		else if (index >= WuXueItems.Count - 1 - 1)
		{
			UpBtn.SetActive(true);
			UpJianBian.SetActive(true);
			DownBtn.SetActive(false);
			DownJianBian.SetActive(false);
		}
		else
		{
			UpBtn.SetActive(true);
			UpJianBian.SetActive(true);

			TweenPosition tween = null;
			tween = UpBtn.GetComponent<TweenPosition>();
			tween.ResetToBeginning();
			tween.PlayForward();
			DownBtn.SetActive(true);
			DownJianBian.SetActive(true);
			tween = DownBtn.GetComponent<TweenPosition>();
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	public void Reposition()
	{
		// The method is invoked by name after 0.1 s, so the string must match _reposition.
		Invoke("_reposition", 0.1f);
	}

	private void _reposition()
	{
		ScrollView.ResetPosition();
	}

	public void AddGuideBtn(int wuXueId, int guideBtnId)
	{
		for (int i = 0; i < WuXueItems.Count; i++)
		{
			if (WuXueItems[i].WuGongData.Id / 100 == wuXueId / 100)
			{
				// A GuideBtn is added only when the item lacks one, and its id is always
				// overwritten.
				var comp = WuXueItems[i].GetComponent<GuideBtn>();
				if (comp == null)
				{
					comp = WuXueItems[i].gameObject.AddComponent<GuideBtn>();
				}
				comp.GuideBtnId = guideBtnId;
			}
		}
	}
}
