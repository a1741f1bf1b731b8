/*
 * Hosts the mopping screen for one level and holds the state that its two child panels read.
 * SetData caches the level, the optional required item, the star conditions and the drop list, and
 * works out how many runs are allowed; it then refreshes both panels. The running panel sets
 * IsMopping and ReqLevelReward while a run sequence and its server request are in progress, and
 * this class reads those flags to decide what closing does. Broadcast listeners refresh the panels
 * when materials, stamina or VIP change. They re-run SetData when the current level's elite limit
 * is reset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class HudMopping : HudBase
{
   public MoppingRunningPanel MoppingRunningPanel;

   public BeginMoppingPanel BeginMoppingPanel;

   public Transform PanelRoot;
   private int _needItemNumber;
   private NewItemData _itemData;
   private int _itemId;
   private NewLevelData _levelData;
   private int _maxMopNumber;
   private List<LevelStarConditionType> _levelStarConditionTypes;
   private List<Vector4> _dropItems;
   /// <summary>
   /// When true, one start repeats runs up to CanMoppingNum; when false, a start does a single run.
   /// The running panel's toggle writes this value.
   /// </summary>
   private bool _moppingMultiply = true;
   /// <summary>
   /// True while the running panel is ticking runs.
   /// </summary>
   private bool _isMopping;
   /// <summary>
   /// True while the pass-level request for a finished sequence is pending.
   /// </summary>
   private bool _reqLevelReward;
   /// <summary>
   /// Recomputed by each SetData call; 5 is used when the level has no PassLimit.
   /// </summary>
   public int CanMoppingNum = 5;
   /// <summary>
   /// Counts the festival reward ids parsed and prepended to the drop list by the last SetData
   /// call.
   /// </summary>
   public int m_FesDropItemCount;

   public bool MoppingMultiply
   {
      get
      {
         return this._moppingMultiply;
      }
      set
      {
         this._moppingMultiply = value;
      }
   }

   public int NeedItemNumber
   {
      get
      {
         return this._needItemNumber;
      }
   }

   public NewItemData ItemData
   {
      get
      {
         return this._itemData;
      }
   }

   public int ItemId
   {
      get
      {
         return this._itemId;
      }
   }

   public NewLevelData LevelData
   {
      get
      {
         return this._levelData;
      }
   }


   public List<LevelStarConditionType> LevelStarConditionTypes
   {
      get
      {
         return this._levelStarConditionTypes;
      }
   }

   public List<Vector4> DropItems
   {
      get
      {
         return this._dropItems;
      }
   }

   public bool IsMopping
   {
      get
      {
         return this._isMopping;
      }
      set
      {
         this._isMopping = value;
      }
   }

   public bool ReqLevelReward
   {
      get
      {
         return this._reqLevelReward;
      }
      set
      {
         this._reqLevelReward = value;
      }
   }

   public override void Init()
   {
      base.Init();
      // Both flags are cleared so the panel starts idle.
      this._isMopping = false;
      this._reqLevelReward = false;

      // Each child panel gets this manager before anything reads its state.
      this.MoppingRunningPanel.Init(this);
      this.BeginMoppingPanel.Init(this);

      // This is the same pop-in as other huds: scale from zero to one over 0.2 s.
      this.PanelRoot.localScale = Vector3.zero;
      this.PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
   }

   public override void AddListener()
   {
      base.AddListener();

      Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MATERIALS.ToString(), new Broadcast.Callback(this.UpdateUI));
      Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TILI.ToString(), new Broadcast.Callback(this.UpdateTiLiZhiUI));
      Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), new Broadcast.Callback<int>(OnResetEliteLevelLimit));
      Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), new Broadcast.Callback(OnUpgradeUserVip));
   }

   public override void ReleaseListener()
   {
      base.ReleaseListener();
      Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MATERIALS.ToString(), new Broadcast.Callback(this.UpdateUI));
      Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TILI.ToString(), new Broadcast.Callback(this.UpdateTiLiZhiUI));
      Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.RESET_ELITE_LEVEL_LIMIT.ToString(), new Broadcast.Callback<int>(OnResetEliteLevelLimit));
      Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDRAGE_USER_VIP.ToString(), new Broadcast.Callback(OnUpgradeUserVip));
   }

   public void UpdateUI()
   {
      this.MoppingRunningPanel.UpdateUI();
      this.BeginMoppingPanel.UpdateUI();
   }

   public void UpdateTiLiZhiUI()
   {
      this.MoppingRunningPanel.UpdateTiLiZhi();
      this.BeginMoppingPanel.UpdateTiLiZhi();
   }

   public void SetData(int itemId, int needItemNumber, NewLevelData levelData)
   {
      this._itemId = itemId;
      // Item id 0 means no required item: the lookup is skipped and ItemData is left unchanged.
      if (itemId != 0)
      {
         this._itemData = DataManager.NewItemData.GetObject(itemId);
      }
      this._levelData = levelData;
      this._maxMopNumber = levelData.PassLimit;

      // A PassLimit of 0 gives a fixed allowance of 5 runs.
      if (this._maxMopNumber == 0)
      {
         CanMoppingNum = 5;
      }
      else if (this._maxMopNumber != 0)
      {
         // Remaining passes are PassLimit minus this stage's PassCount, and the allowance is the
         // smaller of that and EliteCount; for example a limit of 3, 1 pass used and EliteCount 5
         // give min(5, 2) = 2.
         var canPassNum = this._maxMopNumber - ProxyUser.Instance.RecLogin.UserInfo.StageDic[this._levelData.Id].PassCount;
         CanMoppingNum = ProxyUser.Instance.RecLogin.UserInfo.EliteCount <= canPassNum ? ProxyUser.Instance.RecLogin.UserInfo.EliteCount : canPassNum;
      }
      var starConditionIds = levelData.StarConditionsArr;
      this._levelStarConditionTypes = new List<LevelStarConditionType>();
      // The star condition ints are cast to the enum one by one, in their stored order.
      for (int i = 0; i < starConditionIds.Length; i++)
      {
         this._levelStarConditionTypes.Add((LevelStarConditionType)starConditionIds[i]);
      }

      this._needItemNumber = needItemNumber;
      // The drop list is fetched fresh on each call; festival rewards are then inserted at its
      // front.
      this._dropItems = Common.GetLevelDropItems(levelData.Id);

      string rewardIds = string.Empty;
      string countStr = string.Empty;
      m_FesDropItemCount = 0;
      if (Singleton<HuoDongFesDropManager>.Instance.TryGetActRewards(levelData.LevelSystemType, out rewardIds, out countStr))
      {
         var itemStrs = rewardIds.Split(';');
         // Walking backwards while inserting at index 0 keeps the festival order; for "a;b", b is
         // inserted first, then a, giving a, b, then the normal drops. Entries that do not parse
         // as ints, such as an empty piece after a trailing ';', are skipped and not counted.
         for (var i = itemStrs.Length - 1; i >= 0; i--)
         {
            var itemStr = itemStrs[i];
            var fesItemId = 0;
            if (int.TryParse(itemStr, out fesItemId))
            {
               m_FesDropItemCount++;
               /// 成功解析出来物品 
               Vector4 itemInfo = new Vector4(fesItemId, 1.0f, 1.0f, 100.0f);
               this._dropItems.Insert(0, itemInfo);
            }
         }
      }

      // The panels are refreshed last, so they see all the values set above.
      this.UpdateUI();
   }


   public override void Invoke_Close()
   {
      // During a run, close acts as a skip: SetMoppingTimeEnd makes the next frame fire the next
      // run at once. While the reward request is pending, close does nothing.
      if (this._isMopping || this._reqLevelReward)
      {
         if (this._isMopping)
         {
            this.MoppingRunningPanel.SetMoppingTimeEnd();
         }
         return;
      }
      // The hud also stays open while a scheduled MoppingComplete has not yet run.
      if (!this.MoppingRunningPanel.MoppingCompleteLogic)
      {
         HudManager.Instance.CloseHud(this.HudType);
      }
   }

   public void OnResetEliteLevelLimit(int levelId)
   {
      // 检测是否为扫荡的关卡，刷新数据
      if (_levelData != null && _levelData.Id == levelId)
      {
         SetData(ItemId, NeedItemNumber, _levelData);
      }
   }

   void OnUpgradeUserVip()
   {
      // A VIP change refreshes only the stamina labels of both panels.
      BeginMoppingPanel.UpdateTiLiZhi();
      MoppingRunningPanel.UpdateTiLiZhi();
   }
}
