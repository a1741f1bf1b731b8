/*
 * Displays one star condition of a level and can light it up after a delay. Init resets the item,
 * sets its label from the condition type and darkens it. PlayBoomFx arms a timer that Update
 * counts; when it runs out, the boom effect is shown and UpdateUI sets white or black colors and
 * the effect according to the pass result.
 */
using UnityEngine;

public class LevelConditionItem : MonoBehaviour
{
    public UI2DSprite Bg;
    public UI2DSprite BaGua;

    public GameObject Effect;
    public UILabel Lbl;
    public LevelStarConditionType LevelStarConditionType;
    public float InitDelay = 0.8f;

    public GameObject PlayBoomFxRoot;
    public Animation Anim;

    private float TotalDelay;

    private bool _start;
    private bool _pass;
    private float _timing;

    public void Init(LevelStarConditionType levelStarConditionType,bool needAnim)
    {
        // ReSetCondition turns the colors white; the lines after it set them black again.
        ReSetCondition();

        LevelStarConditionType = levelStarConditionType;
        _start = false;
        Lbl.text = ((LevelStarConditionChineseType)levelStarConditionType).ToString();
        Bg.color = Color.black;
        BaGua.color = Color.black;

        if (Anim!=null)
        {
            Anim.enabled = needAnim;
        }
        if (Effect != null)
        {
            Effect.SetActive(false);
        }
        if(PlayBoomFxRoot != null)
        {
            PlayBoomFxRoot.SetActive(false);
        }
    }

    public void UpdateUI(bool pass)
    {
        if (pass)
        {
            Bg.color = Color.white;
            BaGua.color = Color.white;
            if (Effect != null)
            {
                Effect.gameObject.SetActive(true);
            }
        }
        else
        {
            Bg.color = Color.black;
            BaGua.color = Color.black;
            if (Effect != null)
            {
                Effect.gameObject.SetActive(false);
            }
        }
    }

    public void PlayBoomFx(float delay, bool pass)
    {
        _pass = pass;
        // Fires on the first frame after InitDelay plus delay, so 0.8 + 0.2 = 1.0 s. Calling again
        // before it fires keeps the time already counted.
        TotalDelay = InitDelay + delay;
        _start = true;
    }

    private void Update()
    {
        if (!_start)
        {
            return;
        }
        _timing += Time.deltaTime;
        if (_timing > TotalDelay)
        {
            if (PlayBoomFxRoot != null)
            {
                PlayBoomFxRoot.SetActive(true);
            }
            UpdateUI(_pass);
            _start = false;
            // Stops after one firing and resets _timing for the next PlayBoomFx.
            _timing = 0f;
        }
    }

    public void ReSetCondition()
    {
        _timing = 0f;
        _start = false;
        Bg.color = Color.white;
        BaGua.color = Color.white;

        if (Anim != null)
        {
            Anim.enabled = false;
        }

        if (Effect != null)
        {
            Effect.SetActive(false);
        }

        if (PlayBoomFxRoot != null)
        {
            PlayBoomFxRoot.SetActive(false);
        }
}
        
}
