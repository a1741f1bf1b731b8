/*
 * Shows the selected lover's character cards in the HeroCard slots and runs the panel's dialog
 * bubble, unlock mask and finger guide. Init sets up the slots and the heart intro, and SetData
 * then picks the lover. UpdateUI chooses card ids by happiness, the server clothing limit and lock
 * state, fills the slots and links each card's Lover component to the others, and InitFinger
 * starts the guide. Lover clicks come back through ClickLover, and Update moves the finger between
 * three fixed points until the guide stops.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class LoverPanel : MonoBehaviour
{
    /// <summary>
    /// Setting _firstUpdateUI makes the next UpdateUI fade the cards in. The big heart is shown
    /// here and hidden again when HeartShow's 0.2 second effect calls HeartShowAnimCallback.
    /// </summary>
    public void Init(HudLove manager)
    {
        this._manager = manager;
        this._firstUpdateUI = true;
        this.BubbleAnim.enabled = false;
        for (int i = 0; i < Heros.Count; i++)
        {
            Heros[i].Init();
        }
        DingQingFx.gameObject.SetActive(false);
        BigHeart.SetActive(true);
        HeartShow.Do(0.2f, callback: HeartShowAnimCallback);
    }

    HudLove _manager;
    public List<HeroCard> Heros;
    private int _loveId;
    private LoveData _loveData;
    private HappinessData _happinessData;
    public ParticleSystem DingQingFx;
    public GameObject MaskCloth;//未解锁遮罩
    public List<PanelEffect> BubbleEffects;//缩小、消失
    public Animator BubbleAnim;
    public UILabel LoverDialog;
    public GameObject BigHeart;
    public PanelEffect HeartShow;//消失

    CharacterBase _character;
    private bool _unLockLoverSys;
    private bool _needShowFinger;
    private bool _stopFingerGuide;
    public GameObject FingerGuide;
    private float _fingerTiming;
    /// <summary>
    /// This is a 1-based position in _fingerPoss: the finger sits at
    /// _fingerPoss[_LoverParterTypeIndex - 1], so only 1 to 3 are valid.
    /// </summary>
    private int _LoverParterTypeIndex;

    private bool _firstUpdateUI = true;

    /// <summary>
    /// Finger positions in local space, from top to bottom, one for each index 1 to 3.
    /// </summary>
    Vector3[] _fingerPoss = new Vector3[]{
        new Vector3(-10,135,0),
        new Vector3(-10,40,0),
        new Vector3(-10,-40,0),
    };

    /// <summary>
    /// UpdateUI must run first, because InitFinger reads _loveData, which UpdateUI loads.
    /// </summary>
    public void SetData(int loveId)
    {
        this._loveId = loveId;
        this.UpdateUI();
        this.InitFinger();
    }

    /// <summary>
    /// 获取爱人信息
    /// </summary>
    public void UpdateUI()
    {
        int happiness = (int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[this._loveId].Happiness;
        this._happinessData = DataManager.GetHappinessData(this._loveId, happiness);
        this._loveData = DataManager.LoveData.GetObject(this._loveId);
        // LoversArr lists the card ids to show, one per slot.
        int[] ss = this._happinessData.LoversArr;
        // When the current happiness type is above the server's BeautyClothes limit, the cards of
        // the type equal to that limit are shown instead, if such data exists.
        if ((int)_happinessData.HappinessType > ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes)
        {
            HappinessData data = DataManager.GetHappinessDataByHappinessType(this._loveId, (HappinessType)ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes);
            if (data != null)
            {
                ss = data.LoversArr; ;
            }
        }

        // A locked lover shows the cards of its LockShowHappiness, also held to the limit. A limit
        // of 0 falls back to Calm.
        if (this.ShowMaskCloth())
        {
            HappinessType lockShowHappiness = _loveData.LockShowHappiness;
            if ((int)lockShowHappiness > ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes)
            {
                lockShowHappiness = (HappinessType)ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes;
                if (lockShowHappiness == 0)
                {
                    lockShowHappiness = HappinessType.Calm;//加入默认焕发
                }
            }

            HappinessData data = DataManager.GetHappinessDataByHappinessType(this._loveId, lockShowHappiness);

            if (data != null)
            {
                ss = data.LoversArr;
            }
        }
        // 角色Id
        int actCount = 0;
        for (int i = 0; i < this.Heros.Count; i++)
        {
            // Filled slots run from 0 without gaps, so actCount equals i here. Slots beyond the
            // card count go back to the pool.
            if (i < ss.Length)
            {
                CardInfo cardInfo = new CardInfo();
                cardInfo.CardId = ss[i];
                this.Heros[i].UpdateUI(cardInfo, false, 32, "UI");
                // One card is drawn at full size and two cards at 0.85. Any other count keeps its
                // current scale.
                if (ss.Length == 1)
                {
                    Heros[actCount].transform.localScale = Vector3.one;
                }
                else if (ss.Length == 2)
                {
                    Heros[actCount].transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);  
                }
                // Only on the first update after Init do the cards fade from transparent to white.
                // _character then ends as the last filled card, which Update watches for the
                // "Stand" state.
                if (_firstUpdateUI)
                {
                    Heros[actCount].card.AnimaCtrl.ShowColor(0.8f, 1, new Color(1f, 1f, 1f, 0f), Color.white, 0f);
                    _character = this.Heros[actCount].card;
                }
                actCount++;
            }
            else
            {
                this.Heros[i].ReturnCardToPool();
            }
        }
        System.Collections.Generic.List<Lover> lovers = new System.Collections.Generic.List<Lover>();
        for (int x = 0; x < this.Heros.Count; x++)
        {
            if (this.Heros[x].card != null)
            {
                var lover = this.Heros[x].card.GetComponent<Lover>();
                if (lover != null)
                {
                    lovers.Add(lover);
                }
            }
        }

        // Each Lover gets every other Lover as its partners. With cards A, B and C, A receives B
        // and C.
        for (int y = 0; y < lovers.Count; y++)
        {
            var me = lovers[y];
            System.Collections.Generic.List<Lover> others = new List<Lover>();
            for (int z = 0; z < lovers.Count; z++)
            {
                if (me != lovers[z])
                {
                    others.Add(lovers[z]);
                }
            }
            me.Init(this._manager, others, _loveData);
        }

        this.MaskCloth.SetActive(ShowMaskCloth());
        this._firstUpdateUI = false;
        this.UpdateBubbleDisplay();
    }

    /// <summary>
    /// Fades each active card from white back to transparent, the reverse of the fade-in in
    /// UpdateUI.
    /// </summary>
    public void OnCloseHud()
    {
        for (int i = 0; i < this.Heros.Count; i++)
        {
            if (Heros[i].card != null && Heros[i].card.gameObject.activeSelf)
            {
                Heros[i].card.AnimaCtrl.ShowColor(0.8f, 1, Color.white, new Color(1f, 1f, 1f, 0f), 0f);
            }
        }
    }

    /// <summary>
    /// 爱人带大暗红色荧光环向上飘的效果
    /// </summary>
    public void PlayHeroUpFx()
    {
        this.DingQingFx.gameObject.SetActive(true);
        this.DingQingFx.Clear();
        this.DingQingFx.Play(true);
    }

    /// <summary>
    /// 是否显示遮罩
    /// </summary>
    /// <returns></returns>
    public bool ShowMaskCloth()
    {
        // True when the love system is locked or this lover is not unlocked. It reads _loveData,
        // so UpdateUI must already have loaded it.
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            return true;
        }
        if (!Common.UnlockLover(this._loveData.Id))
        {
            return true;
        }
        return false;
    }

   /// <summary>
   /// The animator is disabled while the bubble pops in, and PanelEffectComplete re-enables it
   /// after BubbleEffects[0] finishes.
   /// </summary>
   public void PlayBubble()
    {
        this.BubbleAnim.enabled = false;

        // With the system locked, the text names the unlock level of the first LoveSystem entry in
        // SystemData.
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            SystemData systemData = null;
            foreach (var data in DataManager.SystemData)
            {
                if (data.SystemType == SystemType.LoveSystem)
                {
                    systemData = data;
                    break;
                }
            }
           this.LoverDialog.text = string.Format("通过第{0}关就能一起修炼噢", systemData.UnlockLevel);
        }
        else if (this._manager.LoveRightPanel.LoveMajorPanel.gameObject.activeSelf)
        {
            if (this._happinessData != null)
            {
                this.LoverDialog.text = this._happinessData.MajorPaoPaoTip;
            }
        }
        else if (this._manager.LoveRightPanel.LoveSendLikingPanel.gameObject.activeSelf)
        {
            this.LoverDialog.text = "送我礼物可以提升战力哦！";
        }
        // When no branch applies, the earlier text stays. BubbleEffects needs at least two
        // entries: 0 shows the bubble and 1 hides it.
        this.BubbleEffects[0].Do(1f, callback: PanelEffectComplete);

        // Cancelling first means repeated calls restart the 10 second timer instead of closing
        // early.
        CancelInvoke("CloseBubble");
        Invoke("CloseBubble", 10f);
    }

    public void CloseBubble()
    {
        this.BubbleEffects[1].Do(0f);
    }

    public void PanelEffectComplete()
    {
       this.BubbleAnim.enabled = true;
    }

    public void HeartShowAnimCallback()
    {
        BigHeart.SetActive(false);
    }

    /// <summary>
    ///  回收角色1
    /// </summary>
    public void ReturnCardToPool()
    {
        // Cards are reset to scale 1 and unparented before pooling, which undoes the 0.85 scale.
        for (int i = 0; i < this.Heros.Count; i++)
        {
            if (this.Heros[i] != null)
            {
                if (this.Heros[i].card != null)
                {
                    this.Heros[i].card.transform.localScale = Vector3.one;
                    this.Heros[i].card.transform.parent = null;
                }
                this.Heros[i].ReturnCardToPool();
            }
        }
    }

    public void UpdateBubbleDisplay()
    {

        // The bubble is shown only when the server's BeautyClothes value is above 1.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.BeautyClothes <= 1)
        {
            this.BubbleAnim.gameObject.SetActive(false);
        }
        else
        {
            this.BubbleAnim.gameObject.SetActive(true);
        }
    }

    public void InitFinger()
    {
        _fingerTiming = 0;
        // A locked system sets the guide to need the finger from index 1 but leaves it stopped. An
        // unlocked system neither needs nor shows the finger and keeps the current index.
        if (!SystemUtil.IsUnlockSystem(SystemType.LoveSystem))
        {
            _unLockLoverSys = false;
            _needShowFinger = true;
            _stopFingerGuide = true;
            _LoverParterTypeIndex = 1;

        }
        else
        {
            this._unLockLoverSys = true;
            this._needShowFinger = false;
        }

        // Only lover id 1 shows the guide and clears the stop flag, starting at the first
        // position. For every other lover the guide is hidden.
        if (this.FingerGuide != null && this._loveData.Id == 1)
        {
            this.FingerGuide.SetActive(true);
            this._stopFingerGuide = false;
            this.FingerGuide.transform.localPosition = _fingerPoss[0];
        }
        else if (this.FingerGuide != null)
        {
            this.FingerGuide.SetActive(false);
        }
    }

    public void Update()
    {
        if (_stopFingerGuide)
        {
            return;
        }

        if (this._character == null)
        {
            return;
        }

        // While the character is not standing and the system is locked, the finger hides and its
        // timer restarts, so it waits for the reaction to end.
        if (!this._character.AnimaCtrl.Animator.GetCurrentAnimatorStateInfo(0).IsName("Stand"))
        {
            if (!this._unLockLoverSys)
            {
                this.FingerGuide.SetActive(false);
                this._fingerTiming = 0;
                return;
            }
        }
        else
        {
            // In the standing state, the finger is wanted only while the system is locked.
            if (!this._unLockLoverSys)
            {
                this._needShowFinger = true;
            }
            else
            {
                this._needShowFinger = false;
            }
        }

        this._fingerTiming += Time.deltaTime;
        this.FingerGuide.SetActive(this._needShowFinger);
        // After each 5 seconds of showing, the finger moves to the next point. Example from index
        // 1: after 5 s it moves to (-10,40), after 10 s to (-10,-40), and after 15 s the guide
        // stops.
        if (this._needShowFinger && this._fingerTiming > 5f/*开启延迟显示*/)
        {
            if (_LoverParterTypeIndex < 3)
            {
                _LoverParterTypeIndex++;
                this.FingerGuide.transform.localPosition = _fingerPoss[_LoverParterTypeIndex - 1];
                this._fingerTiming = 0;
            }
            else
            {
                this.FingerGuide.SetActive(false);
                this._needShowFinger = false;
                _stopFingerGuide = true;
                if (this.FingerGuide.activeSelf)
                {
                    this.FingerGuide.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Called by Lover after a click. A visible finger below index 3 moves to the next point and
    /// its timer resets; otherwise the guide stops until InitFinger clears the stop flag.
    /// </summary>
    public void ClickLover()
    {
        if (this.FingerGuide == null)
        {
            return;
        }
        if (this.FingerGuide != null && this.FingerGuide.activeSelf && _LoverParterTypeIndex != 3)
        {
            _LoverParterTypeIndex++;
            this.FingerGuide.transform.localPosition = _fingerPoss[_LoverParterTypeIndex - 1];
            this._fingerTiming = 0;
        }
        else
        {
            this.FingerGuide.SetActive(false);
            this._needShowFinger = false;
            _stopFingerGuide = true;
        }
    }
}
