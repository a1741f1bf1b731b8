/*
 * Shows a lover's happiness bar with reward boxes placed along it. SetData(loveId, count) reads
 * happiness and received reward ids from user info. The second SetData loads that lover's
 * thresholds, maximum and current type, then calls UpdateUI. UpdateUI reinitialises the slider
 * only when the lover changed, positions and fills the reward items, swaps the icons and animates
 * the bar. The count flag decides whether an update feeds the random encouragement voice, and
 * OnAchieveTarget plays a one-time effect on rewards whose threshold equals the current happiness.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
 
public class LoveHappinessProgressPanel : MonoBehaviour
{
    public List<LoveHappinessRewardItem> LoveHappinessRewardItems;
    public UI2DSprite ProgressSprite;
    public UISlider ProgressSlider;
    public UI2DSprite IconSprite;
    public UI2DSprite HappinessesTypeSprite;
    /// <summary>
    /// _progressMaxLength holds the height of ProgressSprite captured on the first Init; it serves
    /// as the full bar length when placing reward items.
    /// </summary>
    private bool _initOnce;
    private int _progressMaxLength;
    private int _loveId;
    /// <summary>
    /// The lover shown by the previous update, compared in UpdateUI to decide whether the slider
    /// needs new level bounds.
    /// </summary>
    private int _oldLoveId;

    private int _happiness;
    private List<int> _hasGetRewards;
    private List<HappinessData> _happinessDatas;
    private HappinessType _happinessType;
    private int _maxHappiness;

    public SliderProgress SliderProgress;
    public UISlider ExpSlider;

    /// <summary>
    /// Kept across Init calls; only the null check creates it.
    /// </summary>
    private List<HappinessData> _hasPlayedFx; //已经播放过光效的情缘喜爱度奖励，防止行为狂点触发多个光效

    private int _clickCount; //记录光子点击次数

    private int _interval; //记录播放神秘女子的话的随机次数间隔

    private bool _isCount;

    public void Init()
    {
        if (!_initOnce)
        {
            _progressMaxLength = ProgressSprite.height;
            _initOnce = true;
        }
        if (_hasPlayedFx == null)
        {
            _hasPlayedFx = new List<HappinessData>();
        }
        // Random.Range with ints excludes the maximum, so the interval is 5 to 8 counted updates.
        _interval = Random.Range(5, 9);
        // Redraws the current lover without counting toward the voice; does nothing while _loveId
        // is still 0.
        SetData(_loveId, false);
    }

    public void SetData(int loveId, bool count)
    {
        _loveId = loveId;
        _isCount = count;
        // 0 means no lover has been set, so BeautyInfo is only indexed for a real id.
        if (_loveId == 0)
            return;
        SetData((int)ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_loveId].Happiness, ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_loveId].ReceivedRewards);
    }

    public void SetData(int happiness, List<int> hasGetRewards)
    {        
        _happiness = happiness;

        _hasGetRewards = hasGetRewards;

        _happinessDatas = new List<HappinessData>();

        _happinessDatas = DataManager.GetHappinessDatas(_loveId);

        _maxHappiness = DataManager.GetMaxHappiness(_loveId);

        _happinessType = DataManager.GetHappinessType(_loveId, _happiness);

        UpdateUI();
        // Set after UpdateUI so that UpdateUI still sees the previous id and can detect a switch.
        _oldLoveId = _loveId;
    }

    public void UpdateUI()
    {
        if(_oldLoveId != _loveId)
        {
            // Two levels: level 1 starts at 0 and level 2 at the lover's maximum, so the bar spans
            // 0 to max.
            Dictionary<int, int> levelRequirement = new Dictionary<int, int>();
            levelRequirement.Add(1, 0);
            levelRequirement.Add(2, DataManager.GetMaxHappiness(_loveId));
            SliderProgress.Init(_happiness, ExpSlider,null,null,"",levelRequirement);
        }

        for (int i = 0; i < LoveHappinessRewardItems.Count; i++)
        {
            // Reward items beyond the config list, and entries with no rewards, are hidden.
            if(i >= _happinessDatas.Count)
            {
                LoveHappinessRewardItems[i].gameObject.SetActive(false);
                continue;
            }
            if(string.IsNullOrEmpty(_happinessDatas[i].Rewards))
            {
                LoveHappinessRewardItems[i].gameObject.SetActive(false);
                continue;
            }
            LoveHappinessRewardItems[i].SetData(_hasGetRewards.Contains(_happinessDatas[i].Id), _happinessDatas[i]);
            // y = bar length × MinHappiness / max; for example, a length of 400, a threshold of 50
            // and a max of 200 give y = 100.
            LoveHappinessRewardItems[i].transform.localPosition = new Vector3(LoveHappinessRewardItems[i].transform.localPosition.x, _progressMaxLength * ((float)_happinessDatas[i].MinHappiness / _maxHappiness), LoveHappinessRewardItems[i].transform.localPosition.z);
        }

        string spriteName = null;
        // The last entry whose type matches the current type supplies the icon name; with no
        // match, spriteName stays null.
        foreach (var lovehappinessData in _happinessDatas)
        {
            if (lovehappinessData.HappinessType == _happinessType)
            {
                spriteName = lovehappinessData.SpriteName;
            }
        }
     
        // Reloads only when the shown sprite's name differs, avoiding a resource load on every
        // update.
        if (IconSprite.sprite2D == null || (IconSprite.sprite2D != null && IconSprite.sprite2D.name != spriteName))
        {
            IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Love/" + spriteName);
            IconSprite.MakePixelPerfect();
        }

        if (HappinessesTypeSprite.sprite2D == null || (HappinessesTypeSprite.sprite2D != null && HappinessesTypeSprite.sprite2D.name != spriteName))
        {
            HappinessesTypeSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$Love/" + _happinessType.ToString());
        }

        SliderProgress.Play(_happiness);
        PlayEncourageSound();
    }

    public void OnAchieveTarget(int loverId)
    {
        for (int i = 0; i < LoveHappinessRewardItems.Count && i < _happinessDatas.Count; i++)
        {
            // Uses exact equality, so the effect fires only when happiness lands on a threshold,
            // for rewards not yet received and not already played by this panel.
            if (_happiness == _happinessDatas[i].MinHappiness && !_hasGetRewards.Contains(_happinessDatas[i].Id) && !_hasPlayedFx.Contains(_happinessDatas[i]))
            {
                LoveHappinessRewardItems[i].ConditionPassFx.Clear();
                LoveHappinessRewardItems[i].ConditionPassFx.Play(true);
                _hasPlayedFx.Add(_happinessDatas[i]);
            }
        }
    }

    public void PlayEncourageSound() //播放神秘女子的鼓励声音，间隔随机
    {
        if (!_isCount)
            return;
        _clickCount++;
        for (int i = 0; i < LoveHappinessRewardItems.Count && i < _happinessDatas.Count; i++)
        {
            // When the count reaches the interval, the first entry whose threshold differs from
            // the current happiness plays the sound and resets the count. The remaining loop steps
            // then see a count of 0 and do nothing.
            if(_clickCount == _interval)
            {
                if(_happiness != _happinessDatas[i].MinHappiness)
                {
                    // The server switch gates only the sound; the count and interval reset either
                    // way.
                    if (ProxyUser.Instance.RecServerControl.SwitchControl.ShuangXiuSound == 1)
                    {
                        // The clip number is picked from 1 to 3 under the lover's icon name.
                        AudioManager.PlaySound("Sounds/Love/Encourage/" + DataManager.LoveData.GetObject(_loveId).IconSprite + "_" + Random.Range(1, 4).ToString(), 0.1f, 1.0f);
                    }
                    _clickCount = 0;
                    _interval = Random.Range(5, 9);
                }
            }
        }
    }
}
