/*
 * Shows the reward popup for a resource level. OpenPanel activates the object, plays its entry
 * animation, loads the item's icon, sets the reward label and count, and plays sounds. ClosePanel
 * turns the animator, the effect and the object back off.
 */
using UnityEngine;

public class HudLevelResourceResult : MonoBehaviour
{
	public UI2DSprite RewardSprite;
	public UILabel RewardLbl;
	public UILabel RewardNumLbl;
	public PanelEffect PanelEffect;
	public Animator Anim;

	private HudLevelResult _manager;

	public void Init(HudLevelResult manager)
	{
		_manager = manager;
	}

	public void OpenPanel(int itemId, int itemNum, ResourceLevelType type)
	{
		gameObject.SetActive(true);
		Anim.enabled = true;
		Anim.Play("ChuXian");

		NewItemData nd = DataManager.NewItemData.GetObject(itemId);

		RewardSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + nd.IconName);
		RewardSprite.MakePixelPerfect();

		// Both branches pause the music in the Test scene; they differ only in the reward sound
		// and the label text.
		if(type== ResourceLevelType.EXP)
		{
            if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
            {
                AudioManager.Instance.PauseMusic(true);
            }
            AudioManager.PlaySound(AudioManager.ResourcesExpArwardPath,0.1f);
            RewardLbl.text = "经验";
		}
		else
		{
            if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
            {
                AudioManager.Instance.PauseMusic(true);
            }
            AudioManager.PlaySound(AudioManager.ResourcesCoinsArwardPath,0.1f);
            RewardLbl.text = "银币";
		}

		// For example, an itemNum of 50 is shown as "x 50".
		RewardNumLbl.text = "x "+ itemNum;

		PanelEffect.Trans.gameObject.SetActive(true);
		PanelEffect.Do();

        AudioManager.PlaySound(AudioManager.VictoryPath,0.1f);
	}

	public void ClosePanel()
	{
		Anim.enabled = false;
		PanelEffect.Trans.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
