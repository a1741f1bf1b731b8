/*
 * On Init, fills the labels from ProxyUser and pops the panel in with a 0.2-second OutBack scale
 * tween. The buttons open the change-password hud or close this one.
 */
using UnityEngine;
using DG.Tweening;

public class HudRegistComplete : HudBase
{

	public UILabel IdLbl;
	public UILabel NicknameLbl;
	public UILabel PasswordLbl;

	public Transform PanelRoot;

	public override void Init ()
	{
		base.Init ();

		IdLbl.text = ProxyUser.Instance.UserId.ToString ();
		NicknameLbl.text = Common.GetShowNickName (ProxyUser.Instance.NickName);
		PasswordLbl.text = ProxyUser.Instance.NetworkKey.ToString ();
		// Scale is zeroed first so the tween grows the panel from nothing rather than from its
		// current size.
		PanelRoot.localScale = Vector3.zero;
		PanelRoot.DOScale (Vector3.one, 0.2f).SetEase (DG.Tweening.Ease.OutBack);
	}

	public void Invoke_ChangePassword ()
	{
		HudManager.Instance.OpenHud(global::HudType.HudChangePassword);
	}

	public void Invoke_Ok()
	{
		HudManager.Instance.CloseHud(HudType);
	}
}
