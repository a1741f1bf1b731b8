/*
 * Displays one head icon choice for HeadIconPanel: its sprite, item name and selection highlight,
 * tinted black while locked. Invoke_click forwards the id to the panel's SetCurItem only when the
 * icon is unlocked.
 */
using UnityEngine;

namespace Hotfix_LT.UI
{
    public class HeadSelectItem : MonoBehaviour
    {
        public UI2DSprite HeadIcon;
        public UI2DSprite HeadFrame;
        public UILabel NameLbl;
        public UI2DSprite SelectFx;

        private HeadIconPanel _manager;
        /// <summary>
        /// Public so HeadIconPanel.SetCurItem can match rows by id.
        /// </summary>
        public int _headId;
        private string _Name;
        
        public void SetData(HeadIconPanel manager, int headId, bool isSelect = false)
        {
            _manager = manager;
            _headId = headId;
            IdentityIcon _data = Ex.GetObject(DataManager.IdentityIcon, headId);
            HeadIcon.sprite2D = Common.GetSpriteFromResources(_data.Path);
            // Locked icons are still listed, but drawn black.
            HeadIcon.color = CheckHeadIconActive(headId) ? Color.white : Color.black;
            NameLbl.text = Common.GetItemName(_data.ItemId);
            SelectFx.gameObject.SetActive(isSelect);
        }
        
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool CheckHeadIconActive(int headId)
        {
            IdentityIcon _data = Ex.GetObject(DataManager.IdentityIcon, headId);
            CardData _cardData = Ex.GetObject(DataManager.CardData, _data.CardId);
            
            // Unlocked when the linked card is owned with a value of at least UnlockStar, or when
            // the id is 1; this is the same rule HeadIconPanel uses for sorting.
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

        public void Invoke_click()
        {
            if (!CheckHeadIconActive(_headId))
            {
                return;
            }
            _manager.SetCurItem(_headId);
        }
    }
}
