/*
 * Shows goObj for about two seconds, either from ShowGo or the Space key, while ShowGo plays the
 * go sound; Update hides the object on a timer.
 */
using UnityEngine;

public class BattleGo : MonoBehaviour
{
    private bool    _show  = false;
    private float   _showTiming = 0;
    public  GameObject  goObj;

    private void Start()
    {
        this.goObj.SetActive(false);
    }

    public void ShowGo()
    {
        this._show  = true;
        this._showTiming = 0;
        AudioManager.PlaySound(AudioManager.GoFilePath, 0.1f, 1f);
    }

    public void HideGo()
    {
        // Only clears the flag, so an object already shown stays up until the 2-second check.
        this._show = false;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            ShowGo();
        }
        else if(Input.GetKeyDown(KeyCode.Q))
        {
            HideGo();
        }
        if (_show && _showTiming >= 0 && (!goObj.activeSelf))
        {
            goObj.SetActive(true);
        }

        _showTiming += Time.deltaTime;
        // 显示2秒钟消失
        if (goObj.activeSelf && _showTiming >= 2)
        {
            // Pushes the timer to about -4, so the object cannot reappear for roughly 4 more
            // seconds unless ShowGo resets it to 0.
            _showTiming -= 6;
            goObj.SetActive(false);
        }
    }

}
