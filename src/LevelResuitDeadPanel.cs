using UnityEngine;

// отрисовка панели которая отображается при смерти игрока и важдой неудаче в миссии
public class LevelResuitDeadPanel : MonoBehaviour
{
    public void Init(HudLevelResult manager)
    {
    }

    /// <summary>
    /// Pauses background music on open; ClosePanel only hides the panel and leaves music paused.
    /// </summary>
    public void OpenPanel()
    {
        gameObject.SetActive(true);
        AudioManager.Instance.PauseMusic(true);
        AudioManager.PlaySound(AudioManager.DefeatedPath, 0.1f, 1f);
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
