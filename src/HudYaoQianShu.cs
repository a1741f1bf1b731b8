/*
 * A money-tree screen: opening it asks the server for the tree state, and each frame it refreshes
 * the free-shake countdown, the button locks, the cost labels and the count of shakes left. A
 * single or ten-shake click checks limits and payment, then rolls a rate per shake from ShakeRule
 * and multiplies it into the base output. It writes the results into the shared ProxyShakeTree
 * instance, sends ReqShakeExpend, and plays the tree animation when the request succeeds.
 * isShaking locks buttons and closing from the click until the SHAKE_TREE_SUCCESS broadcast has
 * been counted out or the request fails. Silver gained and gold spent add up per session, and
 * closing uploads the user save if either is nonzero.
 */
using System;
using System.Collections;
using Broadcast;
using DG.Tweening;
using UnityEngine;

public class HudYaoQianShu : HudBase
{
	private const float waitTime = 0.3f;

	/// <summary>
	/// One cached 0.3 second wait, reused for every step of the shake counter in _finishShaking so
	/// that no new wait object is made per step.
	/// </summary>
	private WaitForSeconds waitForSeconds = new WaitForSeconds(0.3f);

	/// <summary>
	/// Set when a shake request is sent. It is cleared when _finishShaking ends or in
	/// shakingFailed, and while it is set, updateBtnsState, canShake and Invoke_Close refuse input.
	/// </summary>
	private bool isShaking;

	/// <summary>
	/// Session totals of silver gained and gold spent. myInit resets them to zero, collectSC adds
	/// to them, and Invoke_Close reads them to decide whether to upload.
	/// </summary>
	private float getSilver;

	private float expendGold;

	public UnityEngine.GameObject FreeObj;

	public UILabel CountDowmTimeLbl;

	public UnityEngine.GameObject NoFreeOnceObj;

	public UnityEngine.GameObject NoFreeOnceObj2;

	public UILabel OnceShakeLbl;

	public UILabel TenShakeLbl;

	public UnityEngine.GameObject OnceUseJinZhuan;

	public UnityEngine.GameObject OnceUseZhaoCaiTie;

	public UILabel ZhaoCaiTieLbl;

	public UnityEngine.GameObject TenUseJinZhuan;

	public UnityEngine.GameObject TenUseZhaoCaiTie;

	public UILabel ZhiZunZhaoCaiTieLbl;

	public UnityEngine.GameObject RankBtn;

	public UILabel shakeCountLbl;

	public UnityEngine.GameObject DiscountObj;

	public UILabel DiscountLbl;

	public UILabel TreeLevelLbl;

	public UISlider TreeLevelSlider;

	public UILabel TreeLevelSliderLbl;

	public UI2DSprite TenBtnSprite;

	public UI2DSprite OneBtnSprite;

	public UnityEngine.GameObject OnceBtnText;

	public UnityEngine.GameObject RuleInstructionPanel;

	public ShakeScrollBarPanel shakeScrollPanel;

	public UnityEngine.GameObject RankParent;

	public ShakeTreeRankPanel shakeRankPanel;

	public ShakeTreeDetailPanel shakeDetailPanel;

	public ShakeJumpItemPanel ShakeJumpItemPanel;

	public ShakeTreeAnim ShakeTreeAnimPanel;

	/// <summary>
	/// Seconds until the next free shake. Update counts it down, and myInit, OnOnceShakeFreeClick
	/// and a counted single shake reset it to TreeDataManager.WaitTime.
	/// </summary>
	public double RemindSecond;

	public ShakeMovePanel MovePanel;

	public ShakeTreeDataManager TreeDataManager
	{
		get
		{
			return Singleton<ShakeTreeDataManager>.Instance;
		}
	}

	public int SurplusCount
	{
		get
		{
			// Clamped at zero, so a shake count past the maximum never shows a negative number.
			// With a maximum of 200, a count of 195 gives 5, and a count of 205 gives 0 rather
			// than -5.
			int surplus = ShakeTreeDataManager.maxShakeNumber - this.ShakeCount;
			if (surplus < 0)
			{
				surplus = 0;
			}
			return surplus;
		}
	}

	public bool IsShaking
	{
		get
		{
			return this.isShaking;
		}
	}

	public UserInfo GameInfo
	{
		get
		{
			return ProxyUser.Instance.RecLogin.UserInfo;
		}
	}

	public string WaitTimeStr
	{
		get
		{
			// RemindSecond is truncated to whole seconds before formatting. The same text serves
			// the countdown label and the not-yet-free tip.
			return Util.ToTimeMinutes((int)this.RemindSecond) + "后免费收获";
		}
	}

	public override void Init1()
	{
		base.Init1();
		// The HUD stays hidden while the open request is in flight. openFinish then passes success
		// on to the base RequestSuccessCallback.
		this.HideHud();
		this.ReqWeb();
	}

	public override IEnumerator InitByCoroutine()
	{
		// Setup and the first UI refresh run one frame after the coroutine starts, and the init
		// callback runs one frame later still.
		yield return null;
		this.myInit();
		this.UpdateUI();
		yield return null;
		this.InitByCoroutineCallback();
		yield break;
	}

	public override void ReqWeb()
	{
		base.ReqWeb();
		ReqOpenShakeTree reqOpenShakeTree = new ReqOpenShakeTree();
		reqOpenShakeTree.ForceReq = true;
		reqOpenShakeTree.ReqSuccessCallback = new Callback(this.openFinish);
		reqOpenShakeTree.ReqFailedCallback = new Action<int>(this.RequestFailedCallback);
		this.AddReq(reqOpenShakeTree);
		this.HttpRequest();
	}

	private void myInit()
	{
		// Resets all shake state for a fresh session. It also records the shake count on entry, so
		// the scroll panel starts counting from the current value.
		this.TreeDataManager.InitRate();
		this.ShakeTreeAnimPanel.Init();
		this.isShaking = false;
		this.getSilver = 0f;
		this.expendGold = 0f;
		this.oldShakeCount = this.ShakeCount;
		this.shakeScrollPanel.Init(this, this.oldShakeCount);
		this.ShakeJumpItemPanel.Init();
		// Puts this HUD's jump item panel on the shared ProxyShakeTree instance. AddJumpItem calls
		// made later through that instance belong to this screen.
		MonoSingleton<ProxyShakeTree>.instance.JumpItemPanel = this.ShakeJumpItemPanel;
		this.RankParent.gameObject.SetActive(false);
		this.shakeRankPanel.gameObject.SetActive(false);
		this.shakeDetailPanel.gameObject.SetActive(false);
		this.RemindSecond = this.TreeDataManager.WaitTime;
		this.MovePanel.Init();
	}

	public override void AddListener()
	{
		base.AddListener();
		this.shakeScrollPanel.AddListener();
		BroadcastMsg.Instance.AddListener<int>(MSG_HUD.SHAKE_TREE_SUCCESS.ToString(), new Broadcast.Callback<int>(this.FinishShaking));
		BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_HUDYAOQIANSHU_UI.ToString(), new global::Broadcast.Callback(this.UpdateUI));
		this.ShakeTreeAnimPanel.AddListener();
	}

	public override void ReleaseListener()
	{
		base.ReleaseListener();
		this.shakeScrollPanel.ReleaseListener();
		// These are new delegate objects, but C# delegates built on the same method and target
		// compare equal, so they name the same handlers added in AddListener.
		BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.SHAKE_TREE_SUCCESS.ToString(), new Broadcast.Callback<int>(this.FinishShaking));
		BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_HUDYAOQIANSHU_UI.ToString(), new global::Broadcast.Callback(this.UpdateUI));
		this.ShakeTreeAnimPanel.ReleaseListener();
	}

	private void FinishShaking(int _num)
	{
		// Success broadcasts that arrive while no shake from this screen is running are ignored,
		// so the scroll value is not bumped twice.
		if (!this.isShaking)
		{
			return;
		}
		base.StartCoroutine(this._finishShaking(_num));
	}

	[HideInInspector]
	public int ShakeCount
	{
		get
		{
			return (int)ProxyUser.Instance.RecLogin.UserInfo.ShakeTreeInfo.ShakeCount;
		}
	}

	private int oldShakeCount;

	private IEnumerator _finishShaking(int _num)
	{
		// Only a single shake restarts the free countdown here. A ten-shake leaves the timer
		// running.
		if (_num == 1)
		{
			this.RemindSecond = this.TreeDataManager.WaitTime;
		}
		// Counts the result in one step per 0.3 s, so ten shakes take 3 seconds. If _num is zero
		// or less, the loop is skipped and the lock clears at once.
		while (_num > 0)
		{
			yield return this.waitForSeconds;
			this.shakeScrollPanel.CurShakeValue += 1;
			this.UpdateUI();
			_num--;
		}
		this.isShaking = false;
		yield break;
	}

	private void openFinish()
	{
		this.RequestSuccessCallback();
	}

	public override void Invoke_Close()
	{
		// Closing is refused while a shake is running, which keeps the coroutine and shared shake
		// data from being cut off mid-way.
		if (this.IsShaking)
		{
			HudTips.Instance.PlayTip("获取金钱过程中无法退出该界面", 1f, 0f, false, null);
			return;
		}
		base.StopAllCoroutines();
		// The save is uploaded only when this session gained silver or spent gold. A visit with no
		// shakes closes without a request.
		if (this.getSilver != 0f || this.expendGold != 0f)
		{
			ProxyUser.Instance.ReqUploadUserSave(null, null, false);
		}
		base.Invoke_Close();
	}

	public override void Update()
	{
		// RemindSecond may end a little below zero; anything at or below zero counts as expired in
		// updateCountDown.
		if (this.RemindSecond > 0.0)
		{
			this.RemindSecond -= Time.deltaTime;
		}
		// The order matters. updateCountDown sets IsFree for this frame before updateBtnsText
		// reads it, and updateExpenText runs after updateBtnsText so it can hide the gold icons
		// that updateBtnsText just showed.
		this.updateCountDown();
		this.updateBtnsState();
		this.updateBtnsText();
		this.updateExpenText();
		this.shakeCountLbl.text = this.SurplusCount.ToString();
	}

	private void updateExpenText()
	{
		// While shaking, this overrides the gold-cost icons updateBtnsText set this frame, so they
		// stay hidden until the lock clears.
		if (this.IsShaking)
		{
			this.OnceUseJinZhuan.SetActive(false);
			this.TenUseJinZhuan.SetActive(false);
		}
	}

	private void updateBtnsText()
	{
		// The single button takes the first match in this order: free, then bag entry 21 if its
		// count is above zero, then gold. The ten button uses bag entry 22 or gold.
		if (this.IsFree)
		{
			this.FreeObj.SetActive(true);
			this.NoFreeOnceObj.SetActive(false);
			this.NoFreeOnceObj2.SetActive(false);
		}
		else
		{
			this.FreeObj.SetActive(false);
			this.NoFreeOnceObj.SetActive(true);
			this.NoFreeOnceObj2.SetActive(true);
			if (this.hasZhaoCaiTie())
			{
				this.OnceUseZhaoCaiTie.SetActive(true);
				this.OnceUseJinZhuan.SetActive(false);
				// NGUI color markup: the item count in colour, followed by "/1" as the amount one
				// shake uses.
				this.ZhaoCaiTieLbl.text = string.Format("[5dc94c]{0}[-]/1", this.GameInfo.Bag[21].ToString());
			}
			else
			{
				this.OnceUseZhaoCaiTie.SetActive(false);
				this.OnceUseJinZhuan.SetActive(true);
			}
		}
		if (this.hasExtremeZhaoCaiTie())
		{
			this.TenUseZhaoCaiTie.SetActive(true);
			this.TenUseJinZhuan.SetActive(false);
			this.ZhiZunZhaoCaiTieLbl.text = string.Format("[5dc94c]{0}[-]/1", this.GameInfo.Bag[22].ToString());
		}
		else
		{
			this.TenUseZhaoCaiTie.SetActive(false);
			this.TenUseJinZhuan.SetActive(true);
		}
	}

	private void updateBtnsState()
	{
		// Dimming the sprites and turning off their 2D colliders means a click cannot start a
		// second shake while one is running.
		if (!this.IsShaking)
		{
			this.TenBtnSprite.color = Color.white;
			this.TenBtnSprite.GetComponent<Collider2D>().enabled = true;
			this.OneBtnSprite.color = Color.white;
			this.OneBtnSprite.GetComponent<Collider2D>().enabled = true;
		}
		else
		{
			this.TenBtnSprite.color = Color.black;
			this.TenBtnSprite.GetComponent<Collider2D>().enabled = false;
			this.OneBtnSprite.color = Color.black;
			this.OneBtnSprite.GetComponent<Collider2D>().enabled = false;
		}
	}

	/// <summary>
	/// Raised position for the once-button text, used whenever the countdown label is in play.
	/// </summary>
	private Vector3 vec3one = new Vector3(0f, 5.8f, 0f);

	private bool IsFree;

	private void updateCountDown()
	{
		// With free shakes left, a running timer shows the wait text and blocks the free shake. An
		// expired timer shows the count out of 3 and allows it; for example, FreeCount 2 with
		// RemindSecond 0 gives "2/3" and IsFree true. With none left, the label is hidden and the
		// text recentred.
		if ((int)this.TreeDataManager.TreeInfo.FreeCount > 0)
		{
			this.OnceBtnText.transform.localPosition = this.vec3one;
			if (this.RemindSecond > 0.0)
			{
				this.CountDowmTimeLbl.gameObject.SetActive(true);
				this.CountDowmTimeLbl.text = this.WaitTimeStr;
				this.IsFree = false;
			}
			else
			{
				this.CountDowmTimeLbl.text = string.Format("{0}/{1}", this.TreeDataManager.TreeInfo.FreeCount, 3);
				this.IsFree = true;
			}
		}
		else
		{
			this.OnceBtnText.transform.localPosition = Vector3.zero;
			this.CountDowmTimeLbl.gameObject.SetActive(false);
			this.IsFree = false;
		}
	}

	public void UpdateUI()
	{
		this.shakeScrollPanel.UpdateOnceBoxUI();
		this.UpdateTreeLevelAndExp();
		// The discount is shown only below 1, as tenths. For example, 0.8 is displayed as 8
		// followed by the suffix line.
		if (MonoSingleton<ProxyShakeTree>.instance.Discount < 1f)
		{
			this.DiscountLbl.text = (MonoSingleton<ProxyShakeTree>.instance.Discount * 10f).ToString() + "\n折";
			this.DiscountObj.SetActive(true);
		}
		else
		{
			this.DiscountObj.SetActive(false);
		}
		this.OnceShakeLbl.text = this.getOnceExpend().ToString();
		this.TenShakeLbl.text = this.getTenExpend().ToString();
		if (MonoSingleton<ProxyShakeTree>.instance.canOpenRank)
		{
			this.RankBtn.gameObject.SetActive(true);
		}
		else
		{
			this.RankBtn.gameObject.SetActive(false);
		}
		this.MovePanel.UpdatePos();
	}

	public void UpdateTreeLevelAndExp()
	{
		this.TreeLevelLbl.text = "摇钱树" + this.TreeDataManager.TreeInfo.Level + "级";
		// The slider takes ExpProportion from the data manager, and the label shows current exp
		// over the exp needed to upgrade.
		this.TreeLevelSlider.value = this.TreeDataManager.ExpProportion;
		this.TreeLevelSliderLbl.text = this.TreeDataManager.TreeInfo.Exp + "/" + this.TreeDataManager.UpgradeExp;
	}

	public bool HasEnoughGold(int _expenGold)
	{
		// When gold is short, the buy HUD opens with the shortfall as its amount. For example, 30
		// gold against a cost of 50 asks for 20, and the method returns false.
		int gold = ProxyUser.Instance.RecLogin.UserInfo.Gold;
		if (gold < _expenGold)
		{
			HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true, null, true, string.Empty) as HudBuyGoldOrSilver;
			hudBuyGoldOrSilver.SetData(1, _expenGold - gold, SystemType.ShopSystem, null, string.Empty, false);
			return false;
		}
		return true;
	}

	private int getOnceExpend()
	{
		// Paid-shake index: total shakes minus shakes paid by item and free shakes used, which is
		// 3 minus FreeCount left. For example, ShakeCount 10, ZhaoCaiTieCount 2 and FreeCount 1
		// give 10 - (2 + 2) = 6.
		int time = (int)this.TreeDataManager.TreeInfo.ShakeCount - (this.TreeDataManager.TreeInfo.ZhaoCaiTieCount + (3 - this.TreeDataManager.TreeInfo.FreeCount));
		return DataManager.GetShakeOnceExpend(time);
	}

	private float getTenExpend()
	{
		int time = (int)this.TreeDataManager.TreeInfo.ShakeCount - (this.TreeDataManager.TreeInfo.ZhaoCaiTieCount + (3 - this.TreeDataManager.TreeInfo.FreeCount));
		// Uses the same index as the single price, scaled by the current Discount. Callers cast
		// the float result to int, which truncates any fraction.
		return DataManager.GetShakeTenExpend(time) * MonoSingleton<ProxyShakeTree>.instance.Discount;
	}

	public void OnOnceShakeFreeClick()
	{
		// When not yet free, this only shows the wait time; nothing is sent.
		if (!this.IsFree)
		{
			HudTips.Instance.PlayTip(this.WaitTimeStr, 1f, 0f, false, null);
			return;
		}
		this.isShaking = true;
		// A free shake pays the base output at rate 1. The shared lists are reset so the animation
		// shows only this shake's silver.
		ReqShakeFree reqShakeFree = new ReqShakeFree(DataManager.GetShakeBaseOutPut(ProxyUser.Instance.RecLogin.UserInfo.Lv, (int)this.TreeDataManager.TreeInfo.Level));
		MonoSingleton<ProxyShakeTree>.instance.GainItem.Clear();
		MonoSingleton<ProxyShakeTree>.instance.ShakeSilverList.Clear();
		MonoSingleton<ProxyShakeTree>.instance.ShakeRateList.Clear();
		MonoSingleton<ProxyShakeTree>.instance.GainItem.Add((int)ItemType.Silver, (int)reqShakeFree.getSilver);
		MonoSingleton<ProxyShakeTree>.instance.AddJumpItem((int)reqShakeFree.getSilver, 1f);
		reqShakeFree.ReqSuccessCallback = new Callback(this.playShakeTreeAnim);
		reqShakeFree.ReqFailedCallback = new Action<int>(this.shakingFailed);
		reqShakeFree.HttpRequest();
		// The countdown restarts as soon as the request goes out, without waiting for the reply.
		this.RemindSecond = this.TreeDataManager.WaitTime;
	}

	private void playShakeTreeAnim()
	{
		this.ShakeTreeAnimPanel.PlayOneTime();
	}

	private void playTenShakeAnim()
	{
		this.ShakeTreeAnimPanel.PlayTenTimes();
	}

	private bool hasEnoughGold(int _num = 1)
	{
		// Only the single price and the ShakeMoreTimes price are checked; any other count passes
		// without a gold check.
		if (_num == 1)
		{
			if (!this.HasEnoughGold(this.getOnceExpend()))
			{
				return false;
			}
		}
		else if (_num == this.TreeDataManager.ShakeMoreTimes)
		{
			if (!this.HasEnoughGold((int)this.getTenExpend()))
			{
				return false;
			}
		}
		return true;
	}

	private bool canShake(int _num)
	{
		// An unregistered device or user triggers device registration and refuses the shake.
		if (ProxyUser.Instance.UserId == -1 || !ProxyUser.Instance.IsReqName())
		{
			ProxyUser.Instance.ReqRegDevice(null, null);
			return false;
		}
		if (this.IsShaking)
		{
			return false;
		}
		if (_num > 1)
		{
			// For a batch, two checks apply: already at the maximum, or the batch would pass it.
			// For example, with a maximum of 200, 195 shakes plus 10 is 205, so the batch is
			// refused.
			if ((int)this.TreeDataManager.TreeInfo.ShakeCount >= this.TreeDataManager.MaxShakeNumber)
			{
				HudTips.Instance.PlayTip("大侠您今天已经摇满200次，休息一下明天再来吧！", 1f, 0f, false, null);
				return false;
			}
			if (this.TreeDataManager.TreeInfo.ShakeCount + _num > this.TreeDataManager.MaxShakeNumber)
			{
				HudTips.Instance.PlayTip("大侠您今日的剩余摇钱次数已经无法十连抽了哦！", 1f, 0f, false, null);
				return false;
			}
		}
		else if (this.TreeDataManager.TreeInfo.ShakeCount + _num > this.TreeDataManager.MaxShakeNumber)
		{
			HudTips.Instance.PlayTip("大侠您今天已经摇满200次，休息一下明天再来吧！", 1f, 0f, false, null);
			return false;
		}
		return true;
	}

	private bool hasZhaoCaiTie()
	{
		// The key is checked first, so a missing bag entry reads as none instead of throwing on
		// the indexer.
		return this.GameInfo.Bag.ContainsKey(21) && (int)this.GameInfo.Bag[21] > 0;
	}

	private bool hasExtremeZhaoCaiTie()
	{
		return this.GameInfo.Bag.ContainsKey(22) && (int)this.GameInfo.Bag[22] > 0;
	}

	public void OnOnceSnakeClick()
	{
		// The flag is cleared on every click and set again only on the item path.
		MonoSingleton<ProxyShakeTree>.instance.IsZhaoCai = false;
		// The free path skips canShake entirely, so the daily limit and lock checks are not
		// applied to it.
		if (this.IsFree)
		{
			this.reqShake(true, null);
			return;
		}
		if (!this.canShake(1))
		{
			return;
		}
		if (this.hasZhaoCaiTie())
		{
			MonoSingleton<ProxyShakeTree>.instance.IsZhaoCai = true;
			// The item covers the cost, so this goes out as a free shake. The item-use request is
			// sent only after the shake request succeeds.
			this.reqShake(true, delegate
			{
				ReqShakeUseZhaoCaiTie reqShakeUseZhaoCaiTie = new ReqShakeUseZhaoCaiTie();
				reqShakeUseZhaoCaiTie.ItemTypeId = 21;
				reqShakeUseZhaoCaiTie.HttpRequest();
			});
			return;
		}
		if (!this.hasEnoughGold(1))
		{
			return;
		}
		this.reqShake(false, null);
	}

	private void reqShake(bool _isFree = false, Action _action = null)
	{
		MonoSingleton<ProxyShakeTree>.instance.ShakeSilverList.Clear();
		MonoSingleton<ProxyShakeTree>.instance.ShakeRateList.Clear();
		// One rate is rolled per call. Output is base times rate; for example, a base of 1000 at
		// rate 2 gives 2000, cast to int for the jump item.
		float rate = this.TreeDataManager.ShakeRule.GetRate();
		float output = DataManager.GetShakeBaseOutPut(ProxyUser.Instance.RecLogin.UserInfo.Lv, (int)this.TreeDataManager.TreeInfo.Level) * rate;
		EncryptInt expend = 0;
		if (_isFree)
		{
			expend = 0;
			MonoSingleton<ProxyShakeTree>.instance.IsFree = true;
		}
		else
		{
			expend = this.getOnceExpend();
		}
		MonoSingleton<ProxyShakeTree>.instance.AddJumpItem((int)output, rate);
		this.shakingTree(output, (int)expend, _action);
		this.ShakeJumpItemPanel.Rate = rate;
	}

	public void OnTenSnakeClick()
	{
		// The limit check uses the static shakeMoreTimes, while the gold check and the shake loop
		// use the ShakeMoreTimes property.
		if (!this.canShake(ShakeTreeDataManager.shakeMoreTimes))
		{
			return;
		}
		if (this.hasExtremeZhaoCaiTie())
		{
			this.shakeTenTimes(true, delegate
			{
				ReqShakeUseZhaoCaiTie reqShakeUseZhaoCaiTie = new ReqShakeUseZhaoCaiTie();
				reqShakeUseZhaoCaiTie.ItemTypeId = 22;
				reqShakeUseZhaoCaiTie.HttpRequest();
			});
			return;
		}
		if (!this.hasEnoughGold(this.TreeDataManager.ShakeMoreTimes))
		{
			return;
		}
		this.shakeTenTimes(false, null);
	}

	private void shakeTenTimes(bool _isFree, Action _action = null)
	{
		this.isShaking = true;
		MonoSingleton<ProxyShakeTree>.instance.ShakeSilverList.Clear();
		MonoSingleton<ProxyShakeTree>.instance.ShakeRateList.Clear();
		float totalOutput = 0f;
		// Each shake rolls its own rate and adds a jump item truncated to int. The total is summed
		// as floats and truncated once, so 100.6 + 100.6 gives 201, not 200.
		for (int i = 0; i < this.TreeDataManager.ShakeMoreTimes; i++)
		{
			float rate = this.TreeDataManager.ShakeRule.GetRate();
			float output = DataManager.GetShakeBaseOutPut(ProxyUser.Instance.RecLogin.UserInfo.Lv, (int)this.TreeDataManager.TreeInfo.Level) * rate;
			totalOutput += output;
			MonoSingleton<ProxyShakeTree>.instance.AddJumpItem((int)output, rate);
		}
		int shakeTimes = this.TreeDataManager.ShakeMoreTimes;
		EncryptInt expend;
		if (_isFree)
		{
			expend = 0;
		}
		else
		{
			expend = (int)this.getTenExpend();
		}
		EncryptInt gainedGold = (int)totalOutput;
		// Cost, gain and count are stored on ProxyShakeTree before the request is sent, for other
		// code to read.
		MonoSingleton<ProxyShakeTree>.instance.ShakeExpendGold = expend;
		MonoSingleton<ProxyShakeTree>.instance.ShakeGetGold = gainedGold;
		MonoSingleton<ProxyShakeTree>.instance.ShakeCount = shakeTimes;
		ReqShakeExpend reqShakeExpend = new ReqShakeExpend(shakeTimes, (int)gainedGold, (int)expend);
		reqShakeExpend.ReqSuccessCallback = new Callback(delegate
		{
			this.playTenShakeAnim();
			if (_action != null)
			{
				_action();
			}
		});
		reqShakeExpend.ReqFailedCallback = new Action<int>(this.shakingFailed);
		reqShakeExpend.HttpRequest();
		// Session totals are added when the request is sent, not when it succeeds.
		this.collectSC(totalOutput, (int)expend);
	}

	private void shakingFailed(int _failedId)
	{
		// Only the lock is released here; countdown, session totals and shared shake data keep
		// their values.
		HudTips.Instance.PlayTip("摇钱树功能需要在联网情况下才能进行哦！", 1f, 0f, false, null);
		this.isShaking = false;
	}

	private void shakingTree(float _getSilver, float _expendGold, Action _action = null)
	{
		this.isShaking = true;
		MonoSingleton<ProxyShakeTree>.instance.GainItem.Clear();
		MonoSingleton<ProxyShakeTree>.instance.GainItem.Add((int)ItemType.Silver, (int)_getSilver);
		MonoSingleton<ProxyShakeTree>.instance.DeductItem.Clear();
		MonoSingleton<ProxyShakeTree>.instance.DeductItem.Add((int)ItemType.Gold, (int)_expendGold);
		// Records the silver gained and gold deducted for one shake on the shared ProxyShakeTree
		// instance, then sends the request. On success the single-shake animation plays, then the
		// optional action runs.
		MonoSingleton<ProxyShakeTree>.instance.ShakeCount = 1;
		ReqShakeExpend reqShakeExpend = new ReqShakeExpend(1, _getSilver, _expendGold);
		reqShakeExpend.ReqSuccessCallback = new Callback(delegate
		{
			this.playShakeTreeAnim();
			if (_action != null)
			{
				_action();
			}
		});
		reqShakeExpend.ReqFailedCallback = new Action<int>(this.shakingFailed);
		reqShakeExpend.HttpRequest();
		this.collectSC(_getSilver, _expendGold);
	}

	public void OpenRuleInstructionPanel()
	{
		this.RuleInstructionPanel.SetActive(true);
		this.RuleInstructionPanel.transform.localScale = Vector3.zero;
		// Pops in from zero to full scale over 0.2 s with an OutBack overshoot.
		this.RuleInstructionPanel.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
	}

	public void CloseRuleInstructionPanel()
	{
		this.RuleInstructionPanel.SetActive(false);
	}

	public void OpenRankPanel()
	{
		if (!MonoSingleton<ProxyShakeTree>.instance.canOpenRank)
		{
			HudTips.Instance.PlayTip("排行榜活动未开启，请大侠改日再来！", 1f, 0f, false, null);
			return;
		}
		// A rank needs both the open flag and a nonzero ActivityId; each failure shows the same
		// tip.
		if (MonoSingleton<ProxyShakeTree>.instance.ActivityId == 0)
		{
			HudTips.Instance.PlayTip("排行榜活动未开启，请大侠改日再来！", 1f, 0f, false, null);
			return;
		}
		base.ReqWeb();
		ReqShakeRankList reqShakeRankList = new ReqShakeRankList();
		reqShakeRankList.ForceReq = true;
		reqShakeRankList.ActivityId = MonoSingleton<ProxyShakeTree>.instance.ActivityId;
		this.AddReq(reqShakeRankList);
		reqShakeRankList.ReqSuccessCallback = new Callback(this.reqSuccessCallBack);
		reqShakeRankList.ReqFailedCallback = new Action<int>(this.RequestRankFailedCallback);
		this.HttpRequest();
	}

	public void RequestRankFailedCallback(int errorResult)
	{
		HudTips.Instance.PlayTip("网络连接错误！", 1f, 0f, false, null);
		// Closes the wait panel so a failed request does not leave the loading overlay up.
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true, null, false);
	}

	private void reqSuccessCallBack()
	{
		// On success the rank panel is shown, initialised and popped in the same way as the rule
		// panel, and the wait panel is closed.
		this.RankParent.SetActive(true);
		this.shakeRankPanel.gameObject.SetActive(true);
		this.shakeRankPanel.Init();
		this.shakeRankPanel.AnimRoot.transform.localScale = Vector3.zero;
		this.shakeRankPanel.AnimRoot.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, true, null, false);
	}

	public void CloseRankPanel()
	{
		this.shakeRankPanel.gameObject.SetActive(false);
		this.RankParent.SetActive(false);
	}

	private void collectSC(float _silver, float _gold)
	{
		// Adds one shake batch to the session totals that Invoke_Close checks.
		this.getSilver += _silver;
		this.expendGold += _gold;
	}
}
