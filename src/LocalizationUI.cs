/*
 * On Start, sets the sibling UILabel to the localized text for UIKey through the
 * LocalizationManager singleton.
 */
using UnityEngine;

/// <summary>
/// 语言
/// </summary>
public class LocalizationUI : MonoBehaviour
{
    public string UIKey;         
    UILabel m_Label;
    LocalizationManager lomg;

    void Start()
    {
        lomg = Singleton<LocalizationManager>.Instance;
        m_Label = GetComponent<UILabel>();

        m_Label.text = lomg.GetTextUI(UIKey);
    }
}
