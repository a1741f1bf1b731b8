/*
 * Lists every head frame from DataManager.IdentityFrame and tracks which one is selected for
 * equipping. UpdateUI orders the frames with the selected one first, then unlocked ones, then
 * locked ones. It binds them to the pooled HeadFrameSelectItem rows, reusing, creating or
 * destroying rows so the row count matches the frame count. Rows call back into SetCurItem when
 * clicked, which moves the highlight and updates _headId. Invoke_Ok or Select then asks
 * ProxyFriend to equip that frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Hotfix_LT.UI
{
    public class HeadFramePanel : MonoBehaviour
    {

        public UIGrid Grid;
        public List<HeadFrameSelectItem> HeadSelectItemList=new List<HeadFrameSelectItem>();

        /// <summary>
        /// Set by SetData and by SetCurItem; this is the id that Invoke_Ok and Select send.
        /// </summary>
        private int _headId;//选中的框

        public void SetData(int Id)
        {
            _headId = Id;
            UpdateUI();
        }

        public void SetCurItem(int id)
        {
            // Only rows whose _headId equals id get the highlight; if none match, every highlight
            // is turned off and _headId keeps its old value.
            for (int i = 0; i < HeadSelectItemList.Count; i++)
            {
                if (HeadSelectItemList[i]._headId == id)
                {
                    _headId = id;
                    HeadSelectItemList[i].SelectFx.gameObject.SetActive(true);
                }
                else
                {
                    HeadSelectItemList[i].SelectFx.gameObject.SetActive(false);
                }
            }
        }

        public void UpdateUI()
        {
            List<IdentityFrame> _OpenItemList = new List<IdentityFrame>();
            List<IdentityFrame> _CloseItemList = new List<IdentityFrame>();
            
            IdentityFrame _data = null;
            
            for (int i = 0; i < DataManager.IdentityFrame.Count; i++)
            {
                // The selected frame is held aside so it can be placed first; every other frame is
                // split by CheckHeadFrameActive, keeping table order within each group.
                if (DataManager.IdentityFrame[i].ID == _headId)
                {
                    _data = DataManager.IdentityFrame[i];
                }
                else
                {
                    if (CheckHeadFrameActive(DataManager.IdentityFrame[i].ID))
                    {
                        _OpenItemList.Add(DataManager.IdentityFrame[i]);
                    }
                    else
                    {
                        _CloseItemList.Add(DataManager.IdentityFrame[i]);
                    }
                }
            }

            List<IdentityFrame> _newItemList = new List<IdentityFrame>();
            
            // If no table row matches _headId, _data stays null and the first slot of the ordered
            // list is null.
            _newItemList.Add(_data);
            _newItemList.AddRange(_OpenItemList);
            _newItemList.AddRange(_CloseItemList);
            
            // Zero or positive means there are at least as many rows as frames. Example: 5 rows
            // and 3 frames gives 2, so rows 0 to 2 are rebound and the rest are destroyed.
            int idConunt = HeadSelectItemList.Count-_newItemList.Count;
            if (idConunt >= 0)
            {
                for (int i = 0; i < HeadSelectItemList.Count; i++)
                {
                    if (i < HeadSelectItemList.Count - idConunt)
                    {
                        HeadSelectItemList[i].transform.parent = Grid.transform;
                        HeadSelectItemList[i].transform.localScale = Vector3.one;
                        HeadSelectItemList[i].transform.localPosition =
                            new Vector3(this.transform.localPosition.x, i * 98);
                        HeadSelectItemList[i].SetData(this, _newItemList[i].ID, i == 0 ? true : false);
                    }
                    else
                    {
                        // RemoveAt shrinks the list and i-- revisits the same index. With 5 rows
                        // and 3 frames, index 3 is removed (count 4) and i returns to 3. Since 3
                        // is not below 4-2=2, that row is removed too, leaving 3 rows.
                        Destroy(HeadSelectItemList[i].gameObject);
                        HeadSelectItemList.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                for (int i = 0; i < _newItemList.Count; i++)
                {
                    HeadFrameSelectItem _newItem = null;
                    // Negative idConunt means existing rows fill the first slots and new ones are
                    // instantiated after them. Example: 2 rows and 5 frames gives -3, so the test
                    // is i > 1; rows 0 and 1 are reused and rows 2 to 4 are created.
                    if (i > _newItemList.Count + idConunt-1)
                    {
                        _newItem = GameObject.Instantiate(PrefabLoader.Instance.HeadFrameSelectItem);
                    }
                    else
                    {
                        _newItem = HeadSelectItemList[i];
                    }
                    
                    _newItem.transform.parent = Grid.transform;
                    _newItem.transform.localScale = Vector3.one;
                    _newItem.transform.localPosition = Vector3.zero;
                    _newItem.SetData(this, _newItemList[i].ID, i == 0 ? true : false);
                    // Reused rows are already in the list, so only new instances are appended.
                    if (!HeadSelectItemList.Contains(_newItem))
                    {
                        HeadSelectItemList.Add(_newItem);
                    }
                }
            }

            Grid.repositionNow = true;
        }

        public bool CheckHeadFrameActive(int headId)
        {
            IdentityFrame _data = Ex.GetObject(DataManager.IdentityFrame, headId);
            // A frame counts as unlocked when its item is in LimitedBag and Common.GetLimitItemNum
            // reports a positive count; frame 1 is unlocked regardless.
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

        public void Select()
        {
            Singleton<ProxyFriend>.Instance.ReqExchangeHead(ItemType.HeadFrame,_headId);
        }

        public void Invoke_Ok()
        {
            // No request is sent when the chosen frame is already equipped; a tip is shown
            // instead.
            if (ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadFrame == _headId)
            {
                HudTips.Instance.PlayTip("已装备！");
                return;
            }
            Singleton<ProxyFriend>.Instance.ReqExchangeHead(ItemType.HeadFrame,_headId);
        }
        
    }
}
