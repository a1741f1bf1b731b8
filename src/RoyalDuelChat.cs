/*
 * Shows a chat bubble with the given text and an opening effect, then hides it once accumulated
 * frame time passes CloseTime, resetting the timer.
 */
using UnityEngine;

public class RoyalDuelChat : MonoBehaviour
{
    public UILabel ChatText;
    /// <summary>
    /// 打开面板特效
    /// </summary>
    public PanelEffect PanelEffect;
    //消失时间
    public float CloseTime;
    private float timer;

    public void OpenPanel(string _chat)
    {
        gameObject.SetActive(true);
        ChatText.text = _chat;
        PanelEffect.Do();
    }


    void Update()
    {
        timer += Time.deltaTime;
        if(timer > CloseTime)
        {
            timer = 0;
            gameObject.SetActive(false);
        }
    }
}
