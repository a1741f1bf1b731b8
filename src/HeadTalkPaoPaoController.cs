/*
 * Shows a timed speech bubble over a character. Init binds the bubble to a character and resets
 * it. Trigger sets the text, font size and background size and starts the timer, and Update hides
 * the bubble when the timer reaches the duration or the character is null. CharacterDie lets a
 * death close the bubble.
 */
using UnityEngine;

public class HeadTalkPaoPaoController : MonoBehaviour
{
    public UILabel TalkContentLbl;
    public UI2DSprite BacSprite;

    private float _duration;
    private bool _isTrigger = false;
    private CharacterBase _character;
    private CharacterBase _tempChar;//除去在出生器中的物体，其他的在相同地方出现时，会直接用原对象，这样存在着对话框的归属权的问题。故加变量记录
    public Transform Root;
    
    private float _timing = 0;
    private bool _dieDisappear;

    private float _paramA1;
    private float _paramB1;

    private float _paramA2;
    private float _paramB2;
    public HeadTalkPaoPaoController()
    {

    }
    public CharacterBase Character
    {
        get { return _character; }
    }

    public void Init(CharacterBase character)
    {
        // Re-initialising with the same character keeps the current bubble and timer.
        if (_tempChar == character)
        {
            return;
        }
        _character = character;
        _tempChar = character;
        _isTrigger = false;
        gameObject.SetActive(false);

        // Padding terms: the width gets 1*scale+12 and the height gets 2*scale+21 added to the
        // label size.
        _paramA1 = 1;
        _paramB1 = 14 - 2 * _paramA1;

        _paramA2 = 2;
        _paramB2 = 25 - 2 * _paramA2;
    }

    public void Trigger(string content, float duration, bool dieDisappear = true, float scale = 1, string audio = "")
    {
        // A bubble that is still showing ignores new text until it ends.
        if (_isTrigger && gameObject.active)
        {
            return;
        }
        _dieDisappear = dieDisappear;
        _duration = duration;

        // Each "[|]" in the content becomes a line break.
        content = content.Replace("[|]", "\n");
        TalkContentLbl.text = content;
        TalkContentLbl.fontSize = (int)(scale * 18);

        // At scale 1 the font is 18 and the background is the label width +13 and label height
        // +23; at scale 2 the font is 36, with +14 and +25.
        BacSprite.width = TalkContentLbl.width + (int)((_paramA1 * scale + _paramB1));
        BacSprite.height = TalkContentLbl.height + (int)((_paramA2 * scale + _paramB2));
        _isTrigger = true;
        gameObject.SetActive(true);

        _timing = 0;

        if (!string.IsNullOrEmpty(audio))
        {
            AudioManager.PlaySound("Sounds/Plot/" + audio, 0.1f);
        }
    }

    private void Update()
    {
        if (_isTrigger)
        {
            _timing += Time.deltaTime;
            if (_timing >= _duration)
            {
                End();
            }
        }
        // Checked every frame, so a null character closes the bubble even while no timer is
        // running.
        if(_character == null)
        {
            End();
        }
    }

    public void End()
    {
        _isTrigger = false;
        gameObject.SetActive(false);
    }


    public void CharacterDie()
    {
        //剧情中的所有死亡均不结束对话
        if (_dieDisappear && (PlotManager.Instance.CurPlotType != PlotType.PlotDirector))
        {
            End();
        }
    }
}
