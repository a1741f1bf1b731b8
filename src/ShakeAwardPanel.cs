/*
 * Shows the rewards of one box in a pop-up. Init hooks each slot to this panel and hides it.
 * OpenShowAwardsPanel stores the data, scales the panel in, sets the title and fills the slots
 * through SetData.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ShakeAwardPanel : MonoBehaviour
{
	[SerializeField]
	private Transform gridRoot;

	private float offset = 84f;

	[SerializeField]
	private List<ShakeTreeAwardsItem> awardItems;

	private ShakeTimeRewardsData data;

	private int itemId;

	private int itemNum;

	public UILabel TitleLbl;

	public void Init()
	{
		for (int i = 0; i < this.awardItems.Count; i++)
		{
			this.awardItems[i].Init(this);
		}
		this.CloseShowAwardsPanel();
	}

	public void OpenShowAwardsPanel(ShakeTimeRewardsData _data, string _title)
	{
		this.data = _data;
		base.gameObject.SetActive(true);
		base.gameObject.transform.localScale = Vector3.zero;
		base.gameObject.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
		this.TitleLbl.text = _title;
		this.SetData();
	}

	public void CloseShowAwardsPanel()
	{
		base.gameObject.SetActive(false);
	}

	public void SetData()
	{
		// Centres the row around x = 0 with slots 84 apart. For example, 3 rewards put the root at
		// -84 and the slots at 0, 84 and 168, which gives -84, 0 and 84.
		this.gridRoot.localPosition = new Vector3((this.data.BoxRewardArray.Length - 1) * -42, 55f, 0f);
		for (int i = 0; i < this.awardItems.Count; i++)
		{
			if (i < this.data.BoxRewardArray.Length)
			{
				// Each entry is "id;count"; int.Parse throws on any other text. Slots past the
				// reward count are hidden, and rewards past the slot count are not shown.
				string[] array = this.data.BoxRewardArray[i].Split(new char[]
				{
					';'
				});
				this.itemId = int.Parse(array[0]);
				this.itemNum = int.Parse(array[1]);
				this.awardItems[i].gameObject.SetActive(true);
				this.awardItems[i].gameObject.transform.localScale = Vector3.one;
				this.awardItems[i].gameObject.transform.localPosition = new Vector3(i * this.offset, 0f, 0f);
				this.awardItems[i].SetData(this.itemId, this.itemNum);
			}
			else
			{
				this.awardItems[i].gameObject.SetActive(false);
			}
		}
	}
}
