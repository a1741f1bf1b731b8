/*
 * Pops up a combat-power tip that counts from an old value to a new one. Play shows the panel.
 * After 0.15 s, Update starts a linear DOTween count over ChangeValueTime that refreshes the label
 * on every step. When the count ends, the panel shrinks to zero over 0.5 s and Reset hides it.
 * Calls to Play during a run keep the shown value and retarget the count.
 */
using PG;
using UnityEngine;
using DG.Tweening;

public class FightingCapacityTipPanel : MonoBehaviour {

    public GameObject Root;
    public GameObject ValueRoot;
    public float ChangeValueTime = 1;
    public UILabel ValueLbl;

    private bool _playing;
    private float _timing;
    private bool _changeValue;
    private int _oldValue;
    private int _newValue;
    private float _curValue;
    int _temp = 268874;
    private Tweener tweener;

    public void Init() {
        this.Reset();
    }

    /// <summary>
    /// Kills any running scale tween on Root and restores full scale. This lets a Play during the
    /// shrink-out start from a clean panel.
    /// </summary>
    public void Reset() {
        _playing = false;
        Root.transform.DOKill();
        Root.SetActive(false);
        Root.transform.localScale = Vector3.one;
        ValueRoot.gameObject.SetActive(false);
        _timing = 0;
        _changeValue = false;

    }

    public void Play(int oldValue, int newValue) {
        _oldValue = oldValue;
        _newValue = newValue;
        // A fresh run starts counting from oldValue. During a run, the count continues from the
        // current displayed value, and a count already under way is restarted toward the new
        // target.
        if (!_playing) {
            Reset();
            _curValue = _oldValue;
        }
        else {
            if (_changeValue) {
                ChangeValue();
            }
        }

        Root.SetActive(true);
        _playing = true;

        UpdateDisplay();
    }

    private void Update() {
        if (!_playing) {
            return;
        }
        _timing += Time.deltaTime;
        if (!_changeValue && _timing >= 0.15f) {
            ChangeValue();
        }
    }

    public void ChangeValue() {
        _changeValue = true;
        ValueRoot.gameObject.SetActive(true);
        if (tweener != null) {
            tweener.Kill();
        }
        // The count starts from _curValue, so a restarted tween continues from where the display
        // stands instead of jumping back.
        tweener=DOTween.To(ChangingValue, _curValue, _newValue, ChangeValueTime).SetEase(Ease.Linear)
                .OnUpdate(UpdateDisplay)
                .OnComplete(End);
    }

    public void ChangingValue(float value) {
        // Truncates to a whole number. For example, 150.7 halfway through a 100 to 200 count is
        // stored and shown as 150.
        _curValue =(int) value;
    }

    public void UpdateDisplay() {
        ValueLbl.text = _curValue.ToString("f0");
    }

    public void End() {
        _playing = false;
        // Reset runs when the shrink finishes, hiding the root and restoring its scale for the
        // next Play.
        Root.transform.DOScale(Vector3.zero, 0.5f)
                    .OnComplete(this.Reset);
    }
}
