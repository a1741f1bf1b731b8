/*
 * Popup that shows a newly obtained martial skill. SetData stores the skill and callback and calls
 * UpdateUI, which builds the skill's icon prefab under WuGongIconRoot and plays its name sound.
 * Close requests are ignored for the first second; after that the callback runs once and is
 * cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudGetWuGong : HudBase
{
    public Transform WuGongIconRoot;

    //赋值
    public List<UI2DSprite> WuGongTextSprites;

    WuXueIcon _wuGongIcon;

    WuGongData _wuGongData;

    System.Action _closeCallback;

    public void SetData(WuGongData wuGongData, System.Action closeCallback = null)
    {
        _closeCallback = closeCallback;
        _wuGongData = wuGongData;
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_wuGongData == null)
        {
            return;
        }

        // The icon object's name holds the icon key, so the same icon is kept while a different
        // one is destroyed and rebuilt.
        if (_wuGongIcon == null || _wuGongIcon.name != _wuGongData.Icon)
        {
            if (_wuGongIcon != null)
            {
                Destroy(_wuGongIcon.gameObject);
            }
            _wuGongIcon = Instantiate<GameObject>((GameObject)GameRunningData.Instance.Load(ResourceType.Fx + "/WuGong/Icon/" + _wuGongData.Icon, CacheResType.None)).GetComponent<WuXueIcon>();
            _wuGongIcon.transform.parent = WuGongIconRoot;
            _wuGongIcon.transform.localScale = new Vector3(1, 1, 1);
            _wuGongIcon.transform.localPosition = Vector3.zero;

            _wuGongIcon.SetLayer((int)PanelLayer.HUD);
            _wuGongIcon.name = _wuGongData.Icon;

            // The icon's effect root is on only if the player's WuGong already has this skill id.
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id))
            {
                _wuGongIcon.FxRoot.SetActive(true);
            }
            else
            {
                _wuGongIcon.FxRoot.SetActive(false);
            }
        }

        // The sound plays on every call, even when the icon is reused.
        AudioManager.PlaySound(ResourceType.Sounds + "/WuGong/" + _wuGongData.NameSound);
    }


    public override void Invoke_Close()
    {
        if (_timing < 1.0f)
        {
            return;
        }

        base.Invoke_Close();
        if (_closeCallback != null)
        {
            _closeCallback();
            _closeCallback = null;
        }

    }
}
