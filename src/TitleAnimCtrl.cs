using UnityEngine;
using U2dSprite_Animation;

public class TitleAnimCtrl : MonoBehaviour
{
    public GameObject UI2dSpriteAnim;

    public void Play()
    {
        UI2dSpriteAnim.SetActive(true);
    }
}
