/*
 * Shows one skill's name and icon from the skill table and broadcasts its id when selected, which
 * HudXiaKe handles by highlighting the skill and opening the skill tips.
 */
using UnityEngine;
using Broadcast;

public class SkillItem : MonoBehaviour 
{
	private int			_skillId;

	public UILabel      SkillName;
	public UI2DSprite   IconSprite;
	public GameObject   BottomLableRoot;
    
    private SkillData   _skillData;
    public GameObject   SelectEffect;

    public int SkillId
    {
    	get{return _skillId;}
    }

    public void SetData(int id)
    {
    	_skillData = Ex.GetObject(DataManager.SkillData, id);
    	_skillId = id;
    	if(SkillName != null)
    	{
    		SkillName.text = _skillData.Name;
    	}
        
        SelectEffect.SetActive(false);
        this.UpdateUI();
    }

    /// <summary>
    /// SetData must run first, because this reads _skillData.
    /// </summary>
    public void UpdateUI()
    {
        IconSprite.sprite2D = null;
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Skill/" + _skillData.IconName, false);
    }

    public void Invoke_Select()
    {
        BroadcastMsg.Instance.Broadcast(MSG_HUD.XIAKE_SELECT_SKILL.ToString(), _skillId);
    }
}
