/*
 * Displays one head frame row for HeadFramePanel. The row shows the frame's item icon, name,
 * unlock condition, equip or lock state, remaining time and six attribute bonuses. SetData reads
 * the frame from DataManager.IdentityFrame and sets every widget from it and from the user's
 * current frame. Invoke_click asks the owning panel to move the selection, but only for unlocked
 * frames. Invoke_Equip sends an equip request directly.
 */
using UnityEngine;

namespace Hotfix_LT.UI
{
    public class HeadFrameSelectItem : MonoBehaviour
    {

        public GameObject EquipBtn;
        public NewItem Item;
        public UILabel FramaName;
        public UILabel PathLbl;
        public GameObject UnLockLbl;
        public UI2DSprite EquipedSp;
        public UI2DSprite SelectFx;
        public UILabel TimeLbl;
        
        public UILabel AttackAddPctLbl;
        public UILabel DefenceAddPctLbl;
        public UILabel HealthAddPctLbl;
        public UILabel AddDamageAddPctLbl;
        public UILabel CriticalAddPctLbl;
        public UILabel AntiDamageAddPctLbl;

        public UI2DSprite CanEquipSp;

        private HeadFramePanel _manager;
        /// <summary>
        /// Public so HeadFramePanel.SetCurItem can match rows against a selected id.
        /// </summary>
        public int _headId;

        public void SetData(HeadFramePanel manager, int headId, bool isSelect = false)
        {
            _headId = headId;
            IdentityFrame _data = Ex.GetObject(DataManager.IdentityFrame, headId);
            _manager = manager;
            
            Item.gameObject.SetActive(true);
            Item.m_alignment = AlignMentType.OnlyPic;
            Item.Init(_data.ItemId, 1);
            FramaName.text = _data.HeadPicName;
            PathLbl.text = "达成条件：" + _data.UnlockConditionDescribe;
            // The time box and the can-equip mark start hidden; only the unlocked, not-equipped
            // branch below may turn one of them back on.
            TimeLbl.transform.parent.gameObject.SetActive(false);
            CanEquipSp.gameObject.SetActive(false);
            
            // There are three states: the equipped frame shows the equipped mark, an unlocked
            // frame shows its remaining time, and a locked frame shows the unlock label.
            if (_headId == ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame)
            {
                EquipBtn.gameObject.SetActive(false);
                UnLockLbl.SetActive(false);
                EquipedSp.gameObject.SetActive(true);
            }
            else
            {
                if (CheckHeadFrameActive(headId))
                {
                    EquipBtn.gameObject.SetActive(false);
                    UnLockLbl.SetActive(false);
                    EquipedSp.gameObject.SetActive(false);

                    int time = Common.GetLimitItemsLastTime(_data.ItemId);
                    // A remaining time of zero or less is shown as permanent, with the time box
                    // hidden and the can-equip mark shown. A value such as 3 instead shows the day
                    // count in the visible time box.
                    if (time <= 0)
                    {
                        TimeLbl.text = "永久";
                        TimeLbl.transform.parent.gameObject.SetActive(false);
                        CanEquipSp.gameObject.SetActive(true);
                    }
                    else
                    {
                        TimeLbl.text = time + "天";
                        TimeLbl.transform.parent.gameObject.SetActive(true);
                        CanEquipSp.gameObject.SetActive(false);
                    }
                }
                else
                {
                    EquipBtn.gameObject.SetActive(false);
                    UnLockLbl.SetActive(true);
                    EquipedSp.gameObject.SetActive(false);
                }
            }

            // The highlight comes only from isSelect; HeadFramePanel passes true for the first
            // row, which holds the selected frame.
            SelectFx.gameObject.SetActive(isSelect);
            
            // Each bonus string comes from ProxyRoyalDuel.HandleBuffStr with a plus sign put in
            // front.
            AttackAddPctLbl.text = "+"+Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_data.AttackAddAttr);
            DefenceAddPctLbl.text ="+"+ Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_data.DefenceAddAttr);
            HealthAddPctLbl.text = "+"+Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_data.HealthAddAttr);
            AddDamageAddPctLbl.text = "+"+Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_data.DamageAddAttr);
            CriticalAddPctLbl.text = "+"+Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_data.CriticalAttr);
            AntiDamageAddPctLbl.text = "+"+Singleton<ProxyRoyalDuel>.Instance.HandleBuffStr(_data.DamageReduceAttr);
        }

        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool CheckHeadFrameActive(int headId)
        {
            IdentityFrame _data = Ex.GetObject(DataManager.IdentityFrame, headId);
            // This is the same unlock rule as HeadFramePanel: the item is present in LimitedBag
            // with a positive limited-item count, or the frame id is 1.
            if (ProxyUser.Instance.RecLogin.UserInfo.LimitedBag.ContainsKey(_data.ItemId) 
                && Common.GetLimitItemNum(ProxyUser.Instance.RecLogin.UserInfo,_data.ItemId) > 0)
            {
                return true;
            }

            if (headId == 1)
            {
                return true;
            }
            return false;
        }

     
        public void Invoke_Equip()
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame == _headId)
            {
                HudTips.Instance.PlayTip("已装备！");
                return;
            }
            Singleton<ProxyFriend>.Instance.ReqExchangeHead(ItemType.HeadFrame,_headId);
        }

        public void GoToHud()
        {
        }


        public void Invoke_click()
        {
            // Locked frames ignore clicks, so the panel's selection can only move to an unlocked
            // frame.
            if (!CheckHeadFrameActive(_headId))
            {
                return;
            }
            _manager.SetCurItem(_headId);
        }
    }
}
