/*
 * Middle section of the martial-arts window, which switches between three tabs: 0 is level
 * upgrade, 1 is step upgrade, and 2 is the lock view for arts not yet learned. SetData feeds the
 * upgrade and step sub-panels, picks a tab, and then calls UpdateUI. UpdateUI refreshes the
 * sub-panels before the icon, name, description, star row and red points. The owning HudWuXue must
 * be passed to Init first; Init also hands it to both sub-panels.
 */
using UnityEngine;

public class WuXueMiddlePanel : MonoBehaviour
{
    #region 红点
    public RedPoint RedPoint_UpgredeLv;
    public RedPoint RedPoint_UpgredeStep;
    public RedPoint RedPoint_Lock;
    #endregion

    public GameObject WuGongStarsRoot;
    public System.Collections.Generic.List<UI2DSprite> WuGongStars;

    public WuXueUpgradePanel WuXueUpgradePanel;
    public WuXueStepPanel WuXueStepPanel;

    public Animator WuXueUpgradeFx;

    /// <summary>
    /// Component of the currently instantiated icon. It is replaced whenever WuGongIcon is
    /// recreated.
    /// </summary>
    private WuXueIcon wuXueIcon;
    private HudWuXue _manager;
    public HudWuXue Manager
    {
        get { return _manager; }
    }

    public void Init(HudWuXue manager)
    {
        _manager = manager;

        WuXueUpgradePanel.Init(_manager);
        WuXueStepPanel.Init(_manager);
    }

    public Transform UpgradePanel;
    public Transform StepPanel;

    public UILabel WuXueNameLbl;
    public UILabel WuGongDescriptLbl;

    public GameObject WuGongIconRoot;
    private GameObject WuGongIcon;

    private WuGongData _wuGongData;
    public WuGongData WuGongData
    {
        get { return _wuGongData; }
    }

    /// <summary>
    /// _selectTab holds the visible tab. _oldIndex remembers the last non-lock tab, so leaving the
    /// lock view can return to it.
    /// </summary>
    private int _selectTab;
    private int _oldIndex = 1;
    public void SetData(int wuGongId, int curLv)
    {
        WuXueUpgradePanel.SetData(wuGongId, curLv);
        WuXueStepPanel.SetData(wuGongId, curLv);

        _wuGongData = Ex.GetObject(DataManager.WuGongData, wuGongId);

        // The current tab is remembered before a possible switch to the lock view.
        if (_selectTab != 2)
        {
            _oldIndex = _selectTab;
        }

        // An art with step 0 or level 0 always shows the lock tab. Otherwise the remembered tab is
        // restored when coming back from the lock view. For example: tab 0, then an unlearned art
        // moves to tab 2, then a learned art returns to tab 0.
        if (_wuGongData.Step == 0 || curLv == 0)
        {
            SelectTab(2);
        }
        else
        {
            if (_selectTab == 2)
            {
                if (_oldIndex != 2)
                {
                    _selectTab = _oldIndex;
                }
                else
                {
                    _selectTab = 1;
                }
            }
            SelectTab(_selectTab);
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        // The step panel must refresh first, because WuXueIconUpdateUI formats the description
        // with its damage and buff label texts.
        WuXueUpgradePanel.UpdateUI();
        WuXueStepPanel.UpdateUI();
        WuXueIconUpdateUI();

        #region 红点
        RedPointManager.Instance.SetRedPoint(RedPoint_UpgredeLv, RedPointType.武学_升级, _wuGongData.Id, 0, 0, 0);
        RedPointManager.Instance.SetRedPoint(RedPoint_UpgredeStep, RedPointType.武学_升阶, _wuGongData.Id, 0, 0, 0);
        // The lock tab's red point uses the step-upgrade type, the same as the step tab.
        RedPointManager.Instance.SetRedPoint(RedPoint_Lock, RedPointType.武学_升阶, _wuGongData.Id, 0, 0, 0);
        #endregion
    }

    public void WuXueIconUpdateUI()
    {
        WuXueNameLbl.text = _wuGongData.Name;
        // The art's description is a format string. Slots 0 and 1 take the step panel's current
        // label texts, and slot 2 takes SkillDamageAdd.
        WuGongDescriptLbl.text = string.Format(_wuGongData.Descript, WuXueStepPanel.CurDamageRateLbl.text.ToString(), WuXueStepPanel.CurBuffRateLbl.text.ToString(), _wuGongData.SkillDamageAdd.ToString());

        // The instance is named after its icon key, so a matching name lets it be reused. A
        // different key destroys it so a new one is loaded.
        if (WuGongIcon != null && WuGongIcon.name != _wuGongData.Icon)
        {
            Destroy(WuGongIcon.gameObject);
            WuGongIcon = null;
        }

        if (WuGongIcon == null)
        {
            // Loaded from the Fx resource folder by icon key, parented to the root, and reset to
            // unit scale at the origin.
            WuGongIcon = Instantiate(GameRunningData.Instance.Load(ResourceType.Fx.ToString() + "/WuGong/Icon/" + _wuGongData.Icon, CacheResType.None) as GameObject);
            WuGongIcon.transform.parent = WuGongIconRoot.transform;
            WuGongIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            WuGongIcon.transform.localPosition = Vector3.zero;

            wuXueIcon = WuGongIcon.GetComponent<WuXueIcon>();
            wuXueIcon.SetLayer(2);

            WuGongIcon.name = _wuGongData.Icon;
        }

        if (wuXueIcon != null)
        {
            // Stars are shown only for arts the player owns. Star i is white when i is below Step,
            // so Step 3 with five stars gives three white and two black.
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id))
            {
                wuXueIcon.FxRoot.SetActive(true);
                WuGongStarsRoot.gameObject.SetActive(true);
                for (int i = 0; i < WuGongStars.Count; i++)
                {
                    WuGongStars[i].gameObject.SetActive(true);
                    if (i < _wuGongData.Step)
                    {
                        WuGongStars[i].color = Color.white;
                    }
                    else
                    {
                        WuGongStars[i].color = Color.black;
                    }
                }
            }
            else
            {
                WuGongStarsRoot.gameObject.SetActive(false);
                wuXueIcon.FxRoot.SetActive(true);
            }
        }
    }

    public GameObject UpgradeLvTab;
    public GameObject UpgradeStepTab;
    public GameObject LockTab;

    public GameObject UpgradeLvTabRoot;
    public GameObject UpgradeStepTabRoot;
    public GameObject LockTabRoot;

    public void Invoke_SelectUpgradeLvTab()
    {
        if (WuGongData == null)
        {
            return;
        }

        // Unlearned arts refuse both upgrade tabs and show a tip instead.
        if (WuGongData.Step == 0)
        {
            HudTips.Instance.PlayTip("请先学习", 1f, 0f);
            return;
        }

        SelectTab(0);
    }

    public void Invoke_SelectUpgradeStepTab()
    {
        if (WuGongData == null)
        {
            return;
        }

        if (WuGongData.Step == 0)
        {
            HudTips.Instance.PlayTip("请先学习", 1f, 0f);
            return;
        }

        SelectTab(1);
    }

    /// <summary>
    /// Tabs 1 and 2 both show the step panel. Tab 2 also hides the upgrade and step tab roots and
    /// shows the lock root.
    /// </summary>
    private void SelectTab(int index)
    {
        _selectTab = index;

        if (_selectTab == 0)
        {
            UpgradePanel.gameObject.SetActive(true);
            UpgradeLvTab.gameObject.SetActive(true);
            StepPanel.gameObject.SetActive(false);
            UpgradeStepTab.gameObject.SetActive(false);
            LockTab.gameObject.SetActive(false);

            UpgradeLvTabRoot.SetActive(true);
            UpgradeStepTabRoot.SetActive(true);
            LockTabRoot.SetActive(false);
        }
        else if (_selectTab == 1)
        {
            UpgradePanel.gameObject.SetActive(false);
            UpgradeLvTab.gameObject.SetActive(false);
            StepPanel.gameObject.SetActive(true);
            UpgradeStepTab.gameObject.SetActive(true);
            LockTab.gameObject.SetActive(false);

            UpgradeLvTabRoot.SetActive(true);
            UpgradeStepTabRoot.SetActive(true);
            LockTabRoot.SetActive(false);
        }
        else if (_selectTab == 2)
        {
            UpgradePanel.gameObject.SetActive(false);
            UpgradeLvTab.gameObject.SetActive(false);
            StepPanel.gameObject.SetActive(true);
            UpgradeStepTab.gameObject.SetActive(false);
            LockTab.gameObject.SetActive(true);

            UpgradeLvTabRoot.SetActive(false);
            UpgradeStepTabRoot.SetActive(false);
            LockTabRoot.SetActive(true);
        }
    }

    public void PlayUpgradeFx(bool _isOneKey)
    {
        if (!_isOneKey)
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            // Restarts the state on layer 0 from normalised time 0, so repeated upgrades replay
            // the effect from its beginning.
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }
        else
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }
        // The upgrade panel's number effect plays after the shared flash.
        WuXueUpgradePanel.PlayNumberFx();
    }

    public void PlayStepFx(bool _isOneKey)
    {
        if (!_isOneKey)
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }
        else
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }

        // The step panel runs its own effect after the shared flash.
        WuXueStepPanel.PlayStepFx();
    }
}
