/*
 * Shows one rank bracket of the lottery ranking rewards: a rank number, range or medal icon on a
 * framed background, plus a grid of reward cells. Init stores a LotteryRewardInfo and calls
 * UpdateUI, which runs updateItems and then updateOther. updateItems has createPrefabs grow the
 * cell pool to fit the reward count, hides every cell, and then fills and shows one cell per
 * reward entry. Cells are only hidden and never destroyed, so on later Init calls the pool stays
 * at the largest reward count seen.
 */
using System.Collections.Generic;
using UnityEngine;


public class LotteryDetailItem : MonoBehaviour {

	public UILabel Rank;
	public UIGrid Grid;
	public UI2DSprite Rankbg;
	public UIDragScrollView DragScrollView;
	public UI2DSprite[] RankIcons;

	/// <summary>
	/// Null until Init runs; UpdateUI returns early while it is null.
	/// </summary>
	private LotteryRewardInfo data;
	/// <summary>
	/// Pool of reward cells under Grid. It only grows, in createPrefabs, and is reused on every
	/// refresh.
	/// </summary>
	private List<DetailItem > awardItems = new List<DetailItem>();

	public void Init(LotteryRewardInfo _data)
	{
		data = _data;
		UpdateUI ();
	}

	public void UpdateUI()
	{
		if (data == null) {
			return;
		}
		updateItems ();
		updateOther ();

	}

	void updateOther()
	{
		// AwardRank holds one ';'-separated value for a single rank or two for a range. For
		// example, "4;10" shows "4~10" at font size 25. Any other count leaves the rank display as
		// it was before.
		int [] numArr = Util.GetIntArrayFromString(data.AwardRank, ';');
		if (numArr.Length == 1) {
			Rank.text = string.Format ("{0}",numArr [0]);
			Rank.fontSize = 40;
			// Ranks 1 to 3 use a medal icon instead of text. Rank 2, for example, shows only
			// RankIcons[1].
			if (numArr[0] <= 3) {
				for (int i = 0; i < RankIcons.Length; i++) {
					RankIcons[i].gameObject.SetActive(i == numArr[0] - 1);
				}

				if (numArr[0] == 1) {
					Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString () + "/$BG/BianKuang1");
					Rankbg.type = UIBasicSprite.Type.Advanced;
					// Rank 1's frame uses a zero border, while every other frame in this method
					// shares the same non-zero border.
					Rankbg.border = new UnityEngine.Vector4(0f, 0f, 0f, 0f);
				}else if(numArr[0] == 2)
				{
					Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString () + "/$BG/BianKuang2");
					Rankbg.type = UIBasicSprite.Type.Advanced;
					Rankbg.border = new UnityEngine.Vector4(21.1f,47.2f, 7.38f, 16.01f);
				}else if(numArr[0] == 3)
				{
					Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString () + "/$BG/BianKuang3");
					Rankbg.type = UIBasicSprite.Type.Advanced;
					Rankbg.border = new UnityEngine.Vector4(21.1f,47.2f, 7.38f, 16.01f);
				}
				Rank.gameObject.SetActive (false);
			}else{
				// Ranks above 3 use the plain frame, show the number label, and hide all medal
				// icons.
				Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString () + "/$BG/BianKuang");
				Rankbg.type = UIBasicSprite.Type.Advanced;
				Rankbg.border = new UnityEngine.Vector4(21.1f,47.2f, 7.38f, 16.01f);
				Rank.gameObject.SetActive (true);
				for (int i = 0; i < RankIcons.Length; i++) {
					RankIcons[i].gameObject.SetActive(false);
				}
			}
		} else if (numArr.Length == 2) {
			Rank.text = string.Format("{0}~{1}", numArr [0], numArr [1]);
			Rank.fontSize = 25;
			Rankbg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString () + "/$BG/BianKuang");
			Rankbg.type = UIBasicSprite.Type.Advanced;
			Rankbg.border = new UnityEngine.Vector4(21.1f,47.2f, 7.38f, 16.01f);
			Rank.gameObject.SetActive (true);
			for (int i = 0; i < RankIcons.Length; i++) {
				RankIcons[i].gameObject.SetActive(false);
			}
		}

	}

	void updateItems()
	{

		// This must run first, because the fill loop below indexes awardItems by reward position.
		createPrefabs ();
		// Hiding everything first keeps cells left over from a longer earlier reward list out of
		// view.
		for (int i = 0; i < awardItems.Count; i++) {
			awardItems[i].gameObject.SetActive(false);
		}
		
		if (data != null) {
			// RankReward separates entries with '|', and each entry is ';'-separated. The first
			// two ints go to DetailItem.Init, so "101;5|102;3" fills two cells with Init(101,5)
			// and Init(102,3).
			string [] awardArr = Util.GetStringArrayFromString(data.RankReward, '|');
			for (int i = 0; i < awardArr.Length; i++) {
				int [] awardStr = Util.GetIntArrayFromString(awardArr[i], ';');
				awardItems[i].transform.localScale = new UnityEngine.Vector3(0.85f,0.85f,0.85f);
				awardItems [i].Init (awardStr[0],awardStr[1]);
				awardItems [i].gameObject.SetActive (true);
			}
		}
		
		// Lets the grid lay out only the cells that are active now.
		Grid.repositionNow = true;
	}

	/// <summary>
	/// Items are created as needed so the list holds at least as many items as the data has
	/// rewards.
	/// </summary>
	void createPrefabs()
	{
		string [] awardArr = Util.GetStringArrayFromString(data.RankReward, '|');
		if (awardItems.Count < awardArr.Length) {
			// Creates only the missing cells. With 2 pooled cells and 5 rewards, it runs 3 times.
			for (int i = awardArr.Length - awardItems.Count; i > 0; i--) {
				DetailItem item = GameObject.Instantiate (PrefabLoader.Instance.DetailItemPrefab);
				item.transform.parent = Grid.transform;
				item.gameObject.SetActive(false);
				// Each new cell's background gets a drag component tied to this item's scroll
				// view, so dragging on a reward cell scrolls the list.
				UIDragScrollView DragScrollView = item.SpriteBg.gameObject.AddComponent<UIDragScrollView>();
				DragScrollView.scrollView = this.DragScrollView.scrollView;
				awardItems.Add (item);
			}

		}
		
	}
}
