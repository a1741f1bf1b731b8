/*
 * Plays the reward box state animation for a happiness reward item and forwards the get event back
 * to that item.
 */
using UnityEngine;

public class LoveBoxAnim : MonoBehaviour
{
    public Animator Animator;

    private LoveHappinessRewardItem _manager;

    public void Init(LoveHappinessRewardItem manager)
    {
        _manager = manager;
        // Delays the state update by 0.15 seconds through Unity's Invoke, which calls the method
        // by name.
        Invoke("UpdateBoxAnim", 0.15f);
    }

    public void Event_Get()
    {
        _manager.TriggerGet();
    }

    public void UpdateBoxAnim()
    {
        // Opened takes precedence; otherwise ConditionPass decides between CanGet and CanNotGet.
        if (_manager.Getted)
        {
            Animator.Play("Opened");
        }
        else if (_manager.ConditionPass && !_manager.Getted)
        {
            Animator.Play("CanGet");
        }
        else if (!_manager.ConditionPass && !_manager.Getted)
        {
            Animator.Play("CanNotGet");
        }
    }
}
