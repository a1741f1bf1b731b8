/*
 * One summary card on the player detail screen, with its content chosen by Type. Init sets the
 * locked or unlocked look, then sets up its row of child items only on the first call. For most
 * types those items are borrowed from the pool, spaced along x and scaled per type. UpdateUI fills
 * the items from the logged-in user's data for the same Type and writes the stat bonus labels. The
 * accessory type is the exception: it borrows nothing in Init, and UpdateUI rebuilds its item
 * instances from scratch on every call.
 */
using System;
using PG;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfoItem : MonoBehaviour 
{
    /// <summary>
    /// A value of 0 means the card shows nothing, and both Init and UpdateUI return at once.
    /// </summary>
    public SystemType Type;
    public UILabel Title;
    public UILabel Tip1;
    public UILabel Tip2;

    /// <summary>
    /// Fixed placeholder slots, one per accessory type. They are indexed by the accessory type
    /// minus one.
    /// </summary>
    [SerializeField] public List<AccessoryItem> AccessoryList;  
    public GameObject ADHRoot;
    public UILabel AttackValue;
    public UILabel DefenceValue;
    public UILabel HealthValue;
    public UILabel BaoValue;
    public UILabel AddDemageValue;
    public UILabel ReduceDemageValue;

    public Transform ItemsRootTrans;
    public GameObject ContentFlag;
    public GameObject LockFlag;
    /// <summary>
    /// Horizontal spacing between child items. Item i sits at x = _distance * i.
    /// </summary>
    protected float _distance;
    /// <summary>
    /// Number of slots that Init creates and UpdateUI walks through. For accessories, it is the
    /// equipped count at first Init.
    /// </summary>
    protected int _clildItemMaxNum;
    protected List<GameObject> _childItems;
    protected bool _firstInit = true;
    /// <summary>
    /// Keeps its default of 1 for the hero and soul-stone cards, which never set it.
    /// </summary>
    protected float _clildItemScale =1f;

    public virtual void Init()
    {
        //没有显示内容
        if (Type == 0)
        {
            return;
        }

        //显示
        if (SystemUtil.IsUnlockSystem(Type) || Type == SystemType.XiaKeSystem)
        {
            ContentFlag.SetActive(true);
            LockFlag.SetActive(false);
        }
        //未解锁系统显示
        else
        {
            LockFlag.SetActive(true);
            ContentFlag.SetActive(false);
        }

        //只执行一次物品初始化过程
        if (!_firstInit)
        {
            return;
        }

        _childItems = new List<GameObject>();
        //侠客
        if (Type == SystemType.XiaKeSystem)
        {
            _distance = 60;
            _clildItemMaxNum = 4;
            ItemsRootTrans.localPosition = new Vector3(-8, -51, 0);
            ADHRoot.SetActive(true);
            // Four cards at x = 0, 60, 120, 180 under a root at (-8, -51).
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/Card");

                go.transform.parent = ItemsRootTrans;
                go.transform.localPosition = new Vector3(_distance * i, 0, 0);
                go.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(go);
            }
        }
        //装备
        if (Type == SystemType.EquipSystem)
        {
            _distance = 60;
            _clildItemMaxNum = 6;
            _clildItemScale = 0.55f;

            ItemsRootTrans.localPosition = new Vector3(-8, -51, 0);
            ADHRoot.SetActive(true);
            // Six equipment items at 0.55 scale, at x = 0 to 300 in steps of 60.
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/EquipItem");
                go.transform.parent = ItemsRootTrans;
                go.transform.localPosition = new Vector3(_distance * i, 0, 0);
                go.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(go);
            }
        }

        //武学系统
        if (Type == SystemType.WuXueSystem)
        {
            _distance = 70;
            _clildItemMaxNum = 3;
            _clildItemScale = 0.8f;

            ItemsRootTrans.localPosition = new Vector3(156, -50f, 0);
            ADHRoot.SetActive(true);
            // Three martial-art items at 0.8 scale, 70 apart: x = 0, 70, 140.
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/WuXueItem");
                go.transform.parent = ItemsRootTrans;
                go.transform.localPosition = new Vector3(_distance * i, 0, 0);
                go.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(go);
            }
        }

        //情缘系统
        if (Type == SystemType.LoveSystem)
        {
            _distance = 60;
            _clildItemMaxNum = 4;
            _clildItemScale = 0.6f;
            ItemsRootTrans.localPosition = new Vector3(120, -56f, 0);

            ADHRoot.SetActive(true);
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/LoverItem");
                
                // Only this pooled item is activated explicitly on borrow. The others rely on
                // UpdateUI or on their pooled state.
                go.SetActive(true);
                go.transform.parent = ItemsRootTrans;
                go.transform.localPosition = new Vector3(_distance * i, 0, 0);
                go.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(go);
            }
        }
        //魂石镶嵌
        if (Type == SystemType.XiangQian)
        {
            _distance = 60;
            _clildItemMaxNum = 4;
            ItemsRootTrans.localPosition = new Vector3(116, -51, 0);
            ADHRoot.SetActive(true);
            for (int i = 0; i < _clildItemMaxNum; i++)
            {
                var go = Singleton<PoolManager>.Instance.BorrowResource(ResourceType.Hud + "/$Items/HunShiItem");

                go.transform.parent = ItemsRootTrans;
                go.transform.localPosition = new Vector3(_distance * i, 0, 0);
                go.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(go);
            }
        }
        //饰品系统
        if (Type == SystemType.Accessory)
        {
            _distance = 60.5f;
            _clildItemMaxNum = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData().Count;
            _clildItemScale = 0.8f;
            ADHRoot.SetActive(true);
        }

        _firstInit = false;
    }

   public virtual  void UpdateUI()
    {
        //没有显示内容
        if (Type == 0)
        {
            return;
        }

        if (Type == SystemType.XiaKeSystem)
        {
            // Owned cards are collected in card-table order with their star level, so the four
            // slots show the first four owned cards in that order.
            var cardList = new List<CardInfo>();
            foreach (var card in DataManager.CardData)
            {
                if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(card.Id))
                {
                    var cardInfo = new CardInfo();
                    cardInfo.CardId = card.Id;
                    cardInfo.CardStar = (int)ProxyUser.Instance.RecLogin.UserInfo.Cards[card.Id];
                    cardList.Add(cardInfo);
                }
                
            }

	        for (var i = 0; i < _clildItemMaxNum; i++)
	        {
	            // Slots beyond the owned card count are hidden. For example, with 2 cards owned,
	            // slots 0 and 1 show and slots 2 and 3 are hidden.
	            if (i >= ProxyUser.Instance.RecLogin.UserInfo.Cards.Count)
	            {
	                _childItems[i].gameObject.SetActive(false);
	                continue;
	            }
	            _childItems[i].gameObject.SetActive(true);
	            var card = _childItems[i].GetComponent<Card>();
	            card.Init(Ex.GetObject(DataManager.CharacterData, cardList[i].CardId), cardList[i].CardStar);
	            // The collider is disabled so the card is display only.
	            card.BoxCollider2d.enabled = false;
	        }
	        Title.text = "英 雄";
            // The x, y and z components carry the attack, defence and health bonuses shown below.
            var v3 = ProxyUser.Instance.CalculateAllCardsValue();
            AttackValue.text = "+" +  v3.x;
            DefenceValue.text = "+" + v3.y;
            HealthValue.text = "+" + v3.z;
	    }

        //装备
        if (Type == SystemType.EquipSystem)
        {
            // Dictionary pairs are copied into two parallel lists in enumeration order. Slot i
            // then gets the i-th key and value.
            var keyList = new List<int>();
            var valueList = new List<int>();
            foreach (var pair in ProxyUser.Instance.RecLogin.UserInfo.Equip)
            {
               keyList.Add(pair.Key);
               valueList.Add((int)pair.Value);
            }
            for (var i = 0; i < _clildItemMaxNum; i++)
            {
                var equipItem = _childItems[i].GetComponent<EquipItem>();
	            equipItem.Init();
                equipItem.SetData(ProxyUser.Instance.RecLogin.UserInfo.Lv, keyList[i], valueList[i]);
                equipItem.Type2Root.SetActive(false);
                equipItem.BoxCollider.enabled = false;
                equipItem.NameRoot.SetActive(false);
            }

            Title.text = "装 备";
            var v3 = ProxyUser.Instance.CalculateAllEquipsValue();
            AttackValue.text = "+" + v3.x;
            DefenceValue.text = "+" + v3.y;
            HealthValue.text = "+" + v3.z;
        }

        //武学系统
        if (Type == SystemType.WuXueSystem)
        {
            for (var i = 0; i < _clildItemMaxNum; i++)
            {
                // Only equipped martial arts fill slots. The rest are hidden.
                if (i >= ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count)
                {
                    _childItems[i].gameObject.SetActive(false);
                    continue;
                }

                _childItems[i].gameObject.SetActive(true);

                var wuXueItem = _childItems[i].GetComponent<WuXueItem>();

                var wuGongID = ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong[i];
                // An equipped id missing from the owned set logs that id and every owned id.
                // SetData is skipped for that slot, but the item is still initialised and shown.
                if (!ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(wuGongID))
                {
                    PGDebug.LogError("没有找到装备上的对应的武学 : " + wuGongID);
                    foreach (var id in ProxyUser.Instance.RecLogin.UserInfo.WuGong)
                    {
                        PGDebug.LogError("当前武学 : " + id.Key);
                    }
                }
                else
                {
                    wuXueItem.SetData(wuGongID, (int)ProxyUser.Instance.RecLogin.UserInfo.WuGong[wuGongID]);
                }
                
                // Needs a UIDragScrollView on this same object for the scroll view reference.
                wuXueItem.Init(GetComponent<UIDragScrollView>().scrollView,RedPointType.武学_升级升阶);
                wuXueItem.EquippedFlag.SetActive(false);
                wuXueItem.ItemLbl.gameObject.SetActive(false);
                wuXueItem.RedPoint.gameObject.SetActive(false);
                wuXueItem.GetComponent<BoxCollider2D>().enabled = false;
            }

            Title.text = "绝 学";
            // Shows the count of owned martial arts, not just equipped ones.
            Tip1.text = ProxyUser.Instance.RecLogin.UserInfo.WuGong.Count.ToString();
            var v3 = ProxyUser.Instance.CalculateAllWuGongsValue();
            AttackValue.text = "+" + v3.x;
            DefenceValue.text = "+" + v3.y;
            HealthValue.text = "+" + v3.z;
        }

        //情缘系统
        if (Type == SystemType.LoveSystem)
        {
            // Slot i pairs LoveData[i] with the BeautyInfo entry keyed by that same table row's
            // id.
            var idList = new List<int>();
            foreach (var loveData in DataManager.LoveData)
            {
                idList.Add(loveData.Id);
            }
            var activeNum = 0;
            for (var i = 0; i < _clildItemMaxNum; i++)
            {
                if (i >= ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo.Count)
                {
                    // Slots at or beyond the BeautyInfo count are skipped and left as they are,
                    // not hidden.
                    continue;
                }
                var loverItem = _childItems[i].GetComponent<LoverItem>();
                loverItem.Init(DataManager.LoveData[i]);
                // Active entries get a white background and count toward Tip1. Inactive entries
                // get black.
                if (ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[idList[i]].IsActive)
                {
                    activeNum += 1;
                    loverItem.Bg.color = Color.white;
                }
                else
                {
                    loverItem.Bg.color = Color.black;
                }

            }

            Title.text = "情 缘";
            Tip1.text = activeNum.ToString();
            var v3 = ProxyUser.Instance.CalculateAllLoverValue();
            AttackValue.text = "+" + v3.x;
            DefenceValue.text = "+" + v3.y;
            HealthValue.text = "+" + v3.z;
        }

        //魂石镶嵌
        if (Type == SystemType.XiangQian)
        {
            var bestHunShiInfoList = new List<HunShiInfo>();
            // For each type 1 to 6, the best used soul stone is taken, and types with none are
            // dropped. Only the first four found fill slots.
            for (var i = 1; i < 7; i++) //HunShiType： 1 ~ 6
            {
                var hunShiType = (HunShiType)i;
                var hunShiInfo = ProxyUser.Instance.PxHunShi.GetBestUsedHunshiInfo(hunShiType);
                if (hunShiInfo != null)
                {
                    bestHunShiInfoList.Add(hunShiInfo);
                }
            }

            for (var i = 0; i < _clildItemMaxNum; i++)
            {
                var hunShiItem = _childItems[i].GetComponent<HunShiItem>();
                hunShiItem.Collider.enabled = false;
                if (i < bestHunShiInfoList.Count)
                {
                    
                   
                    hunShiItem.SetData(bestHunShiInfoList[i].Type, bestHunShiInfoList[i].Exp, 1);
                    continue;
                }
                // Remaining slots are cleared. For example, with two types filled, slots 2 and 3
                // get HunShiType.None with 0 values.
                hunShiItem.SetData(HunShiType.None, 0, 0);

            }

            Title.text = "魂 石";
            var v3 = ProxyUser.Instance.CalculateUsedHunShisValue();
            AttackValue.text = "+" + v3.x;
            DefenceValue.text = "+" + v3.y;
            HealthValue.text = "+" + v3.z;
        }

	//饰品系统
        if (Type == SystemType.Accessory)
        {
            Title.text = "饰 品";
            // Earlier accessory instances are destroyed and all placeholders are re-shown, so
            // repeated updates never stack items.
            for (var i = 0; i < _childItems.Count; i++)
            {
                UnityEngine.Object.Destroy(_childItems[i].gameObject);
            }
            _childItems.Clear();
            for (var i = 0; i < AccessoryList.Count; i++)
            {
                AccessoryList[i].gameObject.SetActive(true);
            }
            var accessoryList = Singleton<ProxyAccessoryUser>.Instance.GetEquipAccessorysData();
            // With nothing equipped, all six labels read zero and every placeholder stays visible.
            if(accessoryList.Count == 0)
            {
                AttackValue.text = "+" + 0;
                DefenceValue.text = "+" + 0;
                HealthValue.text = "+" + 0;
                BaoValue.text = "+" + 0;
                AddDemageValue.text = "+" + 0 + "%";
                ReduceDemageValue.text = "+" + 0 + "%";
                return;
            }
            for (var i = 0; i < accessoryList.Count; i++)
            {
                var accessoryData = DataManager.GetAccessoryDataById(accessoryList[i].AccessoryID);
                var accessoryItem = Instantiate(PrefabLoader.Instance.NewAccessoryItemPrefab);
                accessoryItem.m_alignment = AlignMentType.OnlyPicAndNum;
                accessoryItem.Init(accessoryList[i], Singleton<ProxyAccessoryUser>.Instance.GetRefineLevelByExp((int)accessoryList[i].CurExp, accessoryList[i].AccessoryID), false);

                accessoryItem.transform.parent = ItemsRootTrans;

                accessoryItem.Collider2D.enabled = false;
                accessoryItem.BgCollider2D.enabled = false;



                // Each instance takes the position of its type's placeholder, and that placeholder
                // is hidden. For example, type 1 uses AccessoryList[0].
                accessoryItem.transform.localPosition =
                    AccessoryList[(int)accessoryData.AccessoryType - 1].transform.localPosition;
                AccessoryList[(int)accessoryData.AccessoryType - 1].gameObject.SetActive(false);
                accessoryItem.transform.localScale = new Vector3(_clildItemScale, _clildItemScale, _clildItemScale);
                _childItems.Add(accessoryItem.gameObject);

            }
            // The six values map in order to the six labels, and the last two are shown as
            // percentages.
            var v3 = Singleton<ProxyAccessoryUser>.Instance.CalculateAllAccessoryAdd();
            AttackValue.text = "+" + v3[0];
            DefenceValue.text = "+" + v3[1];
            HealthValue.text = "+" + v3[2];
            BaoValue.text = "+" + v3[3];
            AddDemageValue.text = "+" + v3[4] + "%";
            ReduceDemageValue.text = "+" + v3[5] + "%";
        }
    }

}
