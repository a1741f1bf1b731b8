/*
 * Runs the hero draw view for the lottery HUD with five HeroLotteryPanel cells under the manager's
 * ItemRoot. Init must run first so the base class sets the manager before CreateItems uses it.
 * CreateItems destroys and rebuilds the cells, UpdateItems binds lotteryData.ShowItems to them and
 * lays them out left to right, ReturnToPool hands each cell back, and UpdateColor turns off the
 * over display for cells whose data Id is non-zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryHero : LotteryAbstract {

	private List<HeroLotteryPanel> items;

	public override void Init (HudNewLottery _mamager)
	{
		base.Init (_mamager);
		type = LOTTERYDRAW_TYPE.HERO;
	}

	public override void CreateItems ()
	{
		manager.ItemRoot.DestroyAllChild ();
		if (items != null) {
			// Clearing the list means the check below always passes, so the five cells are rebuilt
			// on every call.
			items.Clear ();
		}
		if (items == null || items.Count == 0) {
			items = new List<HeroLotteryPanel>();
			for (int i = 0; i < 5; i++) {
				HeroLotteryPanel item = GameObject.Instantiate(PrefabLoader.Instance.HeroLotteryPrefab);
				item.transform.parent = manager.ItemRoot;
				item.transform.localScale = UnityEngine.Vector3.one;
				item.transform.localPosition = UnityEngine.Vector3.zero;
				// The middle cell, index 2, uses InitRandom instead of Init(this).
				if(i == 2)
				{
					item.InitRandom();
				}else{
					item.Init(this);
				}
				items.Add(item);
			}
		}
	}

	public override void ReturnToPool ()
	{
		if (items == null || items.Count == 0) {
			return;
		}
		for (int i = 0; i < items.Count; i++) {
			items[i].Return();
		}
	}

	public override void UpdateItems ()
	{
		if (items == null || items.Count == 0) {
			PG.PGDebug.LogError("HeroLotteryItem lst is null!Please check!!!");
		}
		if (lotteryData == null) {
			PG.PGDebug.LogError("LotteryData is null!!");
		}

		float offset = 0.0f;
		// ShowItems needs at least as many entries as there are cells, because it is indexed by
		// cell position.
		for (int i = 0; i < items.Count; i++) {

			if (!items[i].gameObject.activeSelf) {
				items[i].gameObject.SetActive(true);
			}

			items[i].SetData (lotteryData.ShowItems[i]);
			// The first cell sits at 0, and each later cell adds its own AddPos to the running
			// offset. If every AddPos returns 200, the cells land at 0, 200, 400, 600 and 800.
			if (i > 0) {
				offset += items[i].AddPos();
			}
			items[i].transform.localPosition = new UnityEngine.Vector3(offset, 0.0f, 0.0f);
		}
	}

	public override void UpdateColor ()
	{
		for (int i = 0; i < items.Count; i++) {
			if (items[i] != null) {
				if(items[i].Data.Id!=0)
				{
					items[i].SetOverDisplay(false);
				}
			}
		}
	}


}
