/*
 * Holds the configured gift options of the sending panel and plays a rotating thank-you voice line
 * for the chosen lover. SetData stores the lover id, so it must run before PlayThxSound.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One option's values as set in the inspector, each passed to its LikingItem in Init.
/// </summary>
[System.Serializable]
public class LikingItemInfo
{
    public string Name;
    public string ChineseName;
    public int AddLikingValue;
    public int CostSilverCount;
}

public class LoveSendLikingPanel : MonoBehaviour
{
    public LoveRightPanel Manager
    {
        get { return this._manager; }
    }

    private LoveRightPanel _manager;

    public List<LikingItemInfo> LikingItemInfos;//待选项信息
    public List<LikingItem> Items;//待选项
    private bool _playing;//是否正在播正音频

    private int _maxclipIndex = 4;
    private int _playIndex = 1;
    private int _loverId;//情人Id
    AudioClip _clip;
    public bool SendSuccess;

    public void Init(LoveRightPanel manager)
    {
        this._manager = manager;
        // Items[i] gets LikingItemInfos[i], so the info list needs at least as many entries as
        // Items.
        for (int i = 0; i < this.Items.Count; i++)
        {
            this.Items[i].Init(this, LikingItemInfos[i]);
        }
    }

    public void SetData(int loverId)
    {
        this._loverId = loverId;
        SendSuccess = true;
        PlayThxSound();
    }

    public void UpdateUI()
    {
    }

    public void PlayThxSound()
    {
        // No new line starts while any sound is playing.
        if (AudioManager.IsPlayingSound)
        {
            return;
        }
        // _playIndex starts at 1 and is raised before use, so the lines run 2, 3, 4, 1, 2 and so
        // on, always within 1 to _maxclipIndex.
        this._playIndex++;
        if (_playIndex > _maxclipIndex || _playIndex < 1)
        {
            _playIndex = 1;
        }
        if (ProxyUser.Instance.RecServerControl.SwitchControl.ShuangXiuSound >= 1)
        {
            // The path joins the lover's IconSprite and the index, for example "<IconSprite>_2".
            // The clip is loaded here to read its length.
            _clip = GameRunningData.Instance.Load("Sounds/Love/Thx/" + DataManager.LoveData.GetObject(this._loverId).IconSprite + "_" + _playIndex,
                CacheResType.None) as AudioClip;
            float length = _clip.length;
            AudioManager.PlaySoundOnlyOne("Sounds/Love/Thx/" + DataManager.LoveData.GetObject(this._loverId).IconSprite + "_" + _playIndex, length);
        }
    }
}
