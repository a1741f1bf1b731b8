/*
 * Shows a player's head icon and frame, with level, VIP level and an optional frame name. The
 * four-argument SetData stores the ids and levels, and UpdateUI draws both sprites from
 * DataManager. The three-argument SetData instead previews a single icon or frame. It darkens the
 * sprite when CheckHeadIconActive or CheckHeadFrameActive reports it locked.
 */
using UnityEngine;

namespace Hotfix_LT.UI
{
    public class HeadItem : MonoBehaviour
    {
        /// <summary>
        /// Read by UpdateUI and set through the four-argument SetData.
        /// </summary>
        public int IconId;
        public int FrameId;
        
        public UILabel LevelLbl;
        public UILabel VIPLbl;
        public UI2DSprite HeadIcon;
        public UI2DSprite HeadFrame;
        public UILabel NameLbl;

        private int viplv;
        private int level;

        public void SetData(int headId, ItemType _type, bool isSelect = false)
        {
            // Frame mode: the frame sprite is tinted black when the frame is not owned. Unlock
            // state is checked with headId.
            if (_type == ItemType.HeadFrame)
            {
                HeadIcon.gameObject.SetActive(false);
                HeadFrame.gameObject.SetActive(true);
                
                IdentityFrame _data = Ex.GetObject(DataManager.IdentityFrame, headId);
                HeadFrame.sprite2D = Common.GetSpriteFromResources(_data.Path);
                HeadFrame.color = CheckHeadFrameActive(headId) ? Color.white : Color.black;

            }
            else if (_type == ItemType.HeadIcon)
            {
                // Icon mode shows the icon object and hides the frame, so the icon sprite
                // set here is visible.
                HeadIcon.gameObject.SetActive(true);
                HeadFrame.gameObject.SetActive(false);
            
                IdentityIcon _data = Ex.GetObject(DataManager.IdentityIcon, headId);
                HeadIcon.sprite2D = Common.GetSpriteFromResources(_data.Path);
                HeadIcon.color = CheckHeadIconActive(headId) ? Color.white : Color.black;

            }
        }

        public void SetData(int _IconId,int _FrameId,int _vipLv,int _level)
        {
            IconId = _IconId;
            FrameId = _FrameId;
            viplv = _vipLv;
            level = _level;
            UpdateUI();
        }

        public void UpdateUI()
        {
            IdentityFrame _frameData = Ex.GetObject(DataManager.IdentityFrame,FrameId);
            IdentityIcon _iconData = Ex.GetObject(DataManager.IdentityIcon,IconId);

            // NameLbl may be absent on this object; when present it shows the frame's name.
            if (NameLbl != null)
            {
                NameLbl.text = _frameData.HeadPicName;
            }

            HeadIcon.sprite2D = Common.GetSpriteFromResources(_iconData.Path);
            HeadFrame.sprite2D = Common.GetSpriteFromResources(_frameData.Path);

            // Level and VIP come from the stored fields, not from user data.
            LevelLbl.text = level.ToString();
            VIPLbl.text = viplv.ToString();
        }

        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool CheckHeadIconActive(int headId)
        {
            IdentityIcon _data = Ex.GetObject(DataManager.IdentityIcon, headId);
            CardData _cardData = Ex.GetObject(DataManager.CardData, _data.CardId);
            
            
            // Unlocked only when the card is owned at or above UnlockStar; there is no special
            // case for id 1 here.
            if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(_cardData.Id)
                && (int) ProxyUser.Instance.RecLogin.UserInfo.Cards[_cardData.Id] >= _data.UnlockStar)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool CheckHeadFrameActive(int headId)
        {
            IdentityFrame _data = Ex.GetObject(DataManager.IdentityFrame, headId);
            // Frame ownership here reads the general Bag, with the value cast to int and required
            // above zero, and there is no special case for frame 1.
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(_data.ItemId) 
                && (int)ProxyUser.Instance.RecLogin.UserInfo.Bag[_data.ItemId] > 0)
            {
                return true;
            }
            return false;
        }
        
        public void Invoke_Open()
        {
        }

    }
}
