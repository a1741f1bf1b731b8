/*
 * Drives the screen for one hero card's weapon soul: the card's half-body portrait, the exclusive
 * weapon's name and fighting capacity, an icon per weapon the soul lists, the large weapon art,
 * and the materials for the soul's next step. Init builds and sorts the card id list once. SetData
 * picks a card, and UpdateUI rebuilds the view from data tables and the logged-in user's state.
 * UpdateUI shows one of three states: soul not active, active but not yet in the user's
 * WeaponsSoul, or owned and forgeable. Broadcast messages show an effect when a request starts,
 * and the matching success message hides it and calls UpdateUI again.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class HudWeaponForg : HudBase
{
    public UI2DSprite IconFeng;
    public UI2DSprite IconActive;
    public Transform FashionRoot;
    public UIGrid CaiLiaoRoot;
    public UILabel CurAddLbl;
    public UILabel NextAddLbl;
    public UILabel UnlockTitleLbl;
    public UILabel UnlockConditionLbl;
    public UI2DSprite ForgBtn;
    public UI2DSprite ActiveBtn;
    public Animator ZhuLinFx;
    public Animator ActiveFx;
    public Animator BtnFx;
    public UI2DSprite HalfHead;
    public GameObject ZhuanShuRoot;
    public WeaponBottomPanel WeaponBottomPanel;
    public WeaponXiakeChangePanel WeaponXiakeChangePanel;
    public UILabel ZDLLbl;
    public UILabel ZhuanShuNameLbl;
    public GameObject GotoBtn;

    /// <summary>
    /// Card currently shown. SetData() treats 0 as "none chosen yet" and replaces it with the first
    /// list entry.
    /// </summary>
    public int CardId;

    private NewItem JinZhuan;
    private NewItem FengCheng;
    /// <summary>
    /// Material slots are rebuilt under CaiLiaoRoot on every UpdateUI; JinZhuan and FengCheng are
    /// only created in the owned state.
    /// </summary>
    private NewItem CostItem;

    public List<int> _cardLst;
    /// <summary>
    /// Position in _cardLst used only by GoLeft and GoRight. SetData(int) does not update it, so
    /// arrow cycling continues from the last arrow position, not from the card picked some other
    /// way.
    /// </summary>
    private int index = 0;

    /// <summary>
    /// Created once on the first UpdateUI and reused for every later card.
    /// </summary>
    private List<FashionItem> FashionItemList = new List<FashionItem>();

    private CardData _CardData;
    private WeaponSoul _soul;
    private WeaponForgingData ForgingData;
    private FashionData _data;
    /// <summary>
    /// WeaponForg refuses once the soul's level stored in the user's WeaponsSoul reaches this
    /// value.
    /// </summary>
    public const int MAXFORGLEVLL = 5;

    public override void Init()
    {
        base.Init();
        ActiveFx.gameObject.SetActive(false);
        ZhuLinFx.gameObject.SetActive(false);

        // Card ids come from the keys of the user's Cards dictionary and are then filtered and
        // ordered by ProxyWeapon before any paging.
        _cardLst = ProxyUser.Instance.RecLogin.UserInfo.Cards.Keys.ToDynList<int>();
        Singleton<ProxyWeapon>.Instance.CheckList(_cardLst);
        Singleton<ProxyWeapon>.Instance.sortBySegment(_cardLst);
    }

    public void SetData(int _cardId)
    {
        CardId = _cardId;
        UpdateUI();
    }

    public void SetData()
    {
        // Re-sorts by active state each time. With CardId still 0 the first sorted card is shown;
        // an empty list makes _cardLst[0] throw.
        Singleton<ProxyWeapon>.Instance.sortByActive(_cardLst);
        if (CardId == 0)
        {
            CardId = _cardLst[0];
        }
        UpdateUI();
    }

    public override void AddListener()
    {
        base.AddListener();
        // Each AddListener here has a matching ReleaseListener with the same delegate, so adding a
        // message means adding both.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.WeaponsForg.ToString(), OnForg);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.WeaponsActive.ToString(), OnActive);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.Weapons_Forg_SUCCESS.ToString(), OnForgFx);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.Weapons_Active_SUCCESS.ToString(), OnActiveFx);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.Weapons_RefreshForg_SUCCESS.ToString(), UpdateUI);
        WeaponXiakeChangePanel.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WeaponsForg.ToString(), OnForg);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.WeaponsActive.ToString(), OnActive);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.Weapons_Forg_SUCCESS.ToString(), OnForgFx);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.Weapons_Active_SUCCESS.ToString(), OnActiveFx);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.Weapons_RefreshForg_SUCCESS.ToString(), UpdateUI);
        WeaponXiakeChangePanel.ReleaseListener();
    }
    /// <summary>
    /// Runs when the activation request is sent: hides the seal icon and activate button, and shows
    /// ActiveFx until Weapons_Active_SUCCESS arrives.
    /// </summary>
    public void OnActive()
    {
        IconFeng.gameObject.SetActive(false);
        ActiveBtn.gameObject.SetActive(false);
        ActiveFx.gameObject.SetActive(true);
        // Passes the player's nickname and the card's name resolved through Common.GetNameByIp to
        // ProxyFriend.ReqSystemGongGao.
        Singleton<ProxyFriend>.Instance.ReqSystemGongGao(5, new string[] { ProxyUser.Instance.NickName, Common.GetNameByIp(_CardData.Name) });
    }

    /// <summary>
    /// The forge effect stays visible until Weapons_Forg_SUCCESS hides it in OnForgFx.
    /// </summary>
    public void OnForg()
    {
        ZhuLinFx.gameObject.SetActive(true);
        ZhuLinFx.Play(0);
    }

    public void OnActiveFx()
    {
        UpdateUI();
        ActiveFx.gameObject.SetActive(false);
    }

    public void OnForgFx()
    {
        WeaponBottomPanel.PlayImprovementFx();
        ZhuLinFx.gameObject.SetActive(false);
        UpdateUI();
    }

    public void UpdateUI()
    {
        //赋值
        _CardData = DataManager.CardData.GetObject(CardId);
        // The soul is reached through the card, so every later lookup depends on a valid CardId.
        _soul = DataManager.WeaponSoul.GetObject(_CardData.WeaponSoulId);

        ForgingData = Singleton<ProxyWeapon>.Instance.GetWeaponForgingDataBySoulId(_soul.ID);
        // Null when the soul has no next forging level; the next-level label then shows "--".
        WeaponForgingData NextForgingData = Singleton<ProxyWeapon>.Instance.GetNextWeaponForgingDataBySoulId(_soul.ID);
        // Soul weapon ids are colon-separated; for example, a value with three ids yields three
        // icons placed at x = 0, 160 and 320.
        var Weapons = _soul.Weapon.Split(':');
        WeaponBottomPanel.Init(this);

        //右上角侠客
        string GraphName = DataManager.GetCardSkinDataByCardId(CardId).HalfGraphName;
        HalfHead.sprite2D = Common.GetSpriteFromResources("Textures/$CharUpperBody/" + GraphName, false);

        //左下角神兵
        WeaponData weapondata = DataManager.WeaponData.GetObject(_soul.ExclusiveWeaponId);
        if (weapondata != null)
        {
            ZhuanShuNameLbl.text = weapondata.Name;
            // Fighting capacity comes only from the exclusive weapon's base attack, defence and
            // health; polish and forge bonuses are not included here.
            ZDLLbl.text = (Common.CalculateFightingCapacity(weapondata.AddAttack, weapondata.AddDefence, weapondata.AddHealth)).ToString();
        }
        else
        {
            ZhuanShuNameLbl.text = string.Empty;
            ZDLLbl.text = string.Empty;
        }

        //神兵小图片
        if (FashionItemList.Count == 0)
        {
            for (int i = 0, imax = Weapons.Length; i < imax; ++i)
            {
                FashionItem Item = (GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/$Items/FashionItem", CacheResType.None)) as GameObject).GetComponent<FashionItem>();
                Item.transform.parent = FashionRoot.transform;
                Item.transform.localScale = Vector3.one * 0.9f;
                Item.transform.localPosition = new Vector3(160 * i, 0, 0);
                FashionItemList.Add(Item);
                // Only the first icon gets a GuideBtn, created if missing, with id 4111.
                if (i == 0)//Guide
                {
                    GuideBtn _guideBtn = Item.GetComponent<GuideBtn>();
                    if (_guideBtn == null)
                    {
                        _guideBtn = Item.gameObject.AddComponent<GuideBtn>();

                    }
                    _guideBtn.GuideBtnId = 4111;
                }
            }
        }

        //神兵大图片
        NGUITools.DestroyChildren(ZhuanShuRoot.transform);
        // Path is "Weapon/$" plus the card id, then the soul's WeaponPic.
        GameObject BigWeapon = GameObject.Instantiate(GameRunningData.Instance.Load(
            string.Format("Weapon/${0}/{1}", CardId.ToString(), _soul.WeaponPic), CacheResType.None)) as GameObject;

        BigWeapon.transform.parent = ZhuanShuRoot.transform;
        BigWeapon.transform.localPosition = Vector3.zero;
        // The model is scaled by 100 and its sprite renderers are moved to the "UI" sorting layer
        // at order 30 so they draw inside the HUD.
        BigWeapon.transform.localScale = 100 * Vector3.one;

        SpriteRenderer[] spriteRenderers = BigWeapon.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0, imax = spriteRenderers.Length; i < imax; ++i)
        {
            spriteRenderers[i].sortingOrder = 30;
            spriteRenderers[i].sortingLayerName = "UI";
        }

        for (int i = 0, imax = FashionItemList.Count; i < imax; ++i)
        {
            FashionItemList[i].Init(this, DataManager.WeaponData.GetObject(int.Parse(Weapons[i])), 1.4f, null);
            FashionItemList[i].SetData(DataManager.WeaponData.GetObject(int.Parse(Weapons[i])), false, true);
            // The icons' UICenterOnClick is removed on every refresh after Init and SetData.
            Destroy(FashionItemList[i].GetComponent<UICenterOnClick>());
        }

        // Clears old material slots before one of the branches below adds new ones.
        TransformExtension.DestroyAllChild(CaiLiaoRoot.transform);

        // The goto button is only shown when FashionUtil.HasThisFashion reports the exclusive
        // weapon as held.
        GotoBtn.gameObject.SetActive(FashionUtil.HasThisFashion(DataManager.WeaponData.GetObject(_soul.ExclusiveWeaponId), ItemType.Weapon));

        // State one: ProxyWeapon reports the soul as not active. The seal icon shows, both buttons
        // are hidden, and one item 7004 is listed as the cost.
        if (!Singleton<ProxyWeapon>.Instance.CheckWeaponSoulIsActvie(_soul.ID))
        {
            UnlockTitleLbl.gameObject.SetActive(true);        //显示解封条件
            UnlockTitleLbl.text = "解封条件";
            UnlockConditionLbl.gameObject.SetActive(true);
            UnlockConditionLbl.text = "解封条件:集齐3把神兵即可解封";
            IconFeng.gameObject.SetActive(true);
            ForgBtn.gameObject.SetActive(false);
            ActiveBtn.gameObject.SetActive(false);
            BtnFx.gameObject.SetActive(false);


            CostItem = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            CostItem.transform.parent = CaiLiaoRoot.transform;
            CostItem.m_alignment = AlignMentType.PolishCaiLiao;
            CostItem.transform.localScale = Vector3.one * 0.8f;
            CostItem.transform.localPosition = Vector3.zero;

            int needNum = 1;    //神兵密卷
            CostItem.Init(7004, Common.GetItemNumber(7004), false, true, false, needNum);
        }
        else if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(_soul.ID))     //激活神兵
        {
            UnlockTitleLbl.gameObject.SetActive(false);       //隐藏解封条件
            UnlockConditionLbl.gameObject.SetActive(false);
            IconFeng.gameObject.SetActive(true);
            ForgBtn.gameObject.SetActive(false);
            ActiveBtn.gameObject.SetActive(true);
            BtnFx.gameObject.SetActive(true);

            CostItem = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            CostItem.transform.parent = CaiLiaoRoot.transform;
            CostItem.m_alignment = AlignMentType.PolishCaiLiao;
            CostItem.transform.localScale = Vector3.one * 0.8f;
            CostItem.transform.localPosition = Vector3.zero;

            int needNum = 1;    //神兵密卷
            CostItem.Init(7004, Common.GetItemNumber(7004), false, true, false, needNum);
        }
        else
        {
            CostItem = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            CostItem.transform.parent = CaiLiaoRoot.transform;
            CostItem.m_alignment = AlignMentType.PolishCaiLiao;
            CostItem.transform.localScale = Vector3.one * 0.8f;
            CostItem.transform.localPosition = Vector3.zero;
            int needNum = ForgingData.CoinConsume;    //银币
            CostItem.Init((int)ItemType.Tael, Common.GetItemNumber((int)ItemType.Tael), false, true, false, needNum);

            JinZhuan = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            JinZhuan.transform.parent = CaiLiaoRoot.transform;
            JinZhuan.m_alignment = AlignMentType.PolishCaiLiao;
            JinZhuan.transform.localScale = Vector3.one * 0.8f;
            JinZhuan.transform.localPosition = Vector3.zero;
            needNum = ForgingData.ForgingStoneNum;    //金砖
            JinZhuan.Init(7003, Common.GetItemNumber(7003), false, true, false, needNum);


            FengCheng = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
            FengCheng.transform.parent = CaiLiaoRoot.transform;
            FengCheng.m_alignment = AlignMentType.PolishCaiLiao;
            FengCheng.transform.localScale = Vector3.one * 0.8f;
            FengCheng.transform.localPosition = Vector3.zero;
            needNum = ForgingData.DustConsume;    //风澄
            FengCheng.Init((int)ItemType.Soul_Tries, Common.GetItemNumber((int)ItemType.Soul_Tries), false, true, false, needNum);

            // The forge button only shows when every listed weapon has reached
            // ExclusiveConditionLevel; otherwise the condition text names that level.
            if (CheckIsCanForg())
            {
                UnlockTitleLbl.gameObject.SetActive(false);       //隐藏解封条件
                UnlockConditionLbl.gameObject.SetActive(false);
                IconFeng.gameObject.SetActive(false);
                ForgBtn.gameObject.SetActive(true);
                ActiveBtn.gameObject.SetActive(false);
                BtnFx.gameObject.SetActive(true);
            }
            else
            {
                UnlockTitleLbl.gameObject.SetActive(true);        //显示解封条件
                UnlockTitleLbl.text = "淬火条件";
                UnlockConditionLbl.gameObject.SetActive(true);
                UnlockConditionLbl.text = "淬火条件:3把神兵均达到" + ForgingData.ExclusiveConditionLevel + "级别";
                IconFeng.gameObject.SetActive(false);
                ForgBtn.gameObject.SetActive(false);
                ActiveBtn.gameObject.SetActive(false);
                BtnFx.gameObject.SetActive(false);
            }
        }

        // Asks the grid to lay out the newly added material slots.
        CaiLiaoRoot.repositionNow = true;

        //基础属性相关
        CurAddLbl.text = "当前神兵" + GetStr(ForgingData) + "+" + Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(ForgingData.BaseAttackAdd_Rate);
        if (NextForgingData == null) { NextAddLbl.text = "--"; }
        else { NextAddLbl.text = "当前神兵" + GetStr(NextForgingData) + "+" + Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(NextForgingData.BaseAttackAdd_Rate); }

        // Each GetAttr call recomputes the full sum, so this line sums three times; the "0" format
        // rounds each value to a whole number.
        WeaponBottomPanel.UpdateUI(GetAttr().x.ToString("0"), GetAttr().y.ToString("0"), GetAttr().z.ToString("0"));
    }

    /// <summary>
    /// 获取神兵加成属性
    /// </summary>
    public Vector3 GetAttr()
    {
        // Totals across all weapon souls, with x as attack, y as defence and z as health. Owned
        // souls add every listed weapon's base, polish and forge values, plus their exclusive
        // fashion's bonus. Souls not owned only add base and polish values for weapons in the
        // user's Weapons.
        Vector3 temp = new Vector3();
        Dictionary<int, int> WeaponsSoulDic = new Dictionary<int, int>();

        foreach (WeaponSoul _ws in DataManager.WeaponSoul)     //按soul算加成属性
        {
            // Collects souls missing from WeaponsSoul that list weapons; the dictionary value 0 is
            // never read.
            if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(_ws.ID) && !string.IsNullOrEmpty(_ws.Weapon))
            {
                WeaponsSoulDic.Add(_ws.ID, 0);
            }
        }

        foreach (KeyValuePair<int, int> _item in ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul)
        {
            //锻造等级
            WeaponForgingData _forgdata = Singleton<ProxyWeapon>.Instance.GetWeaponForgingDataBySoulId(_item.Key);
            //神兵
            WeaponSoul _wspon = DataManager.WeaponSoul.GetObject(_item.Key);
            // An owned soul that lists no weapons adds nothing, not even its fashion bonus.
            if (string.IsNullOrEmpty(_wspon.Weapon)) { continue; }
            string[] _weapons = _wspon.Weapon.Split(':');

            FashionData _fData = DataManager.GetFashionDataByFashionId(ItemType.Weapon, _wspon.ExclusiveWeaponId);
            for (int i = 0, imax = _weapons.Length; i < imax; ++i)
            {
                WeaponData _weapon = DataManager.WeaponData.GetObject(int.Parse(_weapons[i]));
                //抛光属性
                Vector3 polishAttr = Singleton<ProxyWeapon>.Instance.GetPolishGXFOfWeapons(ItemType.Weapon, _weapon.Id);
                //神兵加成=神兵属性+抛光属性
                Vector3 forgAttr = Singleton<ProxyWeapon>.Instance.GetForgGXFOfWeapons(ItemType.Weapon, _weapon.Id);
                NewItemData _newitem = DataManager.NewItemData.GetObject(_weapon.ItemId);

                // Example: an owned soul whose three weapons have attack 10, 20 and 30, with no
                // polish or forge bonus, and whose fashion adds 50, raises x by 110.
                temp.x += _weapon.AddAttack + polishAttr.x + forgAttr.x;
                temp.y += _weapon.AddDefence + polishAttr.y + forgAttr.y;
                temp.z += _weapon.AddHealth + polishAttr.z + forgAttr.z;
            }

            temp.x += _fData.AddAttack;
            temp.y += _fData.AddDefence;
            temp.z += _fData.AddHealth;
        }

        foreach (KeyValuePair<int, int> _item in WeaponsSoulDic)
        {
            WeaponForgingData _forgdata = Singleton<ProxyWeapon>.Instance.GetWeaponForgingDataBySoulId(_item.Key);
            WeaponSoul _wspon = DataManager.WeaponSoul.GetObject(_item.Key);

            string[] _weapons = _wspon.Weapon.Split(':');
            for (int i = 0, imax = _weapons.Length; i < imax; ++i)
            {
                // Weapons the user does not hold are skipped for souls that are not owned.
                if (!ProxyUser.Instance.RecLogin.UserInfo.Weapons.Contains(int.Parse(_weapons[i]))) { continue; }
                WeaponData _weapon = DataManager.WeaponData.GetObject(int.Parse(_weapons[i]));
                //抛光属性
                Vector3 polishAttr = Singleton<ProxyWeapon>.Instance.GetPolishGXFOfWeapons(ItemType.Weapon, _weapon.Id);
                NewItemData _newitem = DataManager.NewItemData.GetObject(_weapon.ItemId);

                temp.x += _weapon.AddAttack + polishAttr.x;
                temp.y += _weapon.AddDefence + polishAttr.y;
                temp.z += _weapon.AddHealth + polishAttr.z;
            }
        }

        return temp;
    }

    /// <summary>
    /// Each rate string holds an AttributeData id before its first ';'. The attribute names found
    /// are joined with commas in attack, defence, health order; empty strings add nothing.
    /// </summary>
    private string GetStr(WeaponForgingData _data)
    {
        string returnStr = string.Empty;
        if (!string.IsNullOrEmpty(_data.BaseAttackAdd_Rate))
        {
            returnStr = DataManager.AttributeData.GetObject(int.Parse(_data.BaseAttackAdd_Rate.Split(';')[0])).Name1;
        }
        if (!string.IsNullOrEmpty(_data.BaseDefenceAdd_Rate))
        {
            returnStr += "," + DataManager.AttributeData.GetObject(int.Parse(_data.BaseDefenceAdd_Rate.Split(';')[0])).Name1;
        }
        if (!string.IsNullOrEmpty(_data.BaseHealthAdd_Rate))
        {
            returnStr += "," + DataManager.AttributeData.GetObject(int.Parse(_data.BaseHealthAdd_Rate.Split(';')[0])).Name1;
        }

        return returnStr;
    }

    public void WeaponForg()
    {
        // Checks run in this order and stop at the first failure: max level, unlock condition,
        // Soul_Tries, taels, then item 7003. A missing item opens HudGoodsGetPath; missing taels
        // only show a tip.
        if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(_soul.ID) && ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul[_soul.ID] >= MAXFORGLEVLL)
        {
            HudTips.Instance.PlayTip("已淬火到当前最大等级");

            return;
        }
        if (!CheckForg())
        {
            HudTips.Instance.PlayTip("未满足解锁条件");

            return;
        }

        if (Common.GetItemNumber((int)ItemType.Soul_Tries) < ForgingData.DustConsume)
        {
            HudGoodsGetPath mHud = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath, false) as HudGoodsGetPath;
            mHud.SetData((int)ItemType.Soul_Tries, 1, HudType.HudWeaponForg);
            return;
        }

        if (Common.GetItemNumber((int)ItemType.Tael) < ForgingData.CoinConsume)
        {
            HudTips.Instance.PlayTip("当前银币不足！");

            return;
        }
        if (Common.GetItemNumber(7003) < ForgingData.ForgingStoneNum)
        {
            HudGoodsGetPath mHud = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath, false) as HudGoodsGetPath;
            mHud.SetData(7003, 1, HudType.HudWeaponForg);
            return;
        }
        // Sends the forge request for the shown soul.
        Singleton<ProxyWeapon>.Instance.Forg(_soul.ID);
    }

    public void WeaponActive()
    {
        // Activation costs one item 7004, the same cost UpdateUI shows in the two unowned states.
        if (Common.GetItemNumber(7004) < 1)
        {
            //物品不足，调出物品获取提示
            HudGoodsGetPath mHud = HudManager.Instance.OpenHud(HudType.HudGoodsGetPath, false) as HudGoodsGetPath;
            mHud.SetData(7004, 1, HudType.HudWeaponForg);
            return;

        }
        Singleton<ProxyWeapon>.Instance.WeaponSoulActive(_soul.ID);
    }

    public void GoToXiaKe()
    {
        // Opens the hero screen on this card at guide panel index 2 with the exclusive weapon
        // preselected, and records this HUD as formerHud so navigation can return here.
        _data = DataManager.WeaponData.GetObject(_soul.ExclusiveWeaponId);
        HudXiaKe mHud = HudManager.Instance.OpenHud(HudType.HudXiaKe, false) as HudXiaKe;
        if (mHud != null)
        {
            this._data = DataManager.WeaponData.GetObject(_soul.ExclusiveWeaponId);
            mHud.SelectFirstCardItem(_CardData.Id);
            mHud.XiaKeGuidePanel.SetInitClickPanelIndex(2);
            mHud.XiaKeFashionPanel.SetInitSelectFashionId(_data.Id);

            HudMain.Instance.NestCommonPanel.formerHud = this.HudType;
        }
    }

    public void Invoke_Xiake()
    {
        // UpdateUI is the confirm callback, so choosing a card in the change panel refreshes this
        // screen.
        InitCurrentXiakePanel(UpdateUI, null);
        WeaponXiakeChangePanel.OpenPanel();
    }

    public void Invoke_ZhuanSu()
    {
        // Polishing needs the soul to be in WeaponsSoul and the exclusive weapon to exist in
        // WeaponData. Either failure shows a tip instead of opening HudWeaponPolish.
        if (!ProxyUser.Instance.RecLogin.UserInfo.WeaponsSoul.ContainsKey(_soul.ID))
        {
            HudTips.Instance.PlayTip("请先解封该专属神兵", 1);
            return;
        }
        _data = DataManager.WeaponData.GetObject(_soul.ExclusiveWeaponId);

        if (_data == null)//专属武器未完成
        {
            HudTips.Instance.PlayTip("该侠客暂未拥有专属神兵，敬请期待", 1);
            return;
        }
        HudWeaponPolish mHud = HudManager.Instance.OpenHud(HudType.HudWeaponPolish, false) as HudWeaponPolish;
        if (mHud != null)
            mHud.SetData(_data, ItemType.Weapon, PolishHudType.Polish, HudType.HudWeaponForg);
    }

    public void InitCurrentXiakePanel(System.Action confirmCallback, System.Action cancelCallback)
    {
        WeaponXiakeChangePanel.Init(this, _cardLst, confirmCallback, cancelCallback, 1);
    }

    /// <summary>
    /// Same weapon-level test as CheckIsCanForg, plus a first check that the soul is active.
    /// </summary>
    private bool CheckForg()
    {
        if (!Singleton<ProxyWeapon>.Instance.CheckWeaponSoulIsActvie(_soul.ID)) { return false; }
        string[] _weapons = _soul.Weapon.Split(':');
        for (int i = 0, imax = _weapons.Length; i < imax; ++i)
        {
            // Each weapon's level is read from WeaponsDic by id and compared with the current
            // level's ExclusiveConditionLevel.
            if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[int.Parse(_weapons[i])] < ForgingData.ExclusiveConditionLevel)
            {
                return false;
            }
        }
        return true;
    }

    private bool CheckIsCanForg()
    {
        string[] _weapons = _soul.Weapon.Split(':');
        for (int i = 0, imax = _weapons.Length; i < imax; ++i)
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.WeaponsDic[int.Parse(_weapons[i])] < ForgingData.ExclusiveConditionLevel)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Wraps around the list; for example, with four cards, going left from index 0 gives 3, and
    /// going right from index 3 gives 0.
    /// </summary>
    public void GoLeft()
    {
        if (index == 0)
        {
            index = _cardLst.Count - 1;
        }
        else
        {
            index--;
        }
        SetData(_cardLst[index]);
    }

    public void GoRight()
    {
        if (index == _cardLst.Count - 1)
        {
            index = 0;
        }
        else
        {
            index++;
        }
        SetData(_cardLst[index]);
    }
}
