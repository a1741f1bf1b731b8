/*
 * Plays a buff name animation over a character. Init hides the animation root. PlayBuffFont loads
 * the sprite named after the buff type from the buff textures and, only when one is found, shows
 * the root and plays its animation.
 */
using UnityEngine;

public class HeadTextController : MonoBehaviour
{
    private CharacterUIController _manager;
    public GameObject Offset;
    public Animation BuffFontRoot;
    public UILabel BuffFontLbl;
    public UI2DSprite BuffFontSprite;

    private UI2DSprite _curSprite;
    public HeadTextController()
    {

    }
    public void Init(CharacterUIController manager)
    {
        _manager = manager;

        BuffFontRoot.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
    }

    public void PlayBuffFont(BuffType buffType)
    {
        if (_curSprite == null || _curSprite.name != buffType.ToString())
        {
            BuffFontSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Buff/" + buffType.ToString(),true);
        }
        if (BuffFontSprite.sprite2D != null)
        {
            BuffFontRoot.gameObject.SetActive(true);
            BuffFontRoot.Play();
        }
    }
}
