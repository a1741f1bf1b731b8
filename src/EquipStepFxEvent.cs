using UnityEngine;

public class EquipStepFxEvent : MonoBehaviour
{
  private Animator _anim;

  public ParticleSystem FireLoop;

  /// <summary>
  /// 火焰特效发射结束时调用.
  /// </summary>
  public void OnFireLauchEnd()
  {
    // Called as an animation event; after the launch clip ends, the launcher hides and the looping
    // fire takes over.
    _anim = GetComponent<Animator>();
    _anim.gameObject.SetActive(false);
    FireLoop.gameObject.SetActive(true);
    FireLoop.Play(true);
  }
}
