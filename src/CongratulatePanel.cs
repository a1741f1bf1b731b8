/*
 * Shows pending congratulation texts one at a time, newest first, each held 2.5 s before Update
 * advances to the next. Init must run before OpenPanel, because it creates the list.
 */
using System.Collections.Generic;
using UnityEngine;
using PG;

public class CongratulatePanel : MonoBehaviour {

	public List<UILabel> TextLbls;
	private float _timing = 0;
	private float _tingLiuTime = 2.5f;
	public Animation Anima;
	private List<string> _textLst;
	private bool _autoClose;

	public void Init() {
		_textLst = new List<string>();
		_timing = _tingLiuTime;
	}

	public void OpenPanel(string str, bool autoClose) {
		_autoClose = autoClose;
		_textLst.Add(str);

		// Plays at once only when this is the sole pending text and the previous text has finished
		// its hold. Otherwise Update shows it when the hold ends.
		if (_textLst.Count == 1 && _timing >= _tingLiuTime) {
			PlayNext();
		}
	}

	public void PlayNext(bool force = false) {
		// With nothing left to show, an auto-close panel or a forced call resets the timer to the
		// full hold and closes the HUD.
		if (null == _textLst || (_textLst.Count == 0 && _autoClose) || (_textLst.Count == 0 && force)) {
			//隐藏
			_timing = _tingLiuTime;
			HudManager.Instance.CloseHud(HudType.HudCongratulate);
			return;
		}
		if (0 == _textLst.Count) {
			HudManager.Instance.CloseHud(HudType.HudCongratulate);
			return;
		}
		if (!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);
		}

		foreach (var lbl in TextLbls) {
			lbl.text = _textLst[_textLst.Count - 1];
		}

		_textLst.RemoveAt(_textLst.Count - 1);
		
		Anima.Play();
		_timing = 0;
	}

	private void Update() {
		_timing += Time.deltaTime;
		if (_timing >= _tingLiuTime) {
			PlayNext();
		}
	}

    public void Invoke_Close() {
        // Clicks in the first 1.2 s of a text are ignored. After that, a click skips to the next
        // text, or closes the HUD if none remain.
        if (_timing >= 1.2f) {
            PlayNext(true);
        }
    }
}
