/*
 * One slot in the row of equipped martial arts. It shows a 1-based slot number, the art's name in
 * its quality colour, and an instantiated icon. Null data marks an empty slot, which clears the
 * icon and the name.
 */
using UnityEngine;

public class WuXueSelectIconItem : MonoBehaviour
{

    public UILabel IndexLbl;
    public UILabel WuGongNameLbl;
    public GameObject WuGongIconRoot;
    private GameObject WuGongIcon;
    private WuGongData _wuGongData;
    private int _index;

    public void SetData(WuGongData wuGongData, int index)
    {
        _wuGongData = wuGongData;
        _index = index;

        UpdateUI();
    }

    public void UpdateUI()
    {
        // An empty slot destroys any existing icon and blanks the name.
        if (_wuGongData == null)
        {
            if (WuGongIcon != null)
            {
                Destroy(WuGongIcon.gameObject);
            }

            WuGongIcon = null;
            WuGongNameLbl.text = string.Empty;
        }

        if (WuGongIcon != null)
        {
            // An icon is kept only while its name still matches the current art's icon key.
            if (_wuGongData == null || WuGongIcon.name != _wuGongData.Icon)
            {
                Destroy(WuGongIcon.gameObject);
                WuGongIcon = null;
            }
        }


        if (WuGongIcon == null && _wuGongData != null)
        {
            WuGongIcon = Instantiate(GameRunningData.Instance.Load(ResourceType.Fx.ToString() + "/WuGong/Icon/" + _wuGongData.Icon, CacheResType.None) as GameObject);
            WuGongIcon.transform.parent = WuGongIconRoot.transform;
            WuGongIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            WuGongIcon.transform.localPosition = Vector3.zero;

            WuXueIcon wuXueIcon = WuGongIcon.GetComponent<WuXueIcon>();
            // The icon's glow root is active only when the player owns this art.
            wuXueIcon.SetLayer(8);

            WuGongIcon.name = _wuGongData.Icon;

            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id))
            {
                wuXueIcon.FxRoot.SetActive(true);
            }
            else
            {
                wuXueIcon.FxRoot.SetActive(false);
            }
        }

        // The label is 1-based, so index 0 shows "1".
        IndexLbl.text = (_index + 1).ToString();

        if (_wuGongData != null)
        {
            WuGongNameLbl.text = _wuGongData.Name;
        }
        // When the slot is empty the colour is left unchanged.
        if (_wuGongData != null)
        {
            WuGongNameLbl.color = Common.GetQualityColor((QUALITY_EMUM)_wuGongData.Quality);
        }
    }
}
