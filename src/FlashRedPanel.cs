using UnityEngine;
using Broadcast;

public class FlashRedPanel : MonoBehaviour
{
    /// <summary>
    /// Created lazily by Init or Play; UpdateUI, OnUpdateRoleHealth and Stop dereference it without
    /// a null check, so call Init first.
    /// </summary>
    ColorTween _colorTween;
    public CharacterBase _character;

    public void Init()
    {
        if(_colorTween == null)
        {
            _colorTween = gameObject.AddComponent<ColorTween>();
        }
    }

    public void AddRoleCharacter(CharacterBase character)
    {
        _character = character;
        // The panel only refreshes at once when the given character is the current role.
        if(CharacterManager.Instance.Role == character)
        {
            UpdateUI();
        }
    }

    public void AddListener()
    {
        // Pair with ReleaseListener. The handler reads _character, so AddRoleCharacter must run
        // before any health broadcast.
        BroadcastMsg.Instance.AddListener<long, long>(MSG_FIGHT.UPDATE_ROLE_HEALTH.ToString(), OnUpdateRoleHealth);
    }

    public void ReleaseListener()
    {
        BroadcastMsg.Instance.ReleaseListener<long, long>(MSG_FIGHT.UPDATE_ROLE_HEALTH.ToString(), OnUpdateRoleHealth);
    }

    public void Play(int loopTimes, Color startColor, Color endColor, float duration, Callback callback = null, bool force = true)
    {
        if (_colorTween == null)
        {
            _colorTween = gameObject.AddComponent<ColorTween>();
        }
        _colorTween.LoopTimes = loopTimes;
        _colorTween.Start = startColor;
        _colorTween.End = endColor;
        _colorTween.Duration = duration;
        _colorTween.SetStartColorWhenPlay = false;
        _colorTween.NeedRewind = true;
        _colorTween.Play(callback, force);
    }

    public void UpdateUI()
    {
        // The float cast avoids integer division: 20 of 100 health gives 0.2, which starts the
        // low-health pulse.
        if (((float)_character.CharacterUnit.CurHealth / _character.CharacterUnit.MaxHealth) <= 0.2f)
        {
            // Checking IsPlaying keeps repeated updates from restarting a pulse that is already
            // running.
            if (_colorTween.IsPlaying == false)
            {
                Play(-1, new Color(1, 0, 0, 0), new Color(1, 0, 0, 0.7f), 0.5f, null, false);
            }
        }
        else
        {
            _colorTween.Stop();
            // Stopping the tween alone leaves the last colour showing, so the panel alpha is
            // zeroed to hide it.
            gameObject.GetComponent<UIPanel>().alpha = 0f;
        }
    }

    public void OnUpdateRoleHealth(long damage, long curHealth)
    {
        // At zero health the tween stops but the panel is not hidden.
        if (curHealth <= 0)
        {
            _colorTween.Stop();
        }
        else if (damage < 0)
        {
            // Negative damage means health lost. A loss of 15 against a maximum of 100 gives 0.15,
            // so a short flash plays and UpdateUI runs as its callback. A loss of 10 gives exactly
            // 0.1 and skips the flash.
            if (((float)(-damage)) / _character.CharacterUnit.MaxHealth > 0.1f)
            {
                Play(0, new Color(1, 1, 1, 0f), new Color(1, 0, 0, 0.9f), 0.07f, UpdateUI, false);
            }
            else
            {
                UpdateUI();
            }
        }
        else
        {
            UpdateUI();
        }
    }

    public void Stop()
    {
        _colorTween.Stop();
    }
}
