/*
 * Popup that shows hero cards the player has just received, one at a time from a queue. AddData
 * resolves the id and appends it; only the first queued hero is shown at once, through
 * updateHudData, which loads the item, card and character records and builds a CardInfo with the
 * default weapon and skin. UpdateUI then fills the name, a fragment bar for a hero already owned,
 * the quality frame, the card model, the entry animation and a voice line. Invoke_Close is allowed
 * after one second. It drops the shown entry and either schedules the next one after 0.2 seconds
 * or ends the queue, restoring AttachRewardPop, running the callback and closing.
 */
using PG;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;

/// <summary>
/// 完整角色结构体
/// </summary>
public struct FullHeroStruct
{
	/// <summary>
	/// Id is the resolved hero id; IsHave marks a hero the player already had, which switches the
	/// screen to the fragment view.
	/// </summary>
	public int Id;
	public bool IsHave;
	public FullHeroStruct(int _id, bool _isHave)
	{
		Id = _id;
		IsHave = _isHave;
	}
}

public class HudGetFullHero : HudBase
{
	public Animator anim;
	public GameObject XiaKeRoot;
	public GameObject XinXiaKeRoot;
	public UILabel HeroName;
	public UI2DSprite PicHeroLevel;
	public UI2DSprite PicHeroLevel_Small;
	public UI2DSprite PicTaiZi;
	public UI2DSprite PicBeiJing;

	#region Suipian
	public GameObject SilderRoot;
	public UILabel SuiPianNum;
	public UILabel AlreadySuiPian;
	public UISlider SuiPianSilder;
	public SliderProgress SliderCtrl;
	#endregion

	#region 卡牌形象
	public Transform CardRoot;
	public HeroCard EasyHero;
	#endregion

	#region 卡牌鉴赏图和光芒特效代码
	public GameObject ChengKa, LanKa, ZiKa;
	public ParticleSystem Blue_Xian, Purple_Xian, Orange_Xian;
	public UI2DSprite Pic_Guang;
	public GameObject DengJi_01;
	#endregion

	private bool isHasHero = false;
	/// <summary>
	/// Queue of heroes waiting to be shown; index 0 is the one on screen.
	/// </summary>
	List<FullHeroStruct> cardIdLst = new List<FullHeroStruct>();
	private int cardId = -10000;
	private NewItemData itemData;
	private CardData cardData;
	private CharacterData characterData;
	private CardInfo cardInfo;
	public int depth = 160;
	/// <summary>
	/// Voice clip index, advanced before each play, so with three clips the first play uses clip 2
	/// and then 3, 1, 2.
	/// </summary>
	private int playIndex = 1;
	public System.Action m_CloseCallback;
	/// <summary>
	/// Seconds since the last AddData; Invoke_Close needs at least 1.
	/// </summary>
	private float timer = 0f;
	//播放音效使用
	private float playLength;
	/// <summary>
	/// Counts up toward playLength while a voice line plays; Update clears isPlayingHeroSpeek once
	/// it gets there.
	/// </summary>
	private float playTimming;
	private bool isPlayingHeroSpeek = false;
	private bool fullStar = false;
	private int curSuiPian = 0;
	private int needSuiPian = 0;
	private int oldSuiPian = 0;

	/// <summary>
	/// Progress thresholds passed to the slider controller, rebuilt on each UpdateSlider.
	/// </summary>
	Dictionary<int, int> progressValues = new Dictionary<int, int>();

	public override void Init()
	{
	}

	public void AddData(int _id, bool _isHave, System.Action _CloseCallBack = null)
	{
		timer = 0f;

		m_CloseCallback = _CloseCallBack;

		DengJi_01.SetActive(false);

		// If the id matches a card's item id, the card's own Id replaces it; otherwise the id is
		// kept as given.
		CardData cdData = Ex.GetObjectByItemId(DataManager.CardData, _id);
		if (cdData != null)
		{
			_id = cdData.Id;
		}

		// A negative id logs an error and closes at once; timer is set to 2 so Invoke_Close passes
		// its one-second check.
		if (_id < 0)
		{
			Debug.LogError("显示英雄ID错误!");

			timer = 2;
			Invoke_Close();

			return;
		}

		cardIdLst.Add(new FullHeroStruct(_id, _isHave));

		// Only the first entry is shown now; later ones wait until Invoke_Close removes the one on
		// screen.
		if (cardIdLst.Count <= 1)
		{
			updateHudData();
		}

	}

	private void updateHudData()
	{
		cardId = cardIdLst[0].Id;
		isHasHero = cardIdLst[0].IsHave;
		itemData = Ex.GetObject(DataManager.NewItemData, cardId);
		// Card and character records are looked up by the item's Id, so all three tables must
		// share that key.
		cardData = Ex.GetObject(DataManager.CardData, itemData.Id);
		characterData = Ex.GetObject(DataManager.CharacterData, itemData.Id);
		cardInfo = new CardInfo();
		cardInfo.CardId = itemData.Id;
		cardInfo.WeaponId = characterData.DefaultWeapon;
		cardInfo.SkinId = characterData.DefaultSkin;
		// The card stays hidden at zero scale until PlayAnim sets it back to one.
		CardRoot.transform.localScale = Vector3.zero;
		// The flag stays false while heroes are shown and becomes true when the last one closes.
		GameRunningData.Instance.AttachRewardPop = false;
		UpdateUI();
	}

	public override void Update()
	{
		// timer drives the close delay; the voice bookkeeping below only tracks when the current
		// line has ended.
		timer += Time.deltaTime;
		//播放音效
		if (isPlayingHeroSpeek)
		{
			if (playTimming < playLength)
			{
				playTimming += Time.deltaTime;
			}
			else
			{
				isPlayingHeroSpeek = false;
			}
		}
	}

	public void PlayerHeroSpeeking(int cardId)
	{
		// A line still playing is stopped before the next one starts.
		if (isPlayingHeroSpeek)
        {
            if (AudioManager.SoundAudioSource != null)
            {
			    AudioManager.SoundAudioSource.Stop();
            }
		}

        SkinData _cardSkin = DataManager.GetDefaultSkinData(cardId);

		int count = _cardSkin.AudioClipNum;

		playIndex += 1;

        // Wraps to 1 once the index passes AudioClipNum; with a count of 0 the index is also 1.
        if (playIndex > count || playIndex < 1)
        {
			playIndex = 1;
		}

        // The path puts a literal 0 before the index, so index 2 loads a clip ending in _Talk_02.
        string realPath = ResourceType.Sounds + "/Heros/Dialogue/" + _cardSkin.ShortModelName + "_Talk_0" + playIndex.ToString();

        AudioClip clip = GameRunningData.Instance.Load(realPath,CacheResType.None) as AudioClip;

        // A missing clip gives a length of 0, so Update ends the playing state on its next frame.
        if (clip != null)
        {
            playLength = clip.length;
        }
        else
        {
            playLength = 0;
        }
        isPlayingHeroSpeek = true;
        playTimming = 0;
        AudioManager.PlaySoundOnlyOne(realPath, playLength);

    }

    /// <summary>
    /// Steps run in this order: text, fragment bar, frame, card model, animation, then the voice
    /// line.
    /// </summary>
    public void UpdateUI()
    {
        UpdateText();
        UpdateSlider();
        UpdatePicLevel();
        UpdateHero();
        PlayAnim();
        PlayerHeroSpeeking(this.cardId);
    }

    public UserInfo userInfo
    {
        get
        {
            return ProxyUser.Instance.RecLogin.UserInfo;
        }
    }
    private void DebugData()
    {
        foreach (KeyValuePair<int, EncryptInt> item in userInfo.Bag)
        {
            ItemType itemType = Common.GetItemType(item.Key);
            if (itemType == ItemType.CharacterFlagment)                        //碎片
            {
                Debug.LogError(string.Format("当前背包中拥有的碎片{0}数量为{1}", item.Key, item.Value));
            }
            if (itemType == ItemType.FullHero)                                 //完整卡牌
            {
                Debug.LogError(string.Format("当前背包中拥有的完整英熊{0}数量为{1}", item.Key, item.Value));
            }
        }

        foreach (KeyValuePair<int, EncryptInt> item in userInfo.Cards)
        {
            Debug.LogError(string.Format("当前背包中拥有的卡牌｛0｝数量为{1}", item.Key, item.Value));
        }
    }

    public void PlayAnim()
    {
        // Starts the entry animation and shows the card that updateHudData had scaled to zero.
        anim.Play("ShiLianChou_ZhengKa");
        CardRoot.transform.localScale = Vector3.one;
    }

    public void UpdatePicLevel()
    {
        // Without the quality picture nothing is changed, including the frames and the glow.
        if (PicHeroLevel == null)
        {
            PGDebug.LogError("角色品质图片为空!!");
            return;
        }

        Blue_Xian.gameObject.SetActive(false);
        Purple_Xian.gameObject.SetActive(false);
        Orange_Xian.gameObject.SetActive(false);

        ChengKa.SetActive(false);
        LanKa.SetActive(false);
        ZiKa.SetActive(false);

        // C and B take the blue frame and base, A purple, S and SS orange; any other quality
        // leaves all three frames hidden.
        if (characterData.CharacterQuality == CharQuality.C || characterData.CharacterQuality == CharQuality.B)
        {
            Pic_Guang.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardShanGuang/LiangPin 2", false);
            PicTaiZi.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardTaiZi/TaiZi_B", false);
            LanKa.SetActive(true);
            Blue_Xian.gameObject.SetActive(true);
            Blue_Xian.Play();
        }
        else if (characterData.CharacterQuality == CharQuality.A)
        {
            Pic_Guang.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardShanGuang/LiangPin3", false);
            PicTaiZi.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardTaiZi/TaiZi_A", false);
            ZiKa.SetActive(true);
            Purple_Xian.gameObject.SetActive(true);
            Purple_Xian.Play();
        }
        else if (characterData.CharacterQuality == CharQuality.S || characterData.CharacterQuality == CharQuality.SS)
        {
            Pic_Guang.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardShanGuang/LiangPin", false);
            PicTaiZi.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardTaiZi/TaiZi_S", false);
            ChengKa.SetActive(true);
            Orange_Xian.gameObject.SetActive(true);
            Orange_Xian.Play();
        }

        // The badge sprite for both sizes is chosen by the quality's enum name, and each is sized
        // to its texture.
        PicHeroLevel.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_" + characterData.CharacterQuality.ToString(), false);
        PicHeroLevel.MakePixelPerfect();
        PicHeroLevel_Small.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_" + characterData.CharacterQuality.ToString(), false);
        PicHeroLevel_Small.MakePixelPerfect();
    }

    public void UpdateHero()
    {
        if (EasyHero == null)
        {
            Debug.LogError("EasyHero is null!");
            return;
        }
        // Draws the card from cardInfo at the depth held in the depth field, which defaults to
        // 160.
        EasyHero.UpdateUI(cardInfo, false, depth);
    }

    public void UpdateText()
    {
        // An owned hero shows one root and a new hero the other.
        if (isHasHero)
        {
            XinXiaKeRoot.gameObject.SetActive(false);
            XiaKeRoot.gameObject.SetActive(true);
        }
        else
        {
            XinXiaKeRoot.gameObject.SetActive(true);
            XiaKeRoot.gameObject.SetActive(false);
        }
        HeroName.text = Common.GetNameByIp(Ex.GetObject(DataManager.CharacterData, itemData.Id).Name);
    }

    /// <summary>
    /// 碎片
    /// </summary>
    public void UpdateSlider()
    {

        // Only a hero already owned shows the fragment bar; a new hero hides it.
        if (isHasHero)
        {
            SilderRoot.gameObject.SetActive(true);
            SuiPianNum.text = cardData.ChangeFragment.ToString();
            progressValues.Clear();
            //得到当前合成之后的碎片个数

            curSuiPian = Common.GetItemNumber(cardInfo.CardId);

            // The bag count already includes the fragments from this hero, so the earlier count is
            // the current one minus ChangeFragment. For example, 30 now with 10 given means the
            // slider starts at 20 and moves to 30.
            oldSuiPian = curSuiPian - cardData.ChangeFragment;

			PGDebug.LogFormat("之前拥有{0}个碎片", oldSuiPian);
			PGDebug.LogFormat("现在拥有{0}个碎片", curSuiPian);

            int[] cardIArray = cardData.CardFragmentNumArr;

            needSuiPian = 0;
            fullStar = false;
            // CardFragmentNumArr holds the fragments needed at each star. A star count at or past
            // its length means full stars; otherwise the need is the entry at that star, so star 2
            // reads index 2.
            if (cardInfo.CardStar >= cardIArray.Length)
            {
                fullStar = true;
            }
            else
            {
                needSuiPian = cardIArray[cardInfo.CardStar];
            }

            //suipian
            if (!fullStar)
            {
                AlreadySuiPian.text = curSuiPian.ToString() + "/" + needSuiPian.ToString();
            }
            else
            {
                AlreadySuiPian.text = curSuiPian.ToString() + "/已满星";
            }
            // Only the first entry of the array is given to the slider, under key 1.
            progressValues.Add(1, cardIArray[0]);

            SliderCtrl.Init(oldSuiPian, SuiPianSilder, null, null, string.Empty, progressValues);
            SliderCtrl.Play(curSuiPian);
        }
        else
        {
            SilderRoot.gameObject.SetActive(false);
        }
    }

    public override void Invoke_Close()
    {
        // Close requests are ignored during the first second after AddData.
        if (timer < 1)
        {
            return;
        }

        // The card model goes back to the pool before either the next hero or the end of the
        // queue.
        EasyHero.ReturnCardToPool();

        if (cardIdLst.Count > 0)
        {
            cardIdLst.RemoveAt(0);
        }

        // With more heroes queued, the screen is hidden and PlayerNext runs after 0.2 seconds
        // instead of closing.
        if (cardIdLst.Count > 0)
        {
            transform.localScale = Vector3.zero;
            Invoke("PlayerNext", 0.2f);
            return;
        }

        GameRunningData.Instance.AttachRewardPop = true;

        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }

        base.Invoke_Close();
    }

    /// <summary>
    /// Scheduled by name from Invoke_Close; restores the screen's scale and shows the new head of
    /// the queue.
    /// </summary>
    public void PlayerNext()
    {
        transform.localScale = Vector3.one;
        updateHudData();
    }

    public override void AddListener()
    {
        base.AddListener();
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }
}
