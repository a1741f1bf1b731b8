/*
 * Shows a hero card for an item entry with a chosen weapon and skin. SetData stores the inputs,
 * hides the card by scaling it to zero and calls UpdateUI. UpdateUI fills a CardInfo and shows the
 * card only for card-type items. Return hands the card back to the pool.
 */
using UnityEngine;

namespace Hotfix_LT.UI
{
    public class HeroFriendCardItem : MonoBehaviour
    {

        private NewItemData data;

        public GameObject CardObj;
        public HeroCard HeroCard;
        public UILabel NameLbl;
        
        
        private Color[] _oldSpritesColor;
        private bool _getInitColor = false;

        private bool isUnCommon;

        private int weaponId;
        public int skinId;

        public int depth=90;

        public void SetData(NewItemData _data,int _weaponId,int _skinId,bool _isUnCommon)
        {
            data = _data;
            isUnCommon = _isUnCommon;
            weaponId = _weaponId;
            skinId = _skinId;
            // The card stays at zero scale unless UpdateUI takes the card branch, so non-card
            // items show nothing.
            CardObj.transform.localScale = Vector3.zero;
            UpdateUI();
        }

        public void UpdateUI()
        {
            if (data.ItemType == (int) NewItemType.Card)
            {
                CardInfo _info=new CardInfo();
                _info.CardId = data.Id;
                _info.WeaponId = weaponId;
                _info.SkinId = skinId;
                HeroCard.gameObject.SetActive(true);
                // The depth field, which defaults to 90, is passed through to HeroCard.UpdateUI.
                HeroCard.UpdateUI(_info, false, depth,"UI");
                CardObj.transform.localScale = Vector3.one;
                
                // The label shows the CharacterData name for the card id, passed through
                // Common.GetNameByIp.
                NameLbl.text = Common.GetNameByIp(Ex.GetObject(DataManager.CharacterData, data.Id).Name);
            }
            else
            {
                PG.PGDebug.LogError((ItemType)data.ItemType);
            }
        
            UpdateTextNameDisplay();
        }

        public void SetOverDisplay(bool over)
        {
            if (data == null) { return; }
        }

        public void UpdateTextNameDisplay()
        {
        }

        public void Return()
        {
            // The pool call happens only for card-type entries, and the card reference is cleared
            // after it.
            if (data!=null&&data.ItemType==(int)NewItemType.Card)
            {
                HeroCard.ReturnCardToPool();
                HeroCard.card = null;
            }
        }

        public void OnCloseHud()
        {
        }
    }
}
