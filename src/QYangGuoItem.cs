/*
 * Shows one character figure in one of two randomly chosen variants, each with its own animation
 * clip and its own front and back head sprites. Init must run first: it picks the variant and a
 * random starting side, and shows the sword only for the first variant. Change then flips the
 * sprite between front and back.
 */
using UnityEngine;

public class QYangGuoItem : MonoBehaviour
{
    public UI2DSprite SelectSprite;
    public Animation Anim;
    public GameObject Sword;

    private string _nextState;
    private string _curRole;
    private bool _isFront;

    public void Init()
    {
        // The integer Random.Range excludes its upper bound, so ran is 0 or 1 with equal odds; the
        // same holds for ran2 below.
        int ran = Random.Range(0, 2);
        if (ran == 0)//小
        {
            _curRole = "Q_YGQN_";
            Anim.clip = GameRunningData.Instance.Load<AnimationClip>(ResourceType.Animation.ToString() + "/Q_YangGuo_Youth", CacheResType.None);
            // Registers the loaded clip under its own name before Play starts it.
            Anim.AddClip(Anim.clip, Anim.clip.name);
            int ran2 = Random.Range(0, 2);
            if (ran2 == 0)//初始1
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() +
                    "/$QHead/YangGuo/" + _curRole + "Back");
                _isFront = false;
                // _nextState always holds the side that is not currently shown, so that Change can
                // display it next.
                _nextState = "Front";
            }
            else
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() +
                    "/$QHead/YangGuo/" + _curRole + "Front");
                _isFront = true;
                _nextState = "Back";
            }
            Sword.SetActive(true);
            Anim.Play();
        }
        else
        {
            _curRole = "Q_YGZN_";
            Anim.clip = GameRunningData.Instance.Load<AnimationClip>(ResourceType.Animation.ToString() + "/Q_YangGuo_Adult", CacheResType.None);
            Anim.AddClip(Anim.clip, Anim.clip.name);
            int ran2 = Random.Range(0, 2);
            if (ran2 == 0)//初始1
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() +
                    "/$QHead/YangGuo/" + _curRole + "Back");
                _isFront = false;
                _nextState = "Front";
            }
            else
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() +
                    "/$QHead/YangGuo/" + _curRole + "Front");
                _isFront = true;
                _nextState = "Back"; 
            }
            Sword.SetActive(false);
            Anim.Play();
        }
        // Runs after either branch so the chosen sprite is sized to its texture.
        SelectSprite.MakePixelPerfect();
    }

    public void Change()
    {
        // Example: if Init showed Back, _nextState is Front; the first Change shows Front and
        // stores Back, and the next call shows Back again.
        SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/$QHead/YangGuo/" + _curRole + _nextState);
        if (_nextState == "Front")
        {
            _nextState = "Back";
        }
        else
        {
            _nextState = "Front";
        }
    }

}
