/*
 * One point-milestone reward on the seven-day screen. It shows the item icon on a quality
 * background, the count, the points needed and a state effect. SetData stores the reward id and
 * UpdateUI fills the view from config and from the status ProxySevenDay reports. Click shows a tip
 * unless the reward can be claimed, and the claim callback refreshes the view and plays the claim
 * animation and sound.
 */
using UnityEngine;

public class SevenDayRewardItem : MonoBehaviour
{
    public UILabel IntegralLbl;

    public UI2DSprite m_spritebg;

    public UI2DSprite m_icon;

    public UILabel m_numLabel;

    public GameObject FragmentIcon;

    public Animation GetAnimation;

    public GameObject CanGetEffect;

    int _rewardId;

    int m_ID;

    int m_Num;

    /// <summary>
    /// Cached by UpdateUI and read by Click, so a tap acts on the status from the last refresh.
    /// </summary>
    SevenDayRewardStatus _SevenDayRewardStatus;

    public void SetData(int rewardId)
    {
        _rewardId = rewardId;
        UpdateUI();
    }

    public void UpdateUI()
    {
        SevenDaysActivtyReward sev = DataManager.GetObject(DataManager.SevenDaysActivtyReward, _rewardId);
        // MissionReward is read as "item id;count", the same format as the task rows.
        m_ID = int.Parse(sev.MissionReward.Split(new char[] { ';' })[0]);
        m_Num = int.Parse(sev.MissionReward.Split(new char[] { ';' })[1]);
        NewItemData newItem = DataManager.GetItemInfo(m_ID);
        IntegralLbl.text = "积分：" + sev.MissionScore;
        // The quality value is cast to QUALITY_EMUM, and its name picks the background sprite.
        QUALITY_EMUM xx = (QUALITY_EMUM)(newItem.ItemQuality);
        m_spritebg.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + xx.ToString());

        // When the config gives its own picture it replaces the item's icon; otherwise the item
        // icon is loaded by name.
        if (string.IsNullOrEmpty(sev.MIssionPic))
        {
            m_icon.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + DataManager.GetItemInfo(m_ID).IconName);
        }
        else
        {
            m_icon.sprite2D = Common.GetSpriteFromResources(sev.MIssionPic);
        }

        m_numLabel.text = sev.MissionReward.Split(new char[] { ';' })[1];

        _SevenDayRewardStatus = Singleton<ProxySevenDay>.Instance.CheckSevenDayRewardStatus(_rewardId);
        // The can-get effect is turned on only when the reward can be claimed. The claimed
        // animation shows once it is claimed.
        switch (_SevenDayRewardStatus)
        {
            case SevenDayRewardStatus.CanGet:
                CanGetEffect.gameObject.SetActive(true);
                GetAnimation.gameObject.SetActive(false);
                break;
            case SevenDayRewardStatus.Finish:
                CanGetEffect.gameObject.SetActive(false);
                GetAnimation.gameObject.SetActive(true);
                break;
            case SevenDayRewardStatus.UnFinish:
                CanGetEffect.gameObject.SetActive(false);
                GetAnimation.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // The fragment badge is shown only for the four fragment item types.
        if (newItem.ItemType == (int)ItemType.CharacterFlagment || newItem.ItemType == (int)ItemType.KungFuFlagmemt || newItem.ItemType == (int)ItemType.AccessoryFragment || newItem.ItemType == (int)ItemType.FashionWeaponFlagment)
        {
            FragmentIcon.gameObject.SetActive(true);
        }
        else
        {
            FragmentIcon.gameObject.SetActive(false);
        }
    }

    public void Click()
    {
        SevenDaysActivtyReward sev = DataManager.GetObject(DataManager.SevenDaysActivtyReward, _rewardId);
        // Only a status other than Finish and UnFinish reaches the claim request.
        if(_SevenDayRewardStatus == SevenDayRewardStatus.Finish)   
        {
            HudTips.Instance.PlayTip("奖励已领取");
        }
        else if(_SevenDayRewardStatus == SevenDayRewardStatus.UnFinish)
        {
            HudTips.Instance.PlayTip("当前积分不足");
        } 
        else
        {
            Singleton<ProxySevenDay>.Instance.GetRewards(_rewardId, _CallBack);
        }
    }

    private void _CallBack()
    {
        UpdateUI();
        // Shown and played after UpdateUI so the claim animation runs even though the refresh
        // already showed it for Finish.
        GetAnimation.gameObject.SetActive(true);
        GetAnimation.Play();
        CanGetEffect.gameObject.SetActive(false);
        AudioManager.PlaySound(AudioManager.GetItemPath);
    }
}
