/*
 * Pops up a single reward. OpenPanel looks the item up in NewItemData, shows its icon, name and "x
 * N" count, and plays the ChuXian animation, a sound and the panel effect. It also restarts a
 * timer that Update advances each frame.
 */
using UnityEngine;
using DG.Tweening;

public class RewardsShowPanel : MonoBehaviour
{
    public UI2DSprite RewardSprite;
    public UILabel RewardLbl;
    public UILabel RewardNumLbl;

    public PanelEffect PanelEffect;

    public Animator Anim;
    private float _timing;
    public void OpenPanel(int itemId,int itemNum)
    {
        _timing = 0;
        this.gameObject.SetActive(true);

        Anim.enabled = true;
        Anim.Play("ChuXian");

        NewItemData newItemData = DataManager.NewItemData.GetObject(itemId);

        Sprite sprite = Common.GetSpriteFromResources(ResourceType.Textures + "/$Goods/" + newItemData.IconName);

        RewardSprite.sprite2D = sprite;
        RewardSprite.MakePixelPerfect();
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
        {
            AudioManager.Instance.PauseMusic(true);
        }
        RewardLbl.text = newItemData.Name;

        AudioManager.PlaySound(AudioManager.ResourcesCoinsArwardPath, 0.1f, 1f);

        RewardNumLbl.text = "x "+itemNum;

        PanelEffect.Trans.gameObject.SetActive(true);
        PanelEffect.Do(0f);
    }

    void Update()
    {
        _timing += Time.deltaTime;
    }


    public void ClosePanel()
    {
        // Close requests during the first second are ignored: at 0.6 s nothing happens, and at 1.0
        // s the panel hides.
        if (_timing < 1)
        {
            return;
        }
        Anim.enabled = false;
        PanelEffect.Trans.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
