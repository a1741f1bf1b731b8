/*
 * Shows a level-up popup. Play stores the level, resets the panel, fills in the level text and the
 * attack, defence and health gains, plays a sound and reports the level through CallJavaManager.
 * Update then counts _timing: after 0.15 seconds the value row appears, and once ChangeValueTime
 * passes, End shrinks Root to zero over 0.5 seconds with DOTween and calls Reset, which hides
 * everything and zeroes _timing.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 升级面板
/// </summary>
public class UpgradeLevelPanel : MonoBehaviour
{
    public GameObject Root;

    public GameObject ValueRoot;
    public UILabel ValueLbl;

    bool _playing = false;

    float _timing = 0f;
    public float ChangeValueTime = 1.2f;

    bool _changeValue = false;

    public UILabel Attack, Defence, Health;

    int _lv = 0;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        Reset();
    }

    public void Reset()
    {
        // Kills any running tween on Root before restoring its scale to one, so a shrink started
        // by End for an earlier popup does not carry on over this one.
        Root.transform.DOKill();
        Root.SetActive(false);
        Root.transform.localScale = Vector3.one;
        ValueRoot.gameObject.SetActive(false);
        _timing = 0f;
        _changeValue = false;
        Attack.gameObject.SetActive(false);
        Defence.gameObject.SetActive(false);
        Health.gameObject.SetActive(false);
    }

    public void Play(int lv)
    {
        _lv = lv;
        Reset();
        Root.SetActive(true);
        gameObject.SetActive(true);
        UpdateDisplay();

        AudioManager.PlaySound(AudioManager.PlayerUpgradeLvPath, 0.1f, 1f);

        CallJavaManager.Instance.Player_Level(lv);
    }

    void Update()
    {
        // Pressing T replays the popup for level 20 in the editor and development builds.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.T))
        {
            Play(20);
        }

        _timing += Time.deltaTime;

        if(!_changeValue && _timing >= 0.15f)
        {
            ShowLv();
        }

        if (_timing > ChangeValueTime)
        {
            End();
        }
    }

    public void ShowLv()
    {
        ValueRoot.SetActive(true);
    }

    public void UpdateDisplay()
    {
        ValueLbl.text = "等级达到" + _lv.ToString() + "级";
        ShowADHAdd();
    }

    public void End()
    {
        Root.transform.DOScale(Vector3.zero, 0.5f).OnComplete(Reset);
    }

    public void Invoke_Close()
    {
        // Clicks in the first 0.6 seconds are ignored.
        if (_timing < 0.6f)
            return;
        Root.gameObject.SetActive(false);
    }

    public void ShowADHAdd()
    {
        Vector3 attributeValue = Vector3.zero;
        Vector3 attributeValue2 = Vector3.zero;
        // Gains are this level's base stats minus the previous level's; for example, BaseAttack
        // 120 at level 20 and 110 at level 19 shows "+10". The record for _lv - 1 must exist as
        // well.
        var record = DataManager.UserLevelData.GetObject(_lv);
        attributeValue = new Vector3(record.BaseAttack, record.BaseDefence
            , record.BaseHealth);
        var record2 = DataManager.UserLevelData.GetObject(_lv - 1);
        attributeValue2 = new Vector3(record2.BaseAttack, record2.BaseDefence
            , record2.BaseHealth);
        var value = attributeValue - attributeValue2;

        Attack.text = "+" + value.x;
        Defence.text = "+" + value.y;
        Health.text = "+" + value.z;
    }
}
