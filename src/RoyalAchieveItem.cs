/*
 * Fills one achievement row with its name, description and an icon loaded from the $HudRoyalDuel
 * resource folder. It asks ProxyRoyalDuel.CheckAchieveLock about the achievement, passing the data
 * Id cast to RoyalAchieveType. When the check returns true, OnSprite shows and the condition label
 * and close sprite hide. When it returns false, the row shows either a not-yet-open notice (with
 * _isWkq) or the wave count needed to unlock.
 */
using UnityEngine;

public class RoyalAchieveItem : MonoBehaviour 
{
    public UILabel NameLbl;
    public UILabel DescLbl;
    public UILabel ConditonLbl;
    public UI2DSprite Icon;
    public UI2DSprite OnSprite;
    public UI2DSprite CloseSprite;
    private RoyalDuelAchievementData Data;
	
    public void Init(RoyalDuelAchievementData _data, bool _isWkq = false)
    {
        Data = _data;
        NameLbl.text = _data.Name;
        DescLbl.text = _data.Describe;
        Icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Hud + "/$HudRoyalDuel/" + Data.Icon);
        bool _isLock = Singleton<ProxyRoyalDuel>.Instance.CheckAchieveLock(Singleton<ProxyRoyalDuel>.Instance.LocalRoyalDuelSaveInfo, (RoyalAchieveType)Data.Id);
        OnSprite.gameObject.SetActive(_isLock);
        if (!_isLock)
        {
            if (_isWkq == true)
            {
                CloseSprite.gameObject.SetActive(true);
                ConditonLbl.gameObject.SetActive(false);
                // This overwrites the description set above with fixed text.
                DescLbl.text = "暂未开启，请少侠继续努力";
            }
            else
            {
                ConditonLbl.gameObject.SetActive(true);
                // For example, UnlockLayer 10 puts 10 into the wave-count condition text.
                ConditonLbl.text = string.Format("通过{0}波后开启", Data.UnlockLayer);
                CloseSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            ConditonLbl.gameObject.SetActive(false);
            CloseSprite.gameObject.SetActive(false);
        }
    }
}
