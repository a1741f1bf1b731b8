/*
 * Runs a mopping sequence for the level held by HudMopping and shows its progress.
 * Invoke_StartMopping checks stamina and elite counts, decides whether the sequence may stop
 * early, and sets IsMopping. From then on Update drives MoppingLogic, which calls
 * TriggerStartMopping every 0.8 s; each call adds one run's pass rewards to two dictionaries,
 * shows a result row and scrolls the list. When the run count is reached, or enough of the
 * required item is held, MoppingComplete is scheduled. It clears the running state and sends one
 * ReqPassLevel with the summed rewards and the run count, and ReqSuccessCallback refreshes the
 * data and opens the completion hud.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;



public class MoppingRunningPanel : MonoBehaviour
{
   /// <summary>
   /// 管理界面HudMopping
   /// </summary>
   private HudMopping _manager;

   public UILabel ItemNeedLbl;

   public GameObject ItemRoot;

   public GameObject MoppingItemsOffset;

   /// <summary>
   /// Created the first time UpdateUI needs it and reused after that.
   /// </summary>
   private NewItem Item;

   public UIToggle MoppingMultiplyToggle;

   public List<MoppingResultItem> MoppingResultItems;

   public UILabel TiLiZhiLbl;
   public UILabel MoppingMultiplyLbl;

   /// <summary>
   /// Decides whether holding enough of the required item ends a sequence early.
   /// </summary>
   private MoppingType _moppingType;

   /// <summary>
   /// Rewards gained in the current sequence, keyed by item id. They are added to inventory counts
   /// for the label and the early-stop check, and cleared in MoppingComplete.
   /// </summary>
   private Dictionary<int, int> _tempMoppingItems;

   /// <summary>
   /// Index of the next result row, which is also the number of runs done so far; it is reset by
   /// Init and after the request is sent.
   /// </summary>
   private int _curMoppingIndex;

   /// <summary>
   /// Seconds between two runs.
   /// </summary>
   private float _moppingInterval = 0.8f;

   /// <summary>
   /// True from the moment MoppingComplete is scheduled until it runs. While it is set,
   /// TriggerStartMopping stops after granting rewards, SetMoppingTimeEnd does nothing and
   /// HudMopping will not close.
   /// </summary>
   private bool _moppingCompleteLogic;

   /// <summary>
   /// Time since the last run. Setting it to _moppingInterval makes the next MoppingLogic call fire
   /// a run at once.
   /// </summary>
   private float _moppingTiming;

   /// <summary>
   /// Totals over every run of the sequence, sent with ReqPassLevel. Init and a successful request
   /// clear it.
   /// </summary>
   private Dictionary<int,int> _rewardRewards = new Dictionary<int, int>();
   /// <summary>
   /// 扫荡初始化
   /// </summary>
   /// <param name="manager"></param>
   public void Init(HudMopping manager)
   {
      this._manager = manager;
      this._tempMoppingItems = new Dictionary<int, int>();
      this._curMoppingIndex = 0;
      // 隐藏每一次副本打开的结果界面
      foreach (MoppingResultItem item in this.MoppingResultItems)
      {
         item.Init(this);
         item.gameObject.SetActive(false);
      }
      // 设置扫荡的角落， 每一次副本是通过MoppingItemsOffset的Y轴向上移动而产生副本不断打开 
      this.MoppingItemsOffset.transform.localPosition = Vector3.zero;
      // 判断是否已连续打开的扫荡界面
      this.MoppingMultiplyToggle.value = this._manager.MoppingMultiply;

      // 清楚上一次关卡打开的奖励信息
      _rewardRewards.Clear();

      // 关闭Complete定时器。
      CancelInvoke("MoppingComplete");
      CancelInvoke("CloseWhenMopEliteLevel");
      // Cleared together with the cancelled invokes, so no completion counts as pending.
      this._moppingCompleteLogic = false;
   }

   private void Update()
   {
      this.MoppingLogic();
   }

   public void UpdateUI()
   {
      if (_manager.CanMoppingNum != 0)
      {
         MoppingMultiplyLbl.text = "扫荡 [ffff00]" + _manager.CanMoppingNum + "[-] 次";
      } else
      {
         // 不能继续扫荡
         MoppingMultiplyLbl.text = "次数耗尽";
      }
     
      // 计算所需的材料
      if (this._manager.ItemData == null)
      {
         // 关卡没有通关所需的道具
         this.ItemNeedLbl.gameObject.SetActive(false);
         if (this.Item != null)
         {
            // 隐藏关卡所需道具图标
            this.Item.gameObject.SetActive(false);
         }
      }
      else
      {
         // 计算当前所有道具的数量
         var itemOwnNumber = Common.GetItemNumber(this._manager.ItemData.Id) + this._manager.MoppingRunningPanel.GetTempMoppingItems(this._manager.ItemData.Id);
         this.ItemNeedLbl.gameObject.SetActive(true);
         // 关卡达到了扫荡的要求
         if (itemOwnNumber >= this._manager.NeedItemNumber)
         {
            this.ItemNeedLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)this._manager.ItemData.ItemQuality) + this._manager.ItemData.Name + "[-]" + "[ffff00]已足够[-]";
         }
         // 道具数量不足
         else
         {
            this.ItemNeedLbl.text = Common.GetQualityColorByString((QUALITY_EMUM)this._manager.ItemData.ItemQuality) + this._manager.ItemData.Name + "[-]" + "[ffff00]还差" + (this._manager.NeedItemNumber - itemOwnNumber) + "个[-]";
         }
         // 如果不存在道具需求，隐藏需求文本
         if (this._manager.NeedItemNumber == 0)
         {
            this.ItemNeedLbl.gameObject.SetActive(false);
         }
         // 如果当前的Item不存在， 新建一个
         if (this.Item == null)
         {
            this.Item = GameObject.Instantiate(PrefabLoader.Instance.NewItemPrefab);
         }
         this.Item.transform.parent = this.ItemRoot.transform;
         this.Item.transform.localPosition = Vector3.zero;
         this.Item.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
         this.Item.m_alignment = AlignMentType.OnlyPic; ;
         this.Item.gameObject.SetActive(true);
         // 设置Item的相关属性
         this.Item.Init(this._manager.ItemData.Id, itemOwnNumber);
      }

      // 更新体力值
      UpdateTiLiZhi();
   }

   public void Invoke_StartMopping()
   {
      //1.检测角色体力值是否已经足够扫荡 & 检测扫荡是否完成 
      var needTiLiZhi = 0;
      if (this._manager.MoppingMultiply)
      {
         // Multi-run cost is one run's CostTiLi times the allowed runs; a cost of 6 with 5 runs
         // needs 30.
         needTiLiZhi = this._manager.LevelData.CostTiLi * this._manager.CanMoppingNum;
         // 处理右0次的清空
         if (_manager.CanMoppingNum == 0)
         {
            // With 0 runs allowed, the check still requires one run's cost, not 0.
            needTiLiZhi = _manager.LevelData.CostTiLi;
         }
      }
      else
      {
         needTiLiZhi = this._manager.LevelData.CostTiLi;
      }


      if (ProxyUser.Instance.RecLogin.UserInfo.TiLi < needTiLiZhi)
      {
         var hud = (HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips);
         // This method is handed to the buy hud along with the stamina refresh type.
         hud.SetData(VipRefreshType.TiLiRefresh, string.Empty, null, this.Invoke_StartMopping);
         return;
      }


      // 精英关卡次数不足时弹出购买次数窗口
      if (_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel && _manager.CanMoppingNum <= 0)
      {
         var hud = (HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips);
         hud.SetData(VipRefreshType.EliteBattleRefresh, _manager.LevelData.Id.ToString(), null, Invoke_StartMopping);
         return;
      }


      // This busy check comes after both purchase prompts, so a start while busy still shows them
      // when stamina or runs are short.
      if (this._manager.IsMopping || this._manager.ReqLevelReward)
      {
         return;
      }

      // Rows from the previous sequence are hidden.
      foreach (var item in MoppingResultItems)
      {
         item.gameObject.SetActive(false);
      }

      // 2.计算扫荡的结束条件
      int getNum = 0;
      if (_manager.ItemData != null)
      {
         // Only the inventory is counted here; pending rewards were cleared by the last
         // MoppingComplete.
         getNum = Common.GetItemNumber(_manager.ItemData.Id);
      }

      // A need of 0, or a need already met, gives a normal sequence; otherwise early stop is
      // allowed. For example, a need of 10 with 4 held allows it.
      if (this._manager.NeedItemNumber <= getNum && this._manager.NeedItemNumber != 0)
      {
         this._moppingType = MoppingType.MoppingNormal;
      }
      else if (this._manager.NeedItemNumber == 0)
      {
         this._moppingType = MoppingType.MoppingNormal;
      }
      else if (this._manager.NeedItemNumber > getNum)
      {
         this._moppingType = MoppingType.MoppingCanStopWhenEnough;
      }

      // The timer is primed to the interval so the first run fires on the next frame.
      this._moppingTiming = this._moppingInterval;
      // Any running scroll tween is stopped before the list is put back to its start.
      this.MoppingItemsOffset.transform.DOKill();
      this.MoppingItemsOffset.transform.localPosition = Vector3.zero;
      // Setting this last lets MoppingLogic begin ticking only once the state above is ready.
      this._manager.IsMopping = true;
   }



   /// <summary>
   /// 临时扫荡道具存储字典
   /// </summary>
   public Dictionary<int, int> TempMoppingItems
   {
      get
      {
         return this._tempMoppingItems;
      }
   }

   /// <summary>
   /// 获取当前临时扫荡道具字典中的道具信息
   /// </summary>
   /// <param name="itemId"></param>
   /// <returns></returns>
   public int GetTempMoppingItems(int itemId)
   {
      if (!this._tempMoppingItems.ContainsKey(itemId))
      {
         return 0;
      }
      return this._tempMoppingItems[itemId];
   }

   public void TriggerStartMopping()
   {
      Dictionary<int, int> rewardItems = new Dictionary<int, int>();
      List<LevelRewardItemData> levelPassRewardItems = Common.GetLevelPassReward(_manager.LevelData.Id, false, true);
      // Item ids that appear more than once in the pass-reward list are summed into one entry.
      for (int i = 0; i < levelPassRewardItems.Count; i++)
      {
         if (!rewardItems.ContainsKey(levelPassRewardItems[i].ItemId))
         {
            rewardItems.Add(levelPassRewardItems[i].ItemId, 0);
         }
         rewardItems[levelPassRewardItems[i].ItemId] += levelPassRewardItems[i].ItemNum;
      }
      // These gains feed the owned counts in UpdateUI and the early-stop check below.
      foreach (var reward in rewardItems)
      {
         if (!this._tempMoppingItems.ContainsKey(reward.Key))
         {
            this._tempMoppingItems.Add(reward.Key, 0);
         }
         this._tempMoppingItems[reward.Key] += reward.Value;
      }

      // 记录奖励结果 
      foreach (var kvp in rewardItems)
      {
         if (!this._rewardRewards.ContainsKey(kvp.Key))
         {
            _rewardRewards.Add(kvp.Key, 0);
         }
         _rewardRewards[kvp.Key] += kvp.Value;
      }
      // Rows are labelled from 1 while the index counts from 0.
      MoppingResultItems[this._curMoppingIndex].SetData(this._curMoppingIndex + 1, rewardItems);
      MoppingResultItems[this._curMoppingIndex].gameObject.SetActive(true);
      // Scrolling starts with the third run. Index 2 moves the offset to minus the y of row 1, so
      // earlier rows slide up.
      if (this._curMoppingIndex > 1)
      {
         float offsetHeight = -MoppingResultItems[this._curMoppingIndex - 1].transform.localPosition.y;
         this.MoppingItemsOffset.transform.DOLocalMoveY(offsetHeight, 0.5f);
      }
      this._curMoppingIndex++;
      // With the timer reset, the next run comes one full interval later.
      this._moppingTiming = 0;
      if (this._moppingType == MoppingType.MoppingCanStopWhenEnough)
      {
         int ownNum = Common.GetItemNumber(_manager.ItemData.Id) + GetTempMoppingItems(_manager.ItemData.Id);
         if (ownNum >= _manager.NeedItemNumber)
         {
            // A completion scheduled here skips the run-end checks below.
            this._moppingCompleteLogic = true;
            // The 0.5 s delay is shorter than the 0.8 s interval, so under normal frame timing
            // completion runs before another tick can fire.
            Invoke("MoppingComplete", 0.5f);
         }
      }
      _manager.UpdateUI();

      AudioManager.PlaySound(AudioManager.SelectFilePath_1, 0.1f, 1);

      if (this._moppingCompleteLogic)
      {
         return;
      }

      // 扫荡已经打开的次数已经超过最大值, 进入扫荡结束环节 
      if (this._manager.MoppingMultiply && this._curMoppingIndex > (this._manager.CanMoppingNum - 1))
      {
         _moppingCompleteLogic = true;
         Invoke("MoppingComplete", 0.5f);
         return;
      }
      // 单次扫荡完成
      if (_manager.MoppingMultiply == false && this._curMoppingIndex >= 1)
      {
         _moppingCompleteLogic = true;
         Invoke("MoppingComplete", 0.5f);
         return;
      }


   }

   public bool MoppingCompleteLogic
   {
      get
      {
         return this._moppingCompleteLogic;
      }
   }

   public void MoppingLogic()
   {
      // Runs stop ticking while the pass-level request is pending.
      if (this._manager.IsMopping && !this._manager.ReqLevelReward)
      {
         this._moppingTiming += Time.deltaTime;
         // Time.deltaTime adds up in seconds until a full 0.8 s interval has passed.
         if (this._moppingTiming >= this._moppingInterval)
         {
            TriggerStartMopping();
         }
      }
   }

   public void MoppingComplete()
   {
      // The running state is cleared before the request, and ReqLevelReward blocks new starts
      // until the callback.
      this._moppingCompleteLogic = false;
      this._moppingTiming = 0;
      this._manager.IsMopping = false;
      // Pending gains are dropped so UpdateUI no longer adds them to inventory counts;
      // _rewardRewards still holds the totals for the request.
      this._tempMoppingItems.Clear();
      this._manager.ReqLevelReward = true;

      // The run count sent is _curMoppingIndex, which is reset only after this call.
      ProxyUser.Instance.ReqPassLevel(this._manager.LevelData.Id, this._manager.LevelStarConditionTypes, this._rewardRewards, this.ReqSuccessCallback, this._curMoppingIndex, 0, true);

      _curMoppingIndex = 0;
   }

   public void SetMoppingTimeEnd()
   {
      // Once completion is scheduled, the timer is left alone.
      if (this._moppingCompleteLogic)
      {
         return;
      }
      this._moppingTiming = this._moppingInterval;
   }

   public void ReqSuccessCallback()
   {

      // SetData recomputes CanMoppingNum and the drops from the cached level after the pass.
      _manager.SetData(this._manager.ItemId, this._manager.NeedItemNumber, this._manager.LevelData);
      UpdateUI();

      HudManager.Instance.OpenHud(HudType.HudMoppingComplete, false);
      // Clearing this lets closing and starting work again.
      _manager.ReqLevelReward = false;
      // The totals are cleared only after a successful request.
      this._rewardRewards.Clear();
   }

   public void Open()
   {
      this.MoppingMultiplyToggle.value = this._manager.MoppingMultiply;
      this.gameObject.SetActive(true);
   }

   public void Invoke_ContinueMopping()
   {
      // A busy panel turns this button into a skip to the next run.
      if (this._manager.IsMopping || this._manager.ReqLevelReward)
      {
         this.SetMoppingTimeEnd();
         return;
      }
      // 精英关卡次数校验
      if (_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
      {
         // An elite level needs both EliteCount above 0 and a PassCount below PassLimit; each
         // failure opens its own buy prompt, with this method handed over.
         if (ProxyUser.Instance.RecLogin.UserInfo.EliteCount <= 0)
         {
            var hud = (HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips);
            hud.SetData(VipRefreshType.EliteDailyCount, _manager.LevelData.Id.ToString(), null, Invoke_ContinueMopping);
            return;
         }
         else if (ProxyUser.Instance.RecLogin.UserInfo.StageDic[_manager.LevelData.Id].PassCount >= _manager.LevelData.PassLimit)
         {
            var hud = (HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips);
            hud.SetData(VipRefreshType.EliteBattleRefresh, _manager.LevelData.Id.ToString(), null, Invoke_ContinueMopping);
            return;
         }

      }


      Invoke_StartMopping();
   }


   public void Invoke_ChangeToggleValue()
   {
      // The toggle writes straight into the manager, which keeps the mode between panel opens.
      this._manager.MoppingMultiply = this.MoppingMultiplyToggle.value;
   }

   public void Invoke_BuyTiLi()
   {
      HudBuyTips hud = (HudManager.Instance.OpenHud(HudType.HudBuyTips, true) as HudBuyTips);
      hud.SetData(VipRefreshType.TiLiRefresh);
   }

   public void UpdateTiLiZhi()
   {
      // Shown as "current/max".
      TiLiZhiLbl.text = ProxyUser.Instance.RecLogin.UserInfo.TiLi + "/" + Common.GetTiLiMaxValue();
   }

}
