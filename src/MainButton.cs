/*
 * Makes the buttons under one parent behave as a single-choice group. Set(true) deselects the
 * other MainButtons under the same parent and swaps the active and inactive sprite alphas. The
 * static OnGroupButtonClick event tells listeners which ButtonType and ButtonID became active.
 * Start applies startsActive unless BanStart is set, and Init lets callers set a state directly.
 */
using UnityEngine;

public class MainButton : MonoBehaviour
{
    public int ButtonID;

    public UIWidget activeSprite;
    public UIWidget UNactiveSprite;

    public bool startsActive;

    public bool NeedAlpha = true;

    public UILabel ActivedLBl;
    public UILabel DeactivedLbl;


    public bool mIsActive;

    public MainButton_Type ButtonType;

    public bool BanStart;

    public enum MainButton_Type
    {
        HudShop = 1,
        HudVipShop = 2,
        FirstCharge = 3,
        CaveRushMultiple = 4,
        RoyalDuelShop = 5,
        HudAccessory = 6,
        Bag = 7,
        AccessoryRecovery = 8,
        AccessoryRefineQuench = 9,
        AccessoryGongMing = 10,
        WeaponPolish = 11,
        SevenDayCele = 12,
        Friend = 13,
        Chat = 14,
        Head = 15,
        NewYearCele = 16
    }

    public delegate void EventGroupButton(MainButton_Type ButtonType, int ID);

    /// <summary>
    /// Static, so every listener hears activations from all MainButton instances, whatever their
    /// group.
    /// </summary>
    public static event EventGroupButton OnGroupButtonClick;

    public void SetLabelText(string _str)
    {
        ActivedLBl.text = _str;
        DeactivedLbl.text = _str;
    }

    /// <summary>
    /// Updates only this button's visuals and flag; unlike Set, it does not deselect siblings. The
    /// event fires whenever isActive is true.
    /// </summary>
    public void Init(bool isActive)
    {
        if (activeSprite != null)
        {
            activeSprite.alpha = isActive ? 1 : 0;
        }

        if (UNactiveSprite != null)
        {
            UNactiveSprite.alpha = isActive ? 0 : 1;
        }

        mIsActive = isActive;

        if (isActive)
        {
            if (OnGroupButtonClick != null)
            {
                OnGroupButtonClick(ButtonType, ButtonID);
            }
        }
    }

    /// <summary>
    /// Same as Init(bool), except the event fires only when exeCallback is also true.
    /// </summary>
    public void Init(bool isActive, bool exeCallback)
    {
        if (activeSprite != null)
        {
            activeSprite.alpha = isActive ? 1 : 0;
        }

        if (UNactiveSprite != null)
        {
            UNactiveSprite.alpha = isActive ? 0 : 1;
        }

        mIsActive = isActive;

        if (isActive && exeCallback)
        {
            if (OnGroupButtonClick != null)
            {
                OnGroupButtonClick(ButtonType, ButtonID);
            }
        }
    }

    private UILabel[] m_TabLblArr = null;

    public virtual void Start()
    {
        // Labels are cached here, so SetLblText has no effect before Start runs.
        m_TabLblArr = GetComponentsInChildren<UILabel>();
        if (BanStart)
        {
            return;
        }

        // Inverting the flag first makes Set see a change and apply the visuals. With startsActive
        // true, mIsActive becomes false, Set(true) runs and deselects siblings, and then the event
        // fires.
        mIsActive = !startsActive;
        Set(startsActive);

        if (mIsActive)
        {
            if (OnGroupButtonClick != null)
            {
                OnGroupButtonClick(ButtonType, ButtonID);
            }
        }
    }

    public void SetLblText(string tabStr)
    {
        if (m_TabLblArr != null)
        {
            for (int i = 0, max = m_TabLblArr.Length; i < max; i++)
            {
                m_TabLblArr[i].text = tabStr;
            }
        }
    }

    public virtual void OnClick()
    {
        // The event fires even if this button was already active.
        Set(true);
        if (OnGroupButtonClick != null)
        {
            OnGroupButtonClick(ButtonType, ButtonID);
        }
    }

    public void Set(bool state)
    {
        // Does nothing when the state is unchanged. This also ends the sibling pass, since buttons
        // set to false never search their group.
        if (mIsActive != state)
        {
            if (state)
            {
                // Searches the whole parent subtree, so nested MainButtons are included, while
                // inactive ones are skipped by default.
                MainButton[] group = transform.parent.GetComponentsInChildren<MainButton>();
                for (int i = 0; i < group.Length; i++)
                {
                    MainButton mb = group[i];
                    if (mb != this)
                    {
                        mb.Set(false);
                    }
                }

            }
            mIsActive = state;
            if (activeSprite != null)
            {
                activeSprite.alpha = mIsActive ? 1 : 0;
            }
            if (UNactiveSprite != null)
            {
                UNactiveSprite.alpha = mIsActive ? 0 : 1;
            }
        }
    }
}
