/*
 * Popup that presents a newly obtained fashion item or weapon, with a card frame and glow chosen
 * by item quality. SetData stores the item, sets the frame and name, and then builds the display
 * at once. For a synthesis result it instead plays the synthesis animation and waits for the
 * Weapons_HeCheng_SUCCESS broadcast, whose handler OnHeCheng builds it. CreateUI spawns a single
 * item view, starts the panel effects and fills the title and attribute panel. Closing is ignored
 * until the screen has been open 1.2 seconds, after which the stored callback runs.
 */
using PG;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;
using System;
public class HudGetFashion : HudBase
{
    public List<PanelEffect> Effects;
    /// <summary>
    /// Delay for each entry of Effects, matched by index; it needs at least as many entries as
    /// Effects.
    /// </summary>
    public List<float> EffectDelays;

    public Transform FashionItemRoot;

    public GameObject TitleRoot;
    public UILabel TitleLbl;


    public LANSALIXPanel LANSALIXPanel;

    #region 卡牌鉴赏图和光芒特效代码
    public GameObject ChengKa, LanKa, ZiKa;
    public ParticleSystem Blue_Xian, Purple_Xian, Orange_Xian;
    public GameObject NewWeapon;
    public UILabel FragLbl, FragDesc;
    public UILabel NameLbl;
    public UI2DSprite Pic_Guang;
    public Animator HeChengAni;
    #endregion

    /// <summary>
    /// Created once by CreateFashionItem and reused by later CreateUI calls on this screen.
    /// </summary>
    FashionItem _fashionItem;

    Animation _animation;

    /// <summary>
    /// Set by SetData; fragment text appears only when this is true and the item is a weapon
    /// fragment.
    /// </summary>
    bool _isFrag;
    /// <summary>
    /// True when the screen shows a synthesis result; the item view is then built only after the
    /// success broadcast.
    /// </summary>
    bool _isHeCheng;

    public System.Action m_CloseCallback;

    FashionData _fashionData;

    ItemType _itemType;

    public HudGetFashion()
    {

    }


    #region HUD 相关的 方法

    public override void Init1()
    {
        base.Init1();
        // The synthesis animation stays hidden until SetData asks for it.
        HeChengAni.gameObject.SetActive(false);
    }

    public override void AddListener()
    {
        base.AddListener();
        // Synthesis success triggers CreateUI; ReleaseListener removes this listener again.
        BroadcastMsg.Instance.AddListener(MSG_HUD.Weapons_HeCheng_SUCCESS.ToString(), OnHeCheng);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.Weapons_HeCheng_SUCCESS.ToString(), OnHeCheng);
    }
    #endregion


    public void OnHeCheng()
    {
        CreateUI();
    }

    public void SetData(FashionData fashionData, ItemType itemType, bool isFrag = false, System.Action _callback = null, bool isHeCheng = false)
    {
        _isHeCheng = isHeCheng;

        _fashionData = fashionData;
        _itemType = itemType;
        _isFrag = isFrag;

        #region 卡牌鉴赏图和光芒特效代码
        TitleLbl.gameObject.SetActive(false);
        // Runs after _isFrag is stored, since UpdatePicLevel reads it.
        UpdatePicLevel(fashionData);

        if (_itemType == ItemType.Weapon)
        {
            // Weapons are named after the character they belong to, looked up through CardData by
            // CharacterId, with a fixed suffix.
            NameLbl.text = Common.GetNameByIp(Ex.GetObject(DataManager.CardData, fashionData.CharacterId).Name) + "神兵";
        }
        else
        {
            NameLbl.text = fashionData.Name;
        }
        // For a synthesis the display is built later by OnHeCheng; otherwise it is built straight
        // away.
        if (_isHeCheng)
        {
            HeChengAni.gameObject.SetActive(true);
            HeChengAni.Play(0);
        }
        else
        {
            CreateUI();
        }

        #endregion
        
        // The callback is stored last and is used only by Invoke_Close.
        m_CloseCallback = _callback;
    }

    void CreateUI()
    {
        // Creates the item view only on the first call; later calls reuse it.
        CreateFashionItem(_isHeCheng);

        TitleRoot.transform.localPosition = new Vector3(0, 100, 0);
        LANSALIXPanel.transform.localPosition = new Vector3(0, -300, 0);

        _fashionItem.Init(null, _fashionData, 1.4f, null);
        _fashionItem.SetData(_fashionData, true, false);
        _fashionItem.gameObject.SetActive(true);
        // Each effect starts with the delay at the same index in EffectDelays.
        for (int i = 0; i < Effects.Count; i++)
        {
            Effects[i].Do(EffectDelays[i]);
        }
        _fashionItem.CostItemDisplayRoot.SetActive(false);

        // Weapons show the NewWeapon marker instead of the title label; other types get a title
        // built from the fashion type's name.
        if (_itemType == ItemType.Weapon)
        {
            TitleLbl.gameObject.SetActive(false);
            NewWeapon.SetActive(true);
        }
        else
        {
            TitleLbl.gameObject.SetActive(true);
            NewWeapon.SetActive(false);
            TitleLbl.text = "获得新" + FashionUtil.GetFashionName(_itemType);
        }

        // Fills the attribute panel with the attack, defence and health bonuses.
        LANSALIXPanel.UpdateUI(_fashionData.AddAttack, _fashionData.AddDefence, _fashionData.AddHealth);

        AudioManager.PlaySound(AudioManager.UpgradePath);
    }

    public void CreateFashionItem(bool isHecheng = false)
    {
        if (_fashionItem != null)
        {
            return;
        }

        // The item prefab is loaded without caching and parented under FashionItemRoot at unit
        // scale and zero offset.
        _fashionItem = Instantiate<GameObject>(GameRunningData.Instance.Load(ResourceType.Hud.ToString() + "/$Items/FashionItem", CacheResType.None) as GameObject).GetComponent<FashionItem>();
        _fashionItem.transform.parent = FashionItemRoot.transform;
        _fashionItem.transform.localScale = Vector3.one;
        _fashionItem.transform.localPosition = Vector3.zero;

        // The Offset sprite starts fully transparent and the collider is turned off, so the view
        // cannot be clicked. Only the synthesis path restores full alpha directly here.
        _fashionItem.Offset.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 0f);
        _fashionItem.GetComponent<Collider2D>().enabled = false;

        #region hecheng
        if (!isHecheng)
        {
            // A new Animation component is added, and its clip is registered under the clip's own
            // name before it plays.
            _animation = _fashionItem.gameObject.AddComponent<Animation>();

            AnimationClip clip = GameRunningData.Instance.Load<AnimationClip>(ResourceType.Animation.ToString() + "/GetFashionItem", CacheResType.None);

            _animation.AddClip(clip, clip.name);
            _animation.clip = clip;

            _animation.Play();
        }
        else
        {
            _fashionItem.Offset.GetComponent<UI2DSprite>().color = new Color(1f, 1f, 1f, 1f);
        }
        #endregion
    }

    public override void Invoke_Close()
    {
        // _timing comes from the base class; close requests within the first 1.2 seconds are
        // ignored, and the callback runs after the base close.
        if (_timing < 1.2f)
        {
            return;
        }
        base.Invoke_Close();

        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
    }

    /// <summary>
    /// All frames and glow lines are hidden first, so only the one for this quality is left on; the
    /// item record decides the fragment text and the quality.
    /// </summary>
    public void UpdatePicLevel(FashionData fashionData)
    {
        Blue_Xian.gameObject.SetActive(false);
        Purple_Xian.gameObject.SetActive(false);
        Orange_Xian.gameObject.SetActive(false);
        ChengKa.SetActive(false);
        LanKa.SetActive(false);
        ZiKa.SetActive(false);
        NewItemData data = Ex.GetObject(DataManager.NewItemData, fashionData.ItemId);
        Pic_Guang.gameObject.SetActive(true);

        // Fragment text appears only for a weapon fragment when SetData asked for fragment
        // display. It shows the WeaponFragmentId item's name, then * and FragmentNum, for example
        // a name followed by *5.
        if (data.ItemType ==  (int)ItemType.WeaponFragment && _isFrag)
        {
            FragLbl.gameObject.SetActive(true);

            int num = fashionData.FragmentNum;
            
            FragDesc.text = Ex.GetObject(DataManager.NewItemData, fashionData.WeaponFragmentId).Name + "*" + num;
        }
        else
        {
            FragLbl.gameObject.SetActive(false);
        }
        // Weapons show no glow and no quality frame, and stop here.
        if (data.ItemType == (int)ItemType.Weapon)
        {
            Pic_Guang.gameObject.SetActive(false);
            return;
        }
        // Quality 1 to 3 picks the blue frame, 4 purple and 5 orange. Any other value leaves every
        // frame hidden while the glow stays on with its previous sprite.
        switch (data.ItemQuality)
        {
            case 1:
            case 2:
            case 3:
                Pic_Guang.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardShanGuang/LiangPin 2");
                LanKa.SetActive(true);
                Blue_Xian.gameObject.SetActive(true);
                Blue_Xian.Play();
                break;
            case 4:
                Pic_Guang.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardShanGuang/LiangPin3");
                ZiKa.SetActive(true);
                Purple_Xian.gameObject.SetActive(true);
                Purple_Xian.Play();
                break;
            case 5:
                Pic_Guang.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardShanGuang/LiangPin");
                ChengKa.SetActive(true);
                Orange_Xian.gameObject.SetActive(true);
                Orange_Xian.Play();
                break;
        }

    }


}
