/*
 * Wraps one Animator. PlayAnim switches it on if needed and plays animName. Pausing and stopping
 * only toggle its enabled flag. The broadcast methods pass animation events on as HUD messages.
 */
using UnityEngine;
/// <summary>
/// 播放动画的脚本
/// </summary>
public class LotteryAnim : MonoBehaviour {
	
	public Animator anim;
	private Animation animation;
	private AnimatorStateInfo animatorInfo;
	
	private Callback callBack = null;
	
	public string animName ;
	
	public bool ChangeParent = true;
	
	public void PlayAnim()
	{
		// A paused or stopped Animator is switched back on before playing.
		if(!anim.isActiveAndEnabled)
		{
			anim.enabled = true;
		}
		anim.Play(animName);
	}
	
	public void PauseAnim(bool _isPlay)
	{
		anim.enabled = _isPlay;
	}
	
	public void	StopAnim()
	{
		anim.enabled = false;
	}

	public void PlayEnd()
	{
		// Layer -1 with normalized time 1 jumps straight to the final frame of the state.
		anim.Play(animName,-1,1);
	}

	public void PlayEmpty()
	{
		anim.Play("Empty");
	}
	
	public void PlayNext()
	{
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOTTERY_ANIM_PLAYNEXT.ToString());
	}
	
	public void ShowFeiChuOver()
	{
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOTTERY_ANIM_FEICHU_OVER.ToString());
	}
	
	public void ShowFeiChuItem()
	{
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOTTERY_ANIM_FEICHU_SHOWITEM.ToString());
	}

}
