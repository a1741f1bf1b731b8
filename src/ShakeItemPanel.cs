/*
 * Animates one reward flying across the screen. Init borrows a pooled item view, and Play sets an
 * optional multiplier badge for silver, moves the panel linearly from start to end and fades it
 * through the color tween. When the move completes, End runs the callback and returns both the
 * item view and this panel to the pool.
 */
using DG.Tweening;
using UnityEngine;

public class ShakeItemPanel : MonoBehaviour
{
	public Transform Pos;

	public ColorTween Tween;

	private EventDelegate.Callback playCallback;

	private NewItem newItem;

	private int itemId;

	private int itemNum;

	private int rate;

	public GameObject Rate;

	public UI2DSprite RateNumber;

	public void Init()
	{
		this.playCallback = null;
		// A view is borrowed only when none is held. End sets newItem to null, so each reuse of
		// this panel needs Init again.
		if (this.newItem == null)
		{
			this.newItem = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud.ToString() + "/$Items/Item", 0, CacheResType.None, true).GetComponent<NewItem>();
			this.newItem.transform.parent = this.Pos.transform;
			this.newItem.transform.localPosition = Vector3.zero;
			this.newItem.gameObject.SetActive(false);
			this.newItem.gameObject.SetActive(true);
		}
	}

	public void Play(NewItemStruct _data, Vector3 _startpos, Vector3 _endpos, float _rate = 1f, float _time = 0.8f, global::EventDelegate.Callback _callback = null)
	{
		this.playCallback = _callback;
		base.gameObject.SetActive(true);
		if ((int)_data.id == (int)ItemType.Silver)
		{
			// Badge bands for silver: exactly 1 hides the badge, 1.5–2.5 shows Num2, above 2.5 to
			// 3 shows Num3 (2.5 itself falls in the Num2 branch), 4.9–5.1 shows Num5 and 9.9–10.1
			// shows Num10. Any other rate leaves Rate as it was.
			if (_rate == 1f)
			{
				this.Rate.SetActive(false);
			}
			else if ((float)1.5 <= _rate && _rate <= 2.5f)
			{
				this.Rate.SetActive(true);
				this.RateNumber.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$YaoQianShu/Num2", false);
				this.RateNumber.transform.localPosition = new Vector3(-47f, 4f, 0f);
				this.RateNumber.MakePixelPerfect();
			}
			else if ((double)_rate >= 2.5 && _rate <= 3f)
			{
				this.Rate.SetActive(true);
				this.RateNumber.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$YaoQianShu/Num3", false);
				this.RateNumber.transform.localPosition = new Vector3(-47f, 4f, 0f);
				this.RateNumber.MakePixelPerfect();
			}
			else if ((double)_rate >= 4.9 && (double)_rate <= 5.1)
			{
				this.Rate.SetActive(true);
				this.RateNumber.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$YaoQianShu/Num5", false);
				this.RateNumber.transform.localPosition = new Vector3(-47f, 4f, 0f);
				this.RateNumber.MakePixelPerfect();
			}
			else if ((double)_rate >= 9.9 && (double)_rate <= 10.1)
			{
				this.Rate.SetActive(true);
				this.RateNumber.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$YaoQianShu/Num10", false);
				this.RateNumber.transform.localPosition = new Vector3(-47f, 4f, 0f);
				this.RateNumber.MakePixelPerfect();
			}
		}
		else
		{
			this.Rate.SetActive(false);
		}
		// Stops tweens on this component without completing them before a new move is set up.
		this.DOKill(false);
		base.transform.localPosition = _startpos;
		base.transform.DOLocalMove(_endpos, _time, false).OnComplete(new TweenCallback(this.End)).SetEase(Ease.Linear);
		this.itemId = (int)_data.id;
		this.itemNum = (int)_data.num;
		this.Tween.SetColor(Color.white);
		// The fade waits 0.65 s, then runs for the rest of the move. The default 0.8 s gives a
		// 0.15 s fade.
		this.Tween.Duration = _time - 0.65f;
		this.Tween.Delay = 0.65f;
		this.Tween.Play(null, true);
		this.UpdateUI();
	}

	private void UpdateUI()
	{
		this.newItem.m_alignment = AlignMentType.ShowName;
		if (this.itemId == (int)ItemType.Silver)
		{
			// Silver and other items differ only in the fourth Init argument: false for silver,
			// true otherwise.
			this.newItem.Init(this.itemId, (EncryptInt)this.itemNum, false, false, false, 0);
		}
		else
		{
			this.newItem.Init(this.itemId, (EncryptInt)this.itemNum, false, true, false, 0);
		}
		this.newItem.transform.parent = this.Pos.transform;
		this.newItem.transform.localPosition = Vector3.zero;
		this.newItem.transform.localScale = Vector3.one;
	}

	public void End()
	{
		// The callback is cleared after it runs, so it fires once per Play.
		if (this.playCallback != null)
		{
			this.playCallback();
			this.playCallback = null;
		}
		base.gameObject.SetActive(false);
		// Both objects go back to their pools, so nothing may touch this panel after End until it
		// is borrowed and initialised again.
		Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud.ToString() + "/$Items/Item", this.newItem.gameObject, true);
		this.newItem = null;
		Singleton<PoolManager>.Instance.ReturnResource(ResourceType.Hud.ToString() + "/$HudAwardsPanel/ShakeItemPanel", base.gameObject, true);
	}
}
