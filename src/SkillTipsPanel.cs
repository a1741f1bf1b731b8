/*
 * Fills a skill tooltip from the skill table entry for the given id and shows it. OpenPanel
 * activates the object, fills every widget and then plays the panel effect; ClosePanel and
 * Invoke_Close only deactivate it.
 */
using UnityEngine;

public class SkillTipsPanel : MonoBehaviour
{
    public UI2DSprite IconSprite;
    public UILabel SkillDescribe;
    public UILabel SkillName;
    public UILabel SkillType;
    public UILabel SkillImportDec;
    public UI2DSprite Line;
    public PanelEffect PanelEffect;

    private SkillData _skillData;

    public void OpenPanel(int SkillId)
    {
        gameObject.SetActive(true);
        _skillData = DataManager.SkillData.GetObject(SkillId);
        IconSprite.sprite2D = null;
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Skill/" + _skillData.IconName);
        SkillName.text = DataManager.SkillData.GetObject(SkillId).Name;
        // The table text stores line breaks as a backslash followed by n, and this turns them into
        // real newlines.
        SkillDescribe.text = DataManager.SkillData.GetObject(SkillId).Descript.Replace("\\n", "\n");
        // A CDType of 0 selects the first type label; any other value selects the second.
        if (DataManager.SkillData.GetObject(SkillId).CDType == 0)
            SkillType.text = "普通技能";
        else
            SkillType.text = "必杀技";
        var KeynoteString = Common.GetStandardUIColorPrefix(ColorUseType.BROWN_TEXT);
        // With no keynote text, the label gets that empty value and the divider line is hidden.
        // Otherwise the text is wrapped in the brown color prefix and the [-] closing tag, and the
        // line is shown.
        if (string.IsNullOrEmpty(_skillData.KeynoteDescript))
        {
            SkillImportDec.text = _skillData.KeynoteDescript;
            Line.gameObject.SetActive(false);
        }
        else
        {
            SkillImportDec.text = string.Format("{0}{1}[-]", KeynoteString, _skillData.KeynoteDescript);
            Line.gameObject.SetActive(true);
        }
        PanelEffect.Do(0.0f);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void Invoke_Close()
    {
        ClosePanel();
    }
}
