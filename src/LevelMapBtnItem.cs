/*
 * Draws one level button on the chapter map and opens the level ready HUD when it is clicked. The
 * star value given to SetData picks the look. A negative value turns the picture black and hides
 * the name, stars and tween. Zero shows the name, no stars and a tweened copy of the picture with
 * its tweeners reset. A positive value shows the star background and that many stars. Invoke_Click
 * refuses locked levels unless UnlockAllLevel is on.
 */
using UnityEngine;
using PG;

public class LevelMapBtnItem : MonoBehaviour
{
    private NewLevelData _levelData;
    public UILabel LevelNameLbl;
    public UILabel LevelIndexLbl;
    public Transform StarRoot;
    private UI2DSprite StarRootBg;

    public GameObject TweenScale;
    private int _star;
    private UI2DSprite Pic;
    public void SetData(NewLevelData level , int star)
    {
        _star = star;
        _levelData = level;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // Both components are fetched again on every UpdateUI call.
        Pic = GetComponent<UI2DSprite>();
        StarRootBg = StarRoot.GetComponent<UI2DSprite>();

        // If the card name switch is anything but None, or NameNoIp is empty, Name is shown;
        // otherwise NameNoIp is shown.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != (int)CardNameSwitchType.None)
        {
            LevelNameLbl.text = _levelData.Name;
        }
        else if (string.IsNullOrEmpty(_levelData.NameNoIp))
        {
            LevelNameLbl.text = _levelData.Name;
        }
        else
        {
            LevelNameLbl.text = _levelData.NameNoIp;
        }
        LevelIndexLbl.text = _levelData.LevelIndex.ToString();
        if (_star <= 0)
        {
            StarRootBg.enabled = false;
            if (_star < 0)
            {
                StarRoot.SetChildActive("");
                LevelNameLbl.gameObject.SetActive(false);
                TweenScale.SetActive(false);
                Pic.color = Color.black;
            }
            else
            {
                Pic.color = Color.white;
                StarRoot.SetChildActive("0");
                LevelNameLbl.gameObject.SetActive(true);
                TweenScale.SetActive(true);
                UI2DSprite tweenSprite = TweenScale.GetComponent<UI2DSprite>();
                tweenSprite.sprite2D = Pic.sprite2D;
                tweenSprite.width = Pic.width;
                tweenSprite.height = Pic.height;
                // The copy takes the picture's sprite and size and is drawn one depth below it.
                tweenSprite.depth = Pic.depth - 1;
                foreach (UITweener tweener in TweenScale.GetComponents<UITweener>())
                {
                    tweener.ResetToBeginning();
                }
            }
           
        }
        else
        {
            LevelNameLbl.gameObject.SetActive(true);
            StarRootBg.enabled = true;
            TweenScale.SetActive(false);
            Pic.color = Color.white;
            StarRoot.SetChildActiveForStar(_star, 1);
        }
    }

    public void Invoke_Click()
    {
        // Checks run in order. A star value below 0 means the level was not reached. Then the
        // player level must be at least the level's UnlockLevel. UnlockAllLevel skips both checks.
        if (_star < 0 && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("还未解锁,无法进入关卡");
            return;
            
        }
        if (_levelData.UnlockLevel > ProxyUser.Instance.RecLogin.UserInfo.Lv && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("关卡未解锁");
            return;
        }
        HudLevelReady hud = HudManager.Instance.OpenHud(HudType.HudLevelReady) as HudLevelReady;
        if (hud != null)
        {
            hud.SetData(_levelData.Id);
            // Records the map as the HUD to return to after the battle.
            GameRunningData.Instance.BattleToMainHud = HudType.HudLevelMap;
            Common.HandleBackToMain(_levelData.Id);
        }
    }
}
