/*
 * Shows a character model as a UI card. UpdateUI resolves the skin's model and borrows a pooled
 * instance, or reuses the current one. LoadCardObjCallBack then parents and scales the model,
 * initialises it, sets the name and tier visuals, and calls UpdateBattleCase to set up the deploy
 * button. Card id 0 is a camp slot: it hides the model and shows JianYing instead. Replaced models
 * go back to the pool through ReturnCardToPool, which starts a hide timer for each character id in
 * _hidings; Init, OnDisable and OnDestroy cancel all of these timers. ChangeFashion equips weapons
 * or skins, and a skin change rebuilds the card through UpdateUI.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HeroCard : MonoBehaviour
{
    public bool OnlyShowHero;
    public bool PlayAnimAtStart;

    public CharacterBase card;
    /// <summary>
    /// Applied uniformly to the model's local scale, so 70 gives (70, 70, 70).
    /// </summary>
    public int Scale = 70;

    public Transform CardRoot;
    public UILabel cardname;
    public Transform CardLevelRoot;

    public UI2DSprite CardLevelBg;

    public bool NeedBattleBtn;
    public bool SetGoToBtnActive = true;

    public GameObject JianYing;

    int _cardId;
    /// <summary>
    /// The pool key in the form "&lt;ResourceType&gt;/&lt;model name&gt;". ReturnCardToPool returns
    /// the card under this same key, so it must still match the path the model was borrowed with.
    /// </summary>
    string _prefabPath;

    private CardInfo _cardInfo;
    string _layerStr;
    Vector3 originalscale = new Vector3(0.5f, 0.5f, 0.5f);

    ResourceType _modelPathType;

    /// <summary>
    /// Set by Init; when true, _HandleCardNameLbl may shorten the displayed name.
    /// </summary>
    private bool m_isChangeName;

    string _modelName;
    int _charDepth;
    bool _needFight;
    bool _isAddLayer;
    /// <summary>
    /// The weapon id saved when a skin forces its extra weapon, or 0 when none is saved. The next
    /// skin change that brings no extra weapon restores it.
    /// </summary>
    int _especial;

    /// <summary>
    /// The last layer and order passed to ChangeSpriteRenderLayer; ChangeFashion reapplies them
    /// after a weapon is equipped.
    /// </summary>
    string _curLayer;
    int _curOrder;

    private SpriteRenderer[] spriteRenders;
    private Uni2DSprite[] uni2DSprites;
    private Anima2D.SpriteMeshInstance[] spriteMeshInstances;

    /// <summary>
    /// 前往战斗按钮
    /// </summary>
    public GoToBattleBtn GoToBattleBtn;
    GameObject _goToBattleEffect;
    /// <summary>
    /// 战斗特效的位置
    /// </summary>
    public GameObject GoToBattleEffectRoot;

    /// <summary>
    /// 存储卡片ID 与隐藏计时器的对应关系
    /// </summary>
    private Dictionary<int, int> _hidings = new Dictionary<int, int>();

    

    /// <summary>
    /// Cancels every pending hide timer but leaves the current card in place.
    /// </summary>
    public void Init(bool isChangeName = false)
    {
        m_isChangeName = isChangeName;

        foreach (var item in _hidings)
        {
            GameRunningData.Instance.RemoveTimer(item.Value);
        }
        _hidings.Clear();
    }
    
    public void UpdateUI(CardInfo cardInfo, bool needBattleBtn = false, int charDepth = 32, string layerStr = "Default", bool needFight = true,
                         bool isModel = false, bool isAsync = false,
                         bool isAddLayer = false)
    {
        // 初始化路径
        if (Application.loadedLevelName == SceneName.Test.ToString() || isModel)
        {
            // The Test scene or an explicit isModel request uses the full Model path. Otherwise
            // ModelEasy is used, which also selects the pooled HeroCard_Simple borrow below.
            _modelPathType = ResourceType.Model;
        }
        else
        {
            _modelPathType = ResourceType.ModelEasy;
        }
        _cardInfo = cardInfo;

        if (null == _cardInfo)
        {
            // Returning here leaves the previous model displayed, although the path type above has
            // already changed.
            return;
        }

        _isAddLayer = isAddLayer;
        NeedBattleBtn = needBattleBtn;
        _layerStr = layerStr;

        if (null != CardLevelRoot)
        {
            CardLevelRoot.gameObject.SetActive(false);
        }

        if (null != CardLevelBg)
        {
            CardLevelBg.gameObject.SetActive(false);
        }

        #region 加载卡片

        if (_cardInfo.CardId == 0) //建营
        {
            // The camp slot keeps the current model object hidden in card instead of returning it
            // to the pool. It then only refreshes the battle button.
            if (null != card)
            {
                card.gameObject.SetActive(false);
            }

            if (null != cardname)
            {
                cardname.text = string.Empty;
            }

            if (null != CardLevelRoot)
            {
                CardLevelRoot.gameObject.SetActive(false);
            }

            if (null != JianYing)
            {
                JianYing.SetActive(true);
            }

            UpdateBattleCase();
            return;
        }
        
        //出战按钮显示
        SetGoToBtnActive = true;
        
        SkinData skinData = DataManager.GetSkinDataByID(_cardInfo.CardId, _cardInfo.SkinId);
        // An unknown skin logs an error and stops, and the old model stays on screen.
        if (skinData == null)
        {
            Debug.LogError(string.Format("{0}没有这个皮肤{1}：", _cardInfo.CardId, _cardInfo.SkinId));
            return;
        }
        _modelName = skinData.ModelName;

        if (null != card)
        {
            // Cancels any hide timer left over from an earlier return of this character, so it
            // cannot deactivate a model that is reused below.
            RemoveHidingTimer(card.CharacterData.Id);
        }

        //构建加载回调函数参数
        _needFight = needFight;
        _charDepth = charDepth;


        // Reloads when the model path changes or no model is held. For example, the same skin
        // switched from ModelEasy to Model is borrowed again. Otherwise the current object goes
        // back through the callback to be initialised again.
        if (_prefabPath != _modelPathType + "/" + _modelName || card == null)
        {
            ReturnCardToPool();

            _prefabPath = _modelPathType + "/" + _modelName;
            _cardId = _cardInfo.CardId;
            GameObject obj = null;
           	if (_modelPathType == ResourceType.ModelEasy)
            {
                obj = Singleton<PoolManager>.Instance.BorrowResource(_prefabPath, 1, CacheResType.HeroCard_Simple, false);
            }
            else
            {
                obj = Singleton<PoolManager>.Instance.BorrowResource(_prefabPath, 0, CacheResType.None);
            }
            // A null param tells the callback that obj is already an instance to use directly, not
            // an asset to instantiate.
            LoadCardObjCallBack(null, obj);
        }
        else
        {
            HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
            LoadCardObjCallBack(null, card.gameObject);
        }

        #endregion
    }

    /// <summary>
    /// A non-null _param means _obj is an asset that must be instantiated; a null one means _obj is
    /// a ready instance. The wait panel is closed first, so it also closes when loading fails.
    /// </summary>
    void LoadCardObjCallBack(ResLoadParams _param, UnityEngine.Object _obj)
    {
        HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel);
        if (_obj == null)
        {
            return;
        }

        GameObject obj = null;
        if (_param == null)
        {
            obj = (GameObject)_obj;
        }
        else
        {
            obj = (GameObject)Instantiate(_obj);
        }

        // Strips Unity's "(Clone)" suffix from the instance name.
        obj.name = obj.name.Replace("(Clone)", string.Empty);
        
        if (obj == null)
        {
            _prefabPath = ResourceType.Model + "/" + _modelName;
            obj = Singleton<PoolManager>.Instance.BorrowResource(_prefabPath, 0, CacheResType.None);
        }
        if (obj == null)
        {
            return;
        }

        // Everything below assumes the object carries a CharacterBase component.
        card = obj.GetComponent<CharacterBase>();

        // Parents the model under CardRoot, or under this object if there is none, and centres it
        // there.
        card.transform.parent = CardRoot != null ? CardRoot : transform;
        card.transform.localPosition = Vector3.zero;
        originalscale = card.transform.localScale;
        card.transform.localScale = new Vector3(Scale, Scale, Scale);

        if (card.AnimaCtrl.GetComponent<BoxCollider2D>() != null)
        {
            card.AnimaCtrl.GetComponent<BoxCollider2D>().enabled = false;
        }

        // This data's Id later keys the hide timer when the model is returned.
        card.CharacterData = Ex.GetObject(DataManager.CharacterData, _cardInfo.CardId);

        card.AnimaCtrl.Init(null, _needFight);

        card.AnimaCtrl.OnAppear();

        card.WeaponCtrl.Init(card, _cardInfo.WeaponId);

        // Puts the model on the "UI" sorting layer at _charDepth (default 32), offset from the
        // existing orders when _isAddLayer is true.
        ChangeSpriteRenderLayer("UI", _charDepth, _isAddLayer);

        
        Rigidbody2D rigidbody2D = card.AnimaCtrl.GetComponent<Rigidbody2D>();
        if (rigidbody2D != null)
        {
            // A kinematic body is not moved by physics, so the displayed model stays where it was
            // placed.
            rigidbody2D.isKinematic = true;
        }

        SkinData skinData = DataManager.GetSkinDataByID(_cardInfo.CardId, _cardInfo.SkinId);

        FashionData fashionData = DataManager.GetFashionDataByFashionId(ItemType.Weapon, _cardInfo.WeaponId);
        // Equipping goes through ChangeFashion, which reapplies the stored layer and order with
        // isAdd false.
        if (null != fashionData)
        {
            ChangeFashion(fashionData, ItemType.Weapon);
        }

        // The special value "Anything" leaves the card's layer untouched; otherwise the card is
        // switched to the named layer when it differs.
        if (_layerStr != "Anything" && card.gameObject.layer != LayerMask.NameToLayer(_layerStr))
        {
            card.transform.ChangeLayer(LayerMask.NameToLayer(_layerStr));
        }

        // The name falls back from CardData to the skin name and then to empty, and is passed
        // through Common.GetNameByIp before display.
        CardData cardData = Ex.GetObject(DataManager.CardData, _cardId);
        if (cardname != null)
        {
            string cardNameStr = string.Empty;
            if (cardData != null)
            {
                cardNameStr = cardData.Name;
            }
            else if (skinData != null)
            {
                cardNameStr = skinData.Name;
            }

            cardNameStr = Common.GetNameByIp (cardNameStr);
            
            cardname.text = cardNameStr;
            
            this._HandleCardNameLbl(this.cardname);
        }

        if (cardData != null)
        {
            int level = cardData.Level;
            if (null != CardLevelRoot)
            {
                if (null != CardLevelBg)
                {
                    CardLevelBg.gameObject.SetActive(true);
                }
                // A normal card passes its level to SetChildActive and loads a background named
                // after its CARD_LEVEL value. A DoubleSCard passes 0 and uses the SS background.
                if (!cardData.DoubleSCard)
                {
                    CardLevelRoot.SetChildActive(cardData.Level);
                    if (null != CardLevelBg)
                    {
                        CardLevelBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_" + (CARD_LEVEL) cardData.Level);
                    }
                }
                else
                {
                    CardLevelRoot.SetChildActive(0);
                    if (null != CardLevelBg)
                    {
                        CardLevelBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_SS");
                    }
                }
                
            }
        }
        else if (_cardId == 152)
        {
            // Card 152 without CardData gets fixed values: 3 for SetChildActive and the B
            // background.
            if (null != CardLevelRoot) CardLevelRoot.SetChildActive(3);
            if (null != CardLevelBg)
            {
                CardLevelBg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Card/$CardLevel/CardLevel_BG_B");
            }
        }

        if (null != card)
        {
            // Resets sprite colours, shows the model and its level widgets, and hides the camp
            // marker.
            card.AnimaCtrl.ResetSpriteColor();
            card.gameObject.SetActive(true);

            if (null != JianYing)
            {
                JianYing.SetActive(false);
            }

            if (null != CardLevelRoot)
            {
                CardLevelRoot.gameObject.SetActive(true);
            }
            if (null != CardLevelBg)
            {
                CardLevelBg.gameObject.SetActive(true);
            }
        }

        //加载出战按钮
        UpdateBattleCase();
    }

    void _HandleCardNameLbl(UILabel cardNameLbl)
    {
        // Runs only after Init(true), and then replaces one exact full name with its shorter form.
        if (!this.m_isChangeName) return;
        
        string name = cardNameLbl.text;

        if (name.Equals("龙骑士尹大侠")) cardNameLbl.text = "龙骑士";
    }

    /// <summary>
    /// Weapon: after a successful equip, the id is stored in _cardInfo and in
    /// ConfigManager.TestWeaponId, and the last layer and order are reapplied. Skin: after a
    /// successful equip, the skin id is stored. If the skin has MoreWeaponId and FashionUtil
    /// reports the fashion as not owned, that weapon replaces the current one, which is saved in
    /// _especial. A later skin without this swap restores _especial, but only if it belongs to this
    /// character, and then clears it. UpdateUI then rebuilds the card, borrowing a new model when
    /// the model name changed.
    /// </summary>
    public void ChangeFashion(FashionData fashionData, ItemType itemType)
    {
        if (itemType == ItemType.Weapon)
        {
            if (null != card)
            {
                if (card.WeaponCtrl.EquipWeapon(fashionData as WeaponData, true))
                {
                    _cardInfo.WeaponId = fashionData.Id;
                    ConfigManager.Instance.TestWeaponId = fashionData.Id;

                    ChangeSpriteRenderLayer(_curLayer, _curOrder);
                }
            }
        }
        else if (itemType == ItemType.Skin)
        {
            if (null != card)
            {
                bool addMoreWeapon = false;
                if (card.SkinCtrl.EquipSkin(fashionData as SkinData))
                {
                    _cardInfo.SkinId = fashionData.Id;
                    SkinData skinData = fashionData as SkinData;
                    if (skinData.MoreWeaponId != 0)
                    {
                        // Here the list is requested for the skin item type, and only its nullness
                        // is checked.
                        var weaponList = FashionUtil.GetFashions(itemType);
                        if (null != weaponList)
                        {
                            if (!FashionUtil.HasThisFashion(fashionData, itemType))
                            {
                                _especial = _cardInfo.WeaponId;
                                _cardInfo.WeaponId = skinData.MoreWeaponId;
                                ConfigManager.Instance.TestWeaponId = skinData.MoreWeaponId;
                                addMoreWeapon = true;
                            }
                        }
                    }
                    //换回默认武器
                    if (addMoreWeapon == false && _especial != 0)
                    {
                        FashionData fD = DataManager.GetFashionDataByFashionId (ItemType.Weapon, _especial);
                        if (fD != null && fD.CharacterId == _cardInfo.CardId)
                        {
                            _cardInfo.WeaponId = _especial;
                            ConfigManager.Instance.TestWeaponId = _especial;
                        }
                        _especial = 0;
                    }

                    //重新加载所有模型
                    UpdateUI(_cardInfo, NeedBattleBtn, _charDepth, _layerStr, _needFight, _modelPathType == ResourceType.Model, false, _isAddLayer);
                }
            }
        }
    }

    /// <summary>
    /// Applies the sorting layer to every SpriteRenderer, Uni2DSprite and SpriteMeshInstance under
    /// the card, inactive ones included. With isAdd, order is added to each existing order: 5
    /// applied to orders 0, 1, 2 gives 5, 6, 7, and a second call would add 5 again. Without isAdd,
    /// all parts get the same order, so their relative order is lost. The layer and order are
    /// stored for ChangeFashion even when isAdd was used.
    /// </summary>
    public void ChangeSpriteRenderLayer(string layer,int order,bool isAdd = false)
    {
        if (null == card)
        {
            return;
        }

        _curLayer = layer;
        _curOrder = order;

        int layerID = SortingLayer.NameToID(layer);
        spriteRenders = card.GetComponentsInChildren<SpriteRenderer>(true);
        uni2DSprites = card.GetComponentsInChildren<Uni2DSprite>(true);
        spriteMeshInstances = card.GetComponentsInChildren<Anima2D.SpriteMeshInstance>(true);
        if (isAdd)
        {
            foreach (var item in spriteRenders)
            {
                item.sortingLayerID = layerID;
                item.sortingOrder += order;
            }

            for (int i = 0, iMax = uni2DSprites.Length; i < iMax; i++)
            {
                uni2DSprites[i].SortingLayerID = layerID;
                uni2DSprites[i].SortingOrder += order;
            }

            for (int i = 0, iMax = spriteMeshInstances.Length; i < iMax; i++)
            {
                spriteMeshInstances[i].SetSortingLayerName(layerID);
                spriteMeshInstances[i].sortingOrder += order;
            }
        }
        else
        {
            foreach (var item in spriteRenders)
            {
                item.sortingLayerID = layerID;
                item.sortingOrder = order;
            }

            for (int i = 0, iMax = uni2DSprites.Length; i < iMax; i++)
            {
                uni2DSprites[i].SortingLayerID = layerID;
                uni2DSprites[i].SortingOrder = order;
            }

            for (int i = 0, iMax = spriteMeshInstances.Length; i < iMax; i++)
            {
                spriteMeshInstances[i].SetSortingLayerName(layerID);
                spriteMeshInstances[i].sortingOrder = order;
            }
        }
    }

    /// <summary>
    /// Cancels pending hide timers, so models already returned to the pool are then not deactivated
    /// by this component.
    /// </summary>
    public void OnDisable()
    {
        foreach (var item in _hidings)
        {
            GameRunningData.Instance.RemoveTimer(item.Value);
        }
        _hidings.Clear();

    }

    public void OnDestroy()
    {
        foreach (var item in _hidings)
        {
            GameRunningData.Instance.RemoveTimer(item.Value);
        }
        _hidings.Clear();
    }

    /// <summary>
    /// Returns the model to the pool under _prefabPath, moves it to Common.CardReturnPos and sets
    /// its layer to Default. It then starts a 4.5 s timer that deactivates the model only if it is
    /// still at CardReturnPos, and that removes the model's _hidings entry. Any earlier timer for
    /// the same character id is cancelled first. Clearing card makes the next UpdateUI borrow a new
    /// model.
    /// </summary>
    public void ReturnCardToPool()
    {
        if (null != card)
        {
            Singleton<PoolManager>.Instance.ReturnResource(_prefabPath, card.gameObject);

            card.transform.localPosition = Common.CardReturnPos;
            card.transform.ChangeLayer(LayerMask.NameToLayer("Default"));

            var hidCard = card;
            RemoveHidingTimer(hidCard.CharacterData.Id);

            if (!_hidings.ContainsKey(hidCard.CharacterData.Id))
            {
                // hidCard is captured instead of card, because card is set to null right after
                // this.
                int timerId = GameRunningData.Instance.Timer(4.5f, () =>
                {

                    if (hidCard.transform.localPosition == Common.CardReturnPos)
                    {
                        hidCard.gameObject.SetActive(false);
                    }
                    if (_hidings.ContainsKey(hidCard.CharacterData.Id))
                    {
                        _hidings.Remove(hidCard.CharacterData.Id);
                    }
                    
                });

                _hidings.Add(hidCard.CharacterData.Id, timerId);
            }
            card = null;
        }
    }

    /// <summary>
    /// Cancels the timer if one exists; an id with no entry does nothing.
    /// </summary>
    public void RemoveHidingTimer(int id)
    {
        if (_hidings.ContainsKey(id))
        {
            GameRunningData.Instance.RemoveTimer(_hidings[id]);
        }
        _hidings.Remove(id);
    }
    

    /// <summary>
    /// 刷新出战按钮
    /// </summary>
    public void UpdateBattleCase()
    {
        // Needs _cardInfo to be set, which UpdateUI checks before calling this. A camp slot turns
        // off both the button and its visibility switch. A card that needs no button counts as not
        // deployed.
        bool goBattle = true;
        if(this._cardInfo.CardId == 0) //建营
        {
            this.NeedBattleBtn = false;
            this.SetGoToBtnActive = false;
        }
        else if (!NeedBattleBtn)
        {
            goBattle = false;
        }
        else
        {
            // The ready HUD is looked up by GetHud first and then in OpeningHuds.
            var hudReady = HudManager.Instance.GetHud(HudType.HudLevelReady) as HudLevelReady;
            if (null == hudReady && HudManager.Instance.OpeningHuds.ContainsKey(HudType.HudLevelReady))
            {
                hudReady = HudManager.Instance.OpeningHuds[HudType.HudLevelReady] as HudLevelReady;
            }
            Dictionary<int, CardInfo> dict;
            if (null != hudReady)
            {
                dict = Common.GetAppointCharacters(hudReady.LevelData);
            }
            else
            {
                dict = new Dictionary<int, CardInfo>();
            }
            
            //没打开战斗准备面板或者战斗准备面板中没有限制英雄时，按是否上阵来标示是否出战
            if (hudReady == null || dict.Count == 0)
            {
                // Without a ready panel, or when its level appoints no characters, the card counts
                // as deployed if it is in the user's BattleCards. Otherwise it counts only if the
                // level appoints it.
                if (ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Contains(this._cardInfo.CardId))
                {
                    goBattle = true;
                }
                else
                {
                    goBattle = false;
                }
            }
            else //战斗准备面板有指定的限制英雄时需要根据是否在被限制英雄中来标示是否出战
            {
                if (dict.ContainsKey(_cardInfo.CardId))
                {
                    goBattle = true;
                }
                else
                {
                    goBattle = false;
                }
            }
        }

        //赋值到按钮上
        if (NeedBattleBtn)
        {
            //是否显示去战斗按钮的开关
            if (SetGoToBtnActive)
            {
                if (null != GoToBattleBtn)
                {
                    GoToBattleBtn.gameObject.SetActive(true);
                    GoToBattleBtn.SetData(goBattle, this._cardInfo.CardId);
                    SetGoToBattleEffectDisplay(goBattle);
                }
            }
            else if (!SetGoToBtnActive)
            {
                if (null != GoToBattleBtn)
                {
                    GoToBattleBtn.gameObject.SetActive(false);
                }
                SetGoToBattleEffectDisplay(false);
            }
        }
        else
        {
            if (null != GoToBattleBtn)
            {
                GoToBattleBtn.gameObject.SetActive(false);
            }
            // With no battle button, the effect display follows SetGoToBtnActive, so a camp slot
            // passes false.
            SetGoToBattleEffectDisplay(SetGoToBtnActive);
        }

    }

    private void SetGoToBattleEffectDisplay(bool active)
    {
    }
    
    public void SetBigEffect()
    {
        if (null != this._goToBattleEffect)
        {
            _goToBattleEffect.transform.SetChildActive(0);
        }
    }

    public void Invoke_GoToBattle()
    {
        // Forwards a click to the button, which ignores it while inactive.
        if (null != this.GoToBattleBtn)
        {
            this.GoToBattleBtn.Invoke_GoToBattle();   
        }
    }

    public void SetDefaultMaterial(string materialName)
    {
        // Does nothing until a model with an animation controller is loaded.
        if (null != card && null != card.AnimaCtrl)
        {
            card.AnimaCtrl.SetDefaultMaterial(materialName);
        }
    }

    

    /// <summary>
    /// 换色
    /// </summary>
    /// <param name="interval">Interval.</param>
    /// <param name="times">Times.</param>
    /// <param name="delay">Delay.</param>
    public void ShowColor(float interval, int times, Color startColor, Color endColor, float delay = 0, TweenCallback showColorCallback = null)
    {
        // Forwards to the model's animation controller, and does nothing while no model is loaded.
        if (null != card && null != card.AnimaCtrl)
        {
            card.AnimaCtrl.ShowColor(interval, times, startColor, endColor, delay, showColorCallback);
        }
    }
}
