/*
 * Lets the player set a new password. Invoke_Change validates the two inputs locally, sends a
 * ReqChangePwd over HTTP and opens a wait panel; the success or failure callback later closes that
 * panel. On success the new value also becomes the user's NetworkKey and is broadcast to listeners
 * before a save upload is requested.
 */
using System;
using UnityEngine;
using Broadcast;
using DG.Tweening;

public class HudChangePassword : HudBase
{
   public UIInput NewPasswordLbl;

   public UIInput CheckPasswordLbl;

   public Transform PanelRoot;

   public override void Init()
   {
      base.Init();

      // The panel starts at zero scale so it pops in, growing to full size over 0.2 s with an
      // overshooting ease.
      this.PanelRoot.localScale = Vector3.zero;
      this.PanelRoot.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
   }


   public void Invoke_Change()
   {
      // Length must be 6 to 12 characters inclusive; a 5- or 13-character entry gets a tip and no
      // request is sent.
      if (this.NewPasswordLbl.value.Length < 6)
      {
         HudTips.Instance.PlayTip("密码过短,请重新输入", 1, 0f);
         return;
      }
      if (this.NewPasswordLbl.value.Length > 12)
      {
         HudTips.Instance.PlayTip("密码过长,请重新输入", 1, 0f);
         return;
      }
      if (this.NewPasswordLbl.value != this.CheckPasswordLbl.value)
      {
         HudTips.Instance.PlayTip("密码不一致,请重新输入", 1, 0f);
         return;
      }
      // Any character found in this string is rejected, and that includes the spaces between the
      // symbols, so a password with a space fails here too.
      string source = "\" ' [{]} | : , \\";
      for (int i = 0; i < this.NewPasswordLbl.value.Length; i++)
      {
         if (source.Contains(this.NewPasswordLbl.value[i].ToString()))
         {
            HudTips.Instance.PlayTip("包含非法字符,只能输入英文字母或者数字", 1, 0f);
            return;
         }
      }
      ReqChangePwd reqChangePwd = new ReqChangePwd();
      reqChangePwd.Password = this.NewPasswordLbl.value;
      reqChangePwd.ReqSuccessCallback = new Callback(this.ChangePwdSuccess);
      reqChangePwd.ReqFailedCallback = new Action<int>(this.ChangePwdFailed);
      reqChangePwd.HttpRequest();
      // The wait panel stays open until ChangePwdSuccess or ChangePwdFailed closes it.
      HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true, null, true, string.Empty);
   }


   public void ChangePwdSuccess()
   {
      HudTips.Instance.PlayTip("修改成功", 1, 0f);

      HudManager.Instance.CloseHud(this.HudType, false, null, false);
      HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false, null, false);

      // The key is taken from the input field, which still holds the validated value.
      ProxyUser.Instance.NetworkKey = this.NewPasswordLbl.value;

      BroadcastMsg.Instance.Broadcast<string>(MSG_HUD.CHANGE_PWD_SUCCESS.ToString(), this.NewPasswordLbl.value);

      ProxyUser.Instance.ReqUploadUserSave(null, null, false);

      BroadcastMsg.Instance.Broadcast(MSG_HUD.CHANGE_USER_PWD_SUCCESS.ToString());
   }

   public void ChangePwdFailed(int errorResult)
   {
      HudTips.Instance.PlayTip("修改失败", 1, 0f);

      // Failure only closes the wait panel, so this form stays open with its inputs for another
      // try.
      HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false, null, false);
   }

   public override void Invoke_Close()
   {
      base.Invoke_Close();
      // The hint about changing the password later is skipped when IsBindingChannels is set.
      if (ConfigManager.Instance.IsBindingChannels)
      {
         return;
      }
      HudTips.Instance.PlayTip("提示:可在\"设置->" + Singleton<LocalizationManager>.Instance.GetTextUI("存档管理") + "\"中修改密码", 1, 0f);
   }
}
