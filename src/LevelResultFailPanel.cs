using UnityEngine;

// отрисовка панели которая отображается при смерти игрока и важдой неудаче в миссии
public class LevelResultFailPanel : MonoBehaviour
{
    public void Init(HudLevelResult manager)
    {
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        AudioManager.Instance.PauseMusic(true);
        AudioManager.PlaySound(AudioManager.DefeatedPath, 0.1f, 1f);
    }

    /// <summary>
    /// Only hides the panel; music paused by OpenPanel is not resumed here.
    /// </summary>
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
