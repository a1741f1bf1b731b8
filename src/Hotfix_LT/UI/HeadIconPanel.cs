/*
 * Lists every head icon from DataManager.IdentityIcon and tracks which one is selected for
 * equipping. UpdateUI puts the selected icon first, then unlocked icons, then locked ones. It fits
 * the pooled HeadSelectItem rows to that count by rebinding, instantiating or destroying them.
 * HeadSelectItem rows call SetCurItem on click to move the highlight and _headId. Invoke_Ok sends
 * the chosen icon to ProxyFriend unless it is already equipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Hotfix_LT.UI
{
    public class HeadIconPanel : MonoBehaviour
    {
        public UIGrid Grid;
        public List<HeadSelectItem> HeadSelectItemList=new List<HeadSelectItem>();

        private int _headId;//选中的角色头像

        public void SetData(int Id)
        {
            _headId = Id;
            UpdateUI();
        }


        public void SetCurItem(int id)
        {
            // Only the row with a matching _headId gets the highlight; with no match every
            // highlight is cleared and _headId keeps its value.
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
            List<IdentityIcon> _OpenItemList = new List<IdentityIcon>();
            List<IdentityIcon> _CloseItemList = new List<IdentityIcon>();
            
            IdentityIcon _data = null;
            
            for (int i = 0; i < DataManager.IdentityIcon.Count; i++)
            {
                // The selected icon is held aside for the first slot; the rest are split by
                // CheckHeadIconActive, keeping table order within each group.
                if (DataManager.IdentityIcon[i].ID == _headId)
                {
                    _data = DataManager.IdentityIcon[i];
                }
                else
                {
                    if (CheckHeadIconActive(DataManager.IdentityIcon[i].ID))
                    {
                        _OpenItemList.Add(DataManager.IdentityIcon[i]);
                    }
                    else
                    {
                        _CloseItemList.Add(DataManager.IdentityIcon[i]);
                    }
                }
            }

            List<IdentityIcon> _newItemList = new List<IdentityIcon>();
            
            // If no table row matches _headId, the first slot holds a null entry.
            _newItemList.Add(_data);
            _newItemList.AddRange(_OpenItemList);
            _newItemList.AddRange(_CloseItemList);
            
            // Example: 4 rows and 6 icons gives -2, so the else branch reuses rows 0 to 3 (test i
            // > 3) and creates rows 4 and 5. With 6 rows and 6 icons the result is 0 and every row
            // is rebound.
            int idConunt = HeadSelectItemList.Count-_newItemList.Count;
            if (idConunt >= 0)
            {
                for (int i = 0; i < HeadSelectItemList.Count; i++)
                {
                    if (i < HeadSelectItemList.Count - idConunt)
                    {
                        HeadSelectItemList[i].transform.parent = Grid.transform;
                        HeadSelectItemList[i].transform.localScale = Vector3.one;
                        // Positions are reset to the origin, and the grid reposition at the end
                        // lays the rows out.
                        HeadSelectItemList[i].transform.localPosition =Vector3.zero;
                        HeadSelectItemList[i].SetData(this, _newItemList[i].ID, i == 0 ? true : false);
                    }
                    else
                    {
                        // After RemoveAt the count drops and i-- keeps the index in place, so
                        // every surplus row beyond the icon count is destroyed.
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
                    HeadSelectItem _newItem = null;
                    if (i > _newItemList.Count + idConunt-1)
                    {
                        _newItem = GameObject.Instantiate(PrefabLoader.Instance.HeadSelectItem);
                    }
                    else
                    {
                        _newItem = HeadSelectItemList[i];
                    }
                    
                    _newItem.transform.parent = Grid.transform;
                    _newItem.transform.localScale = Vector3.one;
                    _newItem.transform.localPosition = Vector3.zero;
                    _newItem.SetData(this, _newItemList[i].ID, i == 0 ? true : false);
                    // Reused rows are already in the list; only newly instantiated rows are
                    // appended.
                    if (!HeadSelectItemList.Contains(_newItem))
                    {
                        HeadSelectItemList.Add(_newItem);
                    }
                }
            }

            Grid.repositionNow = true;
        }

        public bool CheckHeadIconActive(int headId)
        {
            IdentityIcon _data = Ex.GetObject(DataManager.IdentityIcon, headId);
            CardData _cardData = Ex.GetObject(DataManager.CardData, _data.CardId);
            
            // An icon unlocks when the user owns the card linked through CardData and its stored
            // value, cast to int, is at least UnlockStar. Icon 1 is always unlocked.
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id)
                && (int) ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] >= _data.UnlockStar)
            {
                return true;
            }
            
            if (headId == 1)
            {
                return true;
            }
            return false;
        }

        public void Invoke_Ok()
        {
            if (ProxyUser.Instance.RecLogin.UserInfo.UserHead.HeadIcon == _headId)
            {
                HudTips.Instance.PlayTip("已装备！");
                return;
            }
            Singleton<ProxyFriend>.Instance.ReqExchangeHead(ItemType.HeadIcon,_headId);
        }
        
        
    }
}
