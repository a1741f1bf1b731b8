/*
 * Runs the right side of the player info HUD. Init stores the owning HudPlayerInfo, initializes
 * each non-null item and resets the scroll view. UpdateUI shows the base attack, defence and
 * health for the user's level from the level table, then refreshes each item. Each Open method
 * opens another HUD and closes the owner only when that HUD was actually returned, either from the
 * call or through its callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfoRightPanel : MonoBehaviour
{
	public List<PlayerInfoItem> PlayerInfoItems;

	public UILabel Attack;

	public UILabel Defence;

	public UILabel Health;

	public UIScrollView ScrollView;

	private HudPlayerInfo _manager;

	public void Init(HudPlayerInfo manager)
	{
		_manager = manager;
		if (PlayerInfoItems != null && PlayerInfoItems.Count != 0)
		{
			for (int i = 0; i < PlayerInfoItems.Count; i++)
			{
				if (PlayerInfoItems[i] != null)
				{
					PlayerInfoItems[i].Init();
				}
			}
		}
		ScrollView.ResetPosition();
	}

	public void UpdateUI()
	{
		Vector3 zero = Vector3.zero;
		// The Vector3 only carries the three base stats read from the row for the login user's
		// level.
		UserLevelData @object = Ex.GetObject(DataManager.UserLevelData, ProxyUser.Instance.RecLogin.UserInfo.Lv);
		zero = new Vector3(@object.BaseAttack, @object.BaseDefence, @object.BaseHealth);
		Attack.text = zero.x.ToString();
		Defence.text = zero.y.ToString();
		Health.text = zero.z.ToString();
		if (PlayerInfoItems != null && PlayerInfoItems.Count != 0)
		{
			foreach (PlayerInfoItem playerInfoItem in PlayerInfoItems)
			{
				if (playerInfoItem != null)
				{
					playerInfoItem.UpdateUI();
				}
			}
		}
	}

	public void OpenAllXiaKe()
	{
		// Synchronous open: the owner is closed only if the returned HUD casts to the expected
		// type.
		HudXiaKe hudXiaKe = HudManager.Instance.OpenHud(HudType.HudXiaKe) as HudXiaKe;
		if (hudXiaKe != null)
		{
			_manager.Invoke_Close();
		}
	}

	public void OpenWuXue()
	{
		// Here the owner is closed inside the callback, once the opened HUD is handed back and is
		// non-null.
		HudManager.Instance.OpenHud(HudType.HudWuXue, false, delegate(HudBase hud)
		{
			if (hud != null)
			{
				_manager.Invoke_Close();
			}
		});
	}

	public void OpenEquip()
	{
		// The async variant closes the owner only after the HUD has loaded and been handed back.
		HudManager.Instance.OpenHudAsync(HudType.HudEquip, false, delegate(HudBase hud)
		{
			if (hud != null)
			{
				_manager.Invoke_Close();
			}
		});
	}

	public void OpenWuLinDaHui()
	{
		HudIntegralMatch hudIntegralMatch = HudManager.Instance.OpenHud(HudType.HudIntegralMatch) as HudIntegralMatch;
		if (hudIntegralMatch != null)
		{
			_manager.Invoke_Close();
		}
	}

	public void OpenHuaShanLunJian()
	{
		Hud3vs3Ready hud3vs3Ready = HudManager.Instance.OpenHud(HudType.Hud3vs3Ready) as Hud3vs3Ready;
		if (hud3vs3Ready != null)
		{
			_manager.Invoke_Close();
		}
	}

	public void OpenLove()
	{
		HudManager.Instance.OpenHud(HudType.HudLove, false, delegate(HudBase hud)
		{
			if (hud != null)
			{
				_manager.Invoke_Close();
			}
		});
	}

	public void OpenXiangQian()
	{
		HudManager.Instance.OpenHudAsync(HudType.HudXiangQian, false, delegate(HudBase _hud)
		{
			if (_hud != null)
			{
				_manager.Invoke_Close();
			}
		});
	}

	public void OpenAccessory()
	{
		HudManager.Instance.OpenHudAsync(HudType.HudAccessory, false, delegate(HudBase hud)
		{
			if (hud != null)
			{
				_manager.Invoke_Close();
			}
		});
	}
}
