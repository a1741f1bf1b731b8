/*
 * Account-related web traffic for the player proxy: login, loading and uploading the save, save
 * lists, redeem codes, user tags, invite awards, the skilled-player mark, equipping and gaining
 * fashions, and the weapon lottery draw. Each Req method builds a request object and calls
 * HttpRequest, and each On handler takes a RecWebBase reply in which a nonzero Result means
 * failure. Several Req methods store their arguments in fields that the matching handler reads
 * back, so a second request sent before the reply arrives overwrites them. Save data arrives as
 * URL-encoded JSON, is deserialized into RecLogin and is passed on through BroadcastMsg.
 */
using System;
using System.Collections.Generic;
using PG;
using Newtonsoft.Json;
using System.Web;
using Broadcast;

public partial class ProxyUser : ProxyBase
{
	/// <summary>
	/// Handles the login reply. On failure it shows a tip only when _reqingUserLoginTips is set. On
	/// success it reads the save, checks the client version, stores the identity and server choice,
	/// broadcasts, and then requests server control. Any exception is logged and not rethrown, so a
	/// malformed save or a non-numeric Uid ends the handler quietly.
	/// </summary>
	public void OnUserLogin(RecWebBase msg)
	{
		try
		{
			if (_needCloseWaitHud)
			{
				HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
			}
			// A null msg passes this check. The cast below then yields null, and the method
			// returns at the RecUserLogin null check.
			if (msg != null && msg.Result != 0)
			{
				if (_reqingUserLoginTips)
				{
					if (msg.Result == -166001)
					{
						HudTips.Instance.PlayTip("用户名或密码错误");
					}
					else if(msg.Result == -166002)
					{
						HudTips.Instance.PlayTip("一个存档只能绑定3台设备");
					}else if(msg.Result == -166003)
					{
						HudTips.Instance.PlayTip("登录方式错误");
					}
					else
					{
						HudTips.Instance.PlayTip("未知错误:" + msg.Result);
					}
				}
				return;
			}
			
			this.RecUserLogin = msg as  RecUserLogin;

            // This reset comes before the null check, so it also runs when msg is not a
            // RecUserLogin.
            if (Instance.RecServerControl != null)
            {
                Instance.RecServerControl.UserTag.DeviceChanged = 0;
            }
		
			if (this.RecUserLogin == null)
			{
				return;
			}
			
			// UserSave is URL-encoded JSON. It is decoded first and then deserialized into
			// RecLogin.
			RecLogin recLogin = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(this.RecUserLogin.UserSave));
			if (recLogin == null)
			{
				return;
			}
			PGDebug.LogError("拉取存档！！\t"+HttpUtility.UrlDecode(this.RecUserLogin.UserSave));
			// A failed version check shows a dialog whose OK callback quits the application. The
			// method returns before any identity or server data is stored.
			if (!Singleton<ProxyVersionCheck>.Instance.CheckVersion(recLogin))
			{
				HudDialog.Instance.ShowDialog(HudDialogType.Ok, "请您更新至最新版本", new Callback(() =>
				{
					UnityEngine.Application.Quit();
				}), null, "确定", "取消", -5f, 0.6313726f, 0.15686275f, 0.15686275f, 24, 5f);
				return;
			}
            // The Uid string is parsed twice: once for the stored preference and once for
            // Instance.UserId.
            PlayerPrefsUtil.SetInt(PlayerPrefsEnum.UserId.ToString(), int.Parse(recLogin.UserInfo.Uid), true);
            PlayerPrefsUtil.SetString(PlayerPrefsEnum.UserName.ToString(), recLogin.UserInfo.Name, true);
		
			Instance.UserId = int.Parse(recLogin.UserInfo.Uid);
			NetworkKey = _loginPassword;
			// The server id defaults to ConfigManager's DefaultServer and the name to an empty
			// string. A null name is turned into empty, and both values are then mirrored into
			// PGPlayerPrefs.
			Instance.ServerId = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ServerId.ToString(), ConfigManager.Instance.DefaultServer, true, recLogin);
			string _serverName = PlayerPrefsUtil.GetString(PlayerPrefsEnum.SName.ToString(), string.Empty, true, recLogin);
			Instance.ServerName = _serverName == null ? string.Empty : _serverName;
		
			PGPlayerPrefs.SetInt(PlayerPrefsEnum.ServerId.ToString(), Instance.ServerId);
			PGPlayerPrefs.SetString(PlayerPrefsEnum.SName.ToString(), Instance.ServerName);
		
			// Only the first broadcast carries recLogin. The LATER message follows it with no
			// payload.
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS.ToString(),recLogin);
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString());

			if (_reqingUserLoginTips)
			{
				HudTips.Instance.PlayTip("欢迎你回来，" + MemoryTools.jiema(recLogin.UserInfo.Name));
			}
		
			if(HideAndroidButtons.Instance != null)
			{
				HideAndroidButtons.Instance.HideVirtualBtns();
			}

		    // For the YouKe login type, the RecRegName credentials are saved only when no YouKe
		    // account is stored yet, so existing saved info is never overwritten.
		    if (Singleton<ProxyTraditionalLogin>.Instance.CurLoginType == TraditionalLoginType.YouKe)
		    {
		        RecRegName recRegName = Instance.RecRegName;
                if (recRegName != null && Singleton<ProxyTraditionalLogin>.Instance.CheckHasYouKeAccount() == false)
                {
                    Singleton<ProxyTraditionalLogin>.Instance.SaveYouKeAccountInfo(recRegName.Uid, recRegName.Name, recRegName.Key);
                }
		    }

			// Server control is requested last, after every local state update above.
			Instance.ReqServerControl(false);
		}
		catch (Exception e)
		{

			PGDebug.Log("异常处理" + e);
		}
	}
	
	/// <summary>
	/// The tips flag goes into the shared _tips field, which OnLoadUserSave reads when the reply
	/// comes. Only the most recent call's flag counts.
	/// </summary>
	public void ReqLoadUserSave(int userId, string key, Callback reqSuccess = null, Action<int> reqfailed = null, bool tips = true)
	{
		_tips = tips;
		ReqLoadUserSave reqMessage = new ReqLoadUserSave();
		reqMessage.UserId = userId;
		reqMessage.Key = key;
		reqMessage.ReqSuccessCallback = reqSuccess;
		reqMessage.ReqFailedCallback = reqfailed;
		reqMessage.HttpRequest();
	}
	
	/// <summary>
	/// Error codes here are only logged; no tip is shown. Unlike OnUserLogin, there is no
	/// try/catch, and the cast result is not checked for null before UserSave is read.
	/// </summary>
	public void OnLoadUserSave(RecWebBase msg)
	{
		if (msg != null && msg.Result != 0)
		{
			if (msg.Result == -161001)
			{
				PGDebug.LogError("没找到用户存档");
			}
			else if (msg.Result == -161002)
			{
				PGDebug.LogError("校验码错误");
			}
			else if (msg.Result == -161003)
			{
				PGDebug.LogError("超过读取次数");
			}
			return;
		}
		
		this.RecLoadUserSave = msg as RecLoadUserSave;
		if (_tips)
		{
			HudTips.Instance.PlayTip("读取存档成功");
		}
		RecLogin recLogin = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(this.RecLoadUserSave.UserSave));
		UnityEngine.Debug.LogError("读取存档:\t"+HttpUtility.UrlDecode(this.RecLoadUserSave.UserSave));
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS.ToString(),recLogin);
		// The same decoded object is broadcast again as a REQ_LOGIN_WEB message, cast to
		// RecWebBase, so listeners of the login message also receive the loaded save.
		Broadcast.BroadcastMsg.Instance.Broadcast(WEB_MSG_TYPE.REQ_LOGIN_WEB.ToString(),(RecWebBase)recLogin);
		
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.LOAD_USER_SAVE_SUCCESS_LATER.ToString());
	}
	
	/// <summary>
	/// Does nothing while UserId is 0 or below. The tip flag is stored in a field that
	/// OnUploadUserSave also reads.
	/// </summary>
	public void ReqUploadUserSave(Callback successCallback = null, Action<int> failedCallback = null, bool tip = false)
	{
		if(Instance.UserId <= 0)
		{
			return;
		}
		_reqUploadUserSaveTip = tip;
		ReqUploadUserSave reqMessage = new ReqUploadUserSave();
		// The caller's success callback is invoked at most once and then nulled. The wait HUD is
		// closed whether or not a callback was given.
		reqMessage.ReqSuccessCallback = new Callback(() =>
		{
			if (successCallback != null)
			{
				successCallback();
				successCallback = null;
			}
			HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
		});
		// The network tip appears only when tip is true and the failure code is 0. The caller's
		// failure callback also runs at most once, and the wait HUD is closed either way.
		reqMessage.ReqFailedCallback = new Action<int>((obj) =>
		{
			if(tip && obj == 0)
			{
				HudTips.Instance.PlayTip("保存失败,请检查网络");
			}
			if (failedCallback != null)
			{
				failedCallback(obj);
				failedCallback = null;
			}
			HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
		});
		JsonConvert.SerializeObject(Instance.RecLogin);
		// The uploaded payload is serialized from WebServerMonitor.Instance.LoginData.
		reqMessage.UserSave = JsonConvert.SerializeObject(WebServerMonitor.Instance.LoginData);
		PGDebug.LogError("上传存档：\n"+reqMessage.UserSave);
		reqMessage.HttpRequest();
		// The wait HUD is opened only after the request is sent, and only when a tip was asked
		// for. It is closed in both wrapper callbacks and in OnUploadUserSave.
		if (_reqUploadUserSaveTip)
		{
			HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
		}
	}
	
	public void OnUploadUserSave(RecWebBase msg)
	{
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
		// The upload timer resets on every reply, including failed ones.
		UploadUserSaveTiming = 0;
		if (msg != null && msg.Result != 0)
		{
			if (msg.Result == -161001)
			{
				PGDebug.LogError("上传的存档为空");
			}
			else if (msg.Result == -161002)
			{
				PGDebug.LogError("服务器保存错误");
			}
			else
			{
				HudTips.Instance.PlayTip("未知错误:" + msg.Result);
			}
			return;
		}

		if (_reqUploadUserSaveTip)
		{
			HudTips.Instance.PlayTip("保存成功");
		}
	}

	public void ReqGetSaveList()
	{
		ReqSaveList reqMessage = new ReqSaveList();
		reqMessage.HttpRequest();
	}
	
	/// <summary>
	/// On success, only the first save's content is decoded, and only to log its Exp. The broadcast
	/// carries no payload, so listeners read RecSaveList instead.
	/// </summary>
	public void OnGetSaveList(RecWebBase msg)
	{
		if (msg != null && msg.Result != 0)
		{
			if (msg.Result == -163001)
			{
				PGDebug.LogError("系统繁忙,请稍后再试");
			}
			else
			{
				HudTips.Instance.PlayTip("未知错误:" + msg.Result);
			}
			return;
		}
		
		
		this.RecSaveList = msg as RecSaveList;
		PGDebug.LogError("SaveList : " + this.RecSaveList.SaveList.Count);
		if (this.RecSaveList.SaveList.Count > 0)
		{
			RecLogin recLogin = JsonConvert.DeserializeObject<RecLogin>(HttpUtility.UrlDecode(this.RecSaveList.SaveList[0].Content));
			PGDebug.LogError(recLogin.UserInfo.Exp);
		}
		
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SAVE_LIST_SUCCESS.ToString());
	}
	
	public void ReqPickCDKey(string cdKey)
	{
		ReqPickCDKey reqMessage = new ReqPickCDKey();
		reqMessage.CdKey = cdKey;
		reqMessage.DeviceId = Common.DeviceId();
		reqMessage.HttpRequest();
	}
	
	/// <summary>
	/// Unknown nonzero codes return silently. On success, Content is read as "id:count" pairs
	/// separated by ';'.
	/// </summary>
	public void OnPickCDKey(RecWebBase msg)
	{
		RecPickCDKey recPickCDKey = msg as RecPickCDKey;
		if (msg != null && msg.Result != 0)
		{
			if (msg.Result == -162002)
			{
				HudTips.Instance.PlayTip("兑换码不存在");
			}
			else if (msg.Result == -162003)
			{
				HudTips.Instance.PlayTip("兑换码已经被兑换");
			}
			else if (msg.Result == -162005)
			{
				HudTips.Instance.PlayTip("少侠,您已经兑换过了噢!");
			}
			else if (msg.Result == -162001)
			{
				HudTips.Instance.PlayTip("未知的用户");
			}
			else if (msg.Result == -162004)
			{
				HudTips.Instance.PlayTip("内部错误,请稍后重试");
			}
			else if(msg.Result == -162006)
			{
				HudTips.Instance.PlayTip("大侠需要注册后才可以兑换奖励哦~");
			}
			else if(msg.Result == -162007)
			{
				HudTips.Instance.PlayTip("大侠，兑换码已经过期啦~");
			}
			return;
		}
		
		HudTips.Instance.PlayTip("兑换成功");
		
		Dictionary<int,int> res = new Dictionary<int,int>();
		// The success tip has already played, so if this split yields null, the method returns
		// with nothing granted.
		string[] items = Util.GetStringArrayFromString(recPickCDKey.Content, ';');
		if (items == null)
		{
			return;
		}
		for (int i = 0; i < items.Length; i++)
		{
			// For example, "1001:5;1002:20" yields {1001:5, 1002:20}. Any entry that is not
			// exactly two integers is skipped.
			int[] item = Util.GetIntArrayFromString(items[i], ':');
			if (item != null && item.Length == 2)
			{
				res.Add(item[0], item[1]);
			}
		}

		// The cost dictionary is empty, so the grant has no cost. ExChangeItemTip is set before
		// the call and labels the source.
		Dictionary<int,int> costs = new Dictionary<int,int>();
		Instance.ExChangeItemTip = "兑换码";
		ReqExchangeItem(SourceGetChineseType.兑换码兑换, SourceGetChineseType.兑换码兑换, SourceUseChineseType.NONE, SourceUseChineseType.NONE, costs, res, 1f, false, null, null, true, true, false, null, null);
	}
	
	/// <summary>
	/// The key and value are stored so that OnSaveUserTags can apply them locally once the server
	/// accepts them.
	/// </summary>
	public void ReqSaveUserTags(string key, string value)
	{
		_reqingSaveUserTagsKey = key;
		_reqingSaveUserTagsValue = value;
		ReqSaveUserTags reqMessage = new ReqSaveUserTags();
		reqMessage.Key = key;
		reqMessage.Value = value;
		reqMessage.HttpRequest();
	}
	
	/// <summary>
	/// The local NetWorkPlayerTags is updated only after a successful reply and only when RecLogin
	/// exists. The entry is inserted or overwritten using the most recent request's key and value.
	/// </summary>
	public void OnSaveUserTags(RecWebBase msg)
	{
		if (msg != null && msg.Result != 0)
		{
			return;
		}
		
		if (Instance.RecLogin == null)
		{
			return;
		}
		
		if (!Instance.RecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(_reqingSaveUserTagsKey))
		{
			Instance.RecLogin.UserInfo.NetWorkPlayerTags.Add(_reqingSaveUserTagsKey, _reqingSaveUserTagsValue);
		}
		else
		{
			Instance.RecLogin.UserInfo.NetWorkPlayerTags[_reqingSaveUserTagsKey] = _reqingSaveUserTagsValue;
		}
	}
	
	/// <summary>
	/// The wait HUD opens before the request is sent, and both callbacks close it. The network tip
	/// is shown only for failure code 0.
	/// </summary>
	public void ReqGetInviteAward(string inviterId)
	{
		HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
		ReqGetInviteAward reqMessage = new ReqGetInviteAward();
		reqMessage.ReqSuccessCallback = new Callback(() =>
		{
		    HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
		});
		reqMessage.ReqFailedCallback = new Action<int>((obj) =>
		{
			if(obj == 0)
			{
				HudTips.Instance.PlayTip("领取失败,请检查网络");
			}
			HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
		});
		reqMessage.Inviter = inviterId;
		reqMessage.HttpRequest();
	}
	
	/// <summary>
	/// Codes -170001 to -170004 show tips. Other nonzero codes return silently.
	/// </summary>
	public void OnGetInviteAward(RecWebBase msg)
	{
		HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);
		
		RecGetInviteAward recMessage = msg as RecGetInviteAward;
		if (msg != null && msg.Result != 0)
		{
			if (msg.Result == -170001)
			{
				HudTips.Instance.PlayTip("未找到该玩家");
			}
			else if (msg.Result == -170002)
			{
				HudTips.Instance.PlayTip("该玩家不是老玩家");
			}
			else if (msg.Result == -170003)
			{
				HudTips.Instance.PlayTip("该老玩家已经领取超过20次奖励");
			}else if (msg.Result == -170004)
			{
				HudTips.Instance.PlayTip("不可以输入自己的ID");
			}
			return;
		}
		Dictionary<int, int> gainItem = new Dictionary<int, int>();
		// Awards uses the same "id:count;id:count" format as redeem codes. Malformed entries are
		// skipped.
		string[] items = Util.GetStringArrayFromString(recMessage.Awards, ';');
		if (items == null)
		{
			return;
		}
		for (int i = 0; i < items.Length; i++)
		{
			int[] item = Util.GetIntArrayFromString(items[i], ':');
			if (item != null && item.Length == 2)
			{
				gainItem.Add(item[0], item[1]);
			}
		}
		Instance.ExChangeItemTip = "分享_输入老玩家";
		// The callback reports gold and silver analytics only for the item types present in
		// gainItem.
		Instance.ReqAddItems(ref gainItem, new Callback(()=>
		{
			if(gainItem.ContainsKey((int)ConstantData.ExpendItemType.JINBI))
			{
				CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Gold_Get, SourceGetChineseType.邀请.ToString(), gainItem[(int)ConstantData.ExpendItemType.JINBI]);
			}
			if(gainItem.ContainsKey((int)ConstantData.ExpendItemType.SHELEN))
			{
				CollectInfoManager.OnSourcesOutputConsumpt(TalkingDataEvent.Silver_Get, SourceGetChineseType.邀请.ToString(), gainItem[(int)ConstantData.ExpendItemType.SHELEN]);
			}
		}), null);
		// These steps run right after ReqAddItems is issued, not inside its callback. The save
		// upload is sent without a tip or callbacks.
		PlayerPrefsUtil.SetInt(PlayerPrefsEnum.InviteAwards.ToString(), 1);
		ReqUploadUserSave(null, null);
		CollectInfoManager.TalkingDataEvent(TalkingDataEvent.NewUser_GetReward,string.Empty,string.Empty,string.Empty);
		CollectInfoManager.TalkingDataEvent(TalkingDataEvent.OldUser_BeShare,recMessage.InviteCnt.ToString()+"次",string.Empty,string.Empty);
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SHARE_AWARDS_SUCCESS.ToString());
	}
	
	/// <summary>
	/// Returns true only when the OldUser preference is already set. It returns false when the
	/// player is not logged in, has no stage data, or has not cleared Common.UnlockUserShareLevel,
	/// and also when a request has just been sent. Completion of a sent request is signalled later
	/// by the MARK_AS_SKILLED_PLAYER_SUCCESS broadcast.
	/// </summary>
	public bool ReqMarkAsSkilledPlayer(bool tip = false, Callback successCallback = null)
	{
		_reqMarkOldPlayerTip = tip;
		if(Instance.UserId <= 0)
		{
			return false;
		}
		if(Instance.RecLogin == null || Instance.RecLogin.UserInfo.StageDic == null)
		{
			return false;
		}
		if (!Instance.RecLogin.UserInfo.StageDic.ContainsKey(Common.UnlockUserShareLevel))
		{
			if (tip)
			{
				HudTips.Instance.PlayTip("需通过第一章才能开启分享,成为老玩家");
			}
			return false;
		}
		// Once the mark is stored locally, no further requests are sent.
		if(PlayerPrefsUtil.GetInt(PlayerPrefsEnum.OldUser.ToString()) > 0)
		{
			return true;
		}
		if (tip)
		{
		    HudManager.Instance.OpenHud(HudType.HudWaitLoadPanel, true);
		}
		ReqMarkAsSkilledPlayer reqMessage = new ReqMarkAsSkilledPlayer();
		reqMessage.HttpRequest();
		return false;
	}
	
	/// <summary>
	/// On success the OldUser preference is set to 1, so later ReqMarkAsSkilledPlayer calls return
	/// true at once. The save is then uploaded and the success message broadcast.
	/// </summary>
	public void OnMarkAsSkilledPlayer(RecWebBase msg)
	{
	    HudManager.Instance.CloseHud(HudType.HudWaitLoadPanel, false);

		RecMarKAsOldPlayer recMessage = msg as RecMarKAsOldPlayer;
		if (msg != null && msg.Result != 0)
		{
			if (_reqMarkOldPlayerTip)
			{
				HudTips.Instance.PlayTip("未知错误");
			}
			return;
		}
		PlayerPrefsUtil.SetInt(PlayerPrefsEnum.OldUser.ToString(), 1);
		ReqUploadUserSave(null, null);
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.MARK_AS_SKILLED_PLAYER_SUCCESS.ToString());
	}

  

    /// <summary>
    /// Treats UserTag.BlackListType as a bit mask and returns whether bit number (int)blackListType
    /// is 1. Returns false when there is no server control data.
    /// </summary>
    public bool IsBlackUser(BlackListType blackListType)
    {
        if (Instance.RecServerControl == null)
        {
            return false;
        }


        int number;

        string tableBytes = string.Empty;

        // The mask is written in base 2 and reparsed as a decimal int. A mask that needs more than
        // ten binary digits exceeds int's range, so the parse fails and the method returns false.
        if (!int.TryParse(Convert.ToString(Instance.RecServerControl.UserTag.BlackListType, 2), out number))
        {
            return false;
        }

        tableBytes = number.ToString();
        if (tableBytes == string.Empty)
        {
            return false;
        }
        // Zeros are padded on the left up to the enum's member count, and then the digit at
        // allType-1-i is read, which is bit i counted from the right. Example: mask 5 gives "101",
        // padded to "0101" for four members. Type 0 reads '1' (true), type 1 reads '0' (false) and
        // type 2 reads '1' (true).
        int allType = Enum.GetValues(typeof(BlackListType)).Length;

        while (tableBytes.Length < allType)
        {
            tableBytes = tableBytes.Insert(0, "0");
        }
     

        // The loop only ever acts when i equals the requested type. A type index at or beyond the
        // string's length falls through and returns false.
        for (int i = 0; i < tableBytes.Length; i++)
        {
            if (i == (int)blackListType)
            {
                if (int.TryParse(tableBytes[allType-1-i].ToString(), out number))
                {
                    if (number == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                
            }
        }
        return false;
    }

    /// <summary>
    /// Builds the task's key with Common.GetDailyTaskKey and checks whether it is in the finished
    /// list. RecLogin must already be loaded.
    /// </summary>
    public bool IsFinishDailyTask(DailyTaskData dailyDaskData)
    {

        string temp = Common.GetDailyTaskKey(dailyDaskData);
        if (RecLogin.UserInfo.HasFinishDailyTasks.Contains(temp))
        {
            return true;
        }
        return false;
    }
	
	
	/// <summary>
	/// Returns false when the chapter has no level data. Otherwise it needs every level to be in
	/// StageDic with a StarCount equal to that level's number of star conditions. A chapter with an
	/// empty level list passes.
	/// </summary>
	public bool IsPassChapter(LevelSystemType type ,int chapterId,bool needFullStar = true)
	{
		List<NewLevelData> levels = DataManager.GetLevelDatasByChapter(type, chapterId);
		
		if (levels == null)
		{
			return false;
		}
		
		// _tempInt is a shared scratch field, and PassLevelCountByChapter also overwrites it.
		for (int i = 0; i < levels.Count; i++)
		{
			if (!Instance.RecLogin.UserInfo.StageDic.ContainsKey(levels[i].Id))
			{
				return false;
			}
			
			_tempInt = levels[i].StarConditionsArr.Length;
			if (Instance.RecLogin.UserInfo.StageDic[levels[i].Id].StarCount != _tempInt)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Counts the chapter's levels whose recorded StarCount equals Config.ThreeStars. Unplayed
	/// levels and levels with any other star count are skipped, and missing chapter data gives 0.
	/// </summary>
	public int PassLevelCountByChapter(LevelSystemType type, int chapterId, bool needFullStar = true)
	{
		int count = 0;
		
		// The comparison uses this fixed value, not each level's own star condition count as
		// IsPassChapter does.
		_tempInt =  Config.ThreeStars;
		
		
		List<NewLevelData> levels = DataManager.GetLevelDatasByChapter(type, chapterId);
		
		if (levels == null)
		{
			return count;
		}
		for (int i = 0; i < levels.Count; i++)
		{
			if (!Instance.RecLogin.UserInfo.StageDic.ContainsKey(levels[i].Id))
			{
				continue;
			}
			
			if (Instance.RecLogin.UserInfo.StageDic[levels[i].Id].StarCount != _tempInt)
			{
				continue;
			}
			count+=1;
		}
		return count;
	}

    /// <summary>
    /// Returns the fashion equipped for the character. If none is equipped, it returns the
    /// character's default weapon or skin from CharacterData, and 0 when the character is unknown
    /// or the item type is neither Weapon nor Skin.
    /// </summary>
    public int GetCurrectFashionId(int characterId, ItemType itemType)
    {
        Dictionary<int, EncryptInt> fashionDatas = FashionUtil.GetEquipFashions(itemType);
        if (fashionDatas.ContainsKey(characterId))
        {
            return fashionDatas[characterId];
        }
        else
        {
            CharacterData characterData = DataManager.CharacterData.GetObject(characterId);
            if (characterData != null)
            {
                if (itemType == ItemType.Weapon)
                {
                    return characterData.DefaultWeapon;
                }
                else if (itemType == ItemType.Skin)
                {
                    return characterData.DefaultSkin;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Cards maps a character id to its star count. A character not in the map yields 0.
    /// </summary>
    public int GetCurCardStar(int characterId)
    {
        int curCardStar = 0;
        if (Instance.RecLogin.UserInfo.Cards.ContainsKey(characterId))
        {
            curCardStar = Instance.RecLogin.UserInfo.Cards[characterId];
            return curCardStar;
        }
        return curCardStar;
    }


    /// <summary>
    /// Builds a full snapshot of every equipped weapon and skin. Entries whose id is 0 are left
    /// out.
    /// </summary>
    public ReqWebBase ReqEquipChangeFashion(bool request = true, ItemType itemType = ItemType.Weapon)
    {
        // ReqWpon acts as a pending-sync flag: OnEquipFashion sets it to 1 and OnEquipChangeWeapon
        // clears it on success. While it is 0, the method returns null and sends nothing.
        if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ReqWpon.ToString()) == 0)
        {
            return null;
        }
        ReqEquipChangeFashion reqMassage = new ReqEquipChangeFashion();

        reqMassage.EquipWeapons = new Dictionary<int, int>();
        reqMassage.EquipSkins = new Dictionary<int, int>();

        Dictionary<int, EncryptInt> fashionDatas = FashionUtil.GetEquipFashions(ItemType.Weapon);

        foreach (KeyValuePair<int, EncryptInt> fashionData in fashionDatas)
        {
            if ((int)fashionData.Value != 0)
            {
                reqMassage.EquipWeapons.Add(fashionData.Key, fashionData.Value);

            }
        }

        fashionDatas = FashionUtil.GetEquipFashions(ItemType.Skin);
        foreach (KeyValuePair<int, EncryptInt> fashionData in fashionDatas)
        {

            if ((int)fashionData.Value != 0)
            {
                reqMassage.EquipSkins.Add(fashionData.Key, fashionData.Value);
            }
        }
        // With request false, the message is built and returned but not sent.
        if (request)
        {
            reqMassage.HttpRequest();
        }

        return reqMassage;
    }
	
	public void OnEquipChangeWeapon(RecWebBase msg)
	{
		if (msg != null && msg.Result != 0)
		{
			return;
		}
		PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ReqWpon.ToString(), 0);
	}

    /// <summary>
    /// 装备神兵
    /// </summary>
    /// <param name="cardId">卡牌iD</param>
    /// <param name="fashionId">神兵iD</param>
    public void ReqEquipFashion(int cardId, int fashionId, ItemType itemType)
    {
        // Rejects, in order: a zero id (unequipping goes through ReqUnEquipFashion), an id with no
        // fashion data, a fashion already equipped on this card, one the player does not own, and
        // one that belongs to another character. Only after these checks does it store the target
        // in fields for OnEquipFashion.
        if (fashionId == 0)
        {
            return;
        }
        Dictionary<int, EncryptInt> curFashionDatas = FashionUtil.GetEquipFashions(itemType);
        FashionData data = DataManager.GetFashionDataByFashionId(itemType, fashionId);
        if (data == null && fashionId != 0)
        {
            return;
        }
        if (curFashionDatas.ContainsKey(cardId) && (int)curFashionDatas[cardId] == fashionId)
        {
            PGDebug.LogError("已经装备");
            return;
        }

        if (!FashionUtil.HasThisFashion(data, itemType))
        {
            PGDebug.LogError("还未拥有");
            return;
        }

        if (data != null && data.CharacterId != cardId)
        {
            PGDebug.LogError("该角色不能装备该神兵");
            return;
        }
        _reqingEquipCardId = cardId;
        _reqingEquipItemType = itemType;
        _reqingEquipFashionId = fashionId;
        ReqEquipFashion reqMessage = new ReqEquipFashion();
        reqMessage.CardId = cardId;
        reqMessage.ItemType = (int)itemType;
        reqMessage.FashionId = fashionId;

        reqMessage.HttpRequest();
    }

    public void ReqUnEquipFashion(int cardId, ItemType itemType)
    {
        // Sends FashionId 0 without any checks. OnEquipFashion treats 0 as removing the card's
        // entry.
        _reqingEquipCardId = cardId;
        _reqingEquipItemType = itemType;
        _reqingEquipFashionId = 0;
        ReqEquipFashion reqMessage = new ReqEquipFashion();
        reqMessage.CardId = cardId;
        reqMessage.ItemType = (int)itemType;
        reqMessage.FashionId = 0;

        reqMessage.HttpRequest();
    }

    /// <summary>
    /// On success it applies the stored equip or unequip to the dictionary returned by
    /// GetEquipFashions. It then sets ReqWpon to 1, so the ReqEquipChangeFashion call below always
    /// sends the snapshot, and broadcasts the fashion id (0 for an unequip).
    /// </summary>
    void OnEquipFashion(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            return;
        }
        FashionData fashionData = DataManager.GetFashionDataByFashionId(_reqingGainFashionItemType, _reqingGainFashionId);
        Dictionary<int, EncryptInt> curFashionDatas = FashionUtil.GetEquipFashions(_reqingEquipItemType);
        if (_reqingEquipFashionId == 0)
        {
            if (curFashionDatas.ContainsKey(_reqingEquipCardId))
            {
                curFashionDatas.Remove(_reqingEquipCardId);
            }
        }
        else
        {
            if (curFashionDatas.ContainsKey(_reqingEquipCardId))
            {
                curFashionDatas[_reqingEquipCardId] = _reqingEquipFashionId;
            }
            else
            {
                curFashionDatas.Add(_reqingEquipCardId, _reqingEquipFashionId);
            }

        }
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.ReqWpon.ToString(), 1);
        ReqEquipChangeFashion(true);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.EQUIP_FASHION.ToString(), _reqingEquipFashionId);
    }

    /// <summary>
    /// 获得神兵
    /// </summary>
    public void ReqGainFashion(int fashionId, ItemType costItemType, int costItemValue, ItemType itemType, bool getFashionTip = true)
    {
        // The cost, tip flag, id and type are stored in fields, because OnGainFashion has only the
        // reply to work with.
        ReqEquipGainFashion reqMessage = new ReqEquipGainFashion();
        reqMessage.FashionId = fashionId;
        reqMessage.ItemType = (int)itemType;
        reqMessage.CostItemType = ((int)costItemType);
        reqMessage.CostValue = costItemValue;
        _reqingCostGainFashionItemType = costItemType;
        _reqingCostGainFashionValue = costItemValue;
        _reqingGainFashionTip = getFashionTip;
        _reqingGainFashionId = fashionId;
        _reqingGainFashionItemType = itemType;
        reqMessage.HttpRequest();
    }

    /// <summary>
    /// Known error codes are only logged. On success the fashion is added to the owned collection
    /// if it is absent: weapons go into both Weapons and WeaponsDic (with value 0), and other types
    /// into the list returned by GetFashions.
    /// </summary>
    void OnGainFashion(RecWebBase msg)
    {
        if (msg != null && msg.Result != 0)
        {
            if (msg.Result == -100)
            {
                PGDebug.LogError("已经拥有该神兵");
            }
            else if (msg.Result == -200)
            {
                PGDebug.LogError("神兵币不够");
            }
            else if (msg.Result == -300)
            {
                PGDebug.LogError("金砖不足");
            }else if(msg.Result == -400)
            {
                PGDebug.LogError("皮肤币不足");
            }
            return;
        }
        FashionData fashionData = DataManager.GetFashionDataByFashionId(_reqingGainFashionItemType, _reqingGainFashionId);
        List<int> fashionIds = FashionUtil.GetFashions(_reqingGainFashionItemType);
        if (!fashionIds.Contains(_reqingGainFashionId))
        {
            if (_reqingGainFashionItemType == ItemType.Weapon)
            {
                RecLogin.UserInfo.Weapons.Add(_reqingGainFashionId);
                RecLogin.UserInfo.WeaponsDic.Add(_reqingGainFashionId, 0);
            }
            else
            {
                fashionIds.Add(_reqingGainFashionId);
            }
        }
        // The gain popup opens only when fashion data was found, the request asked for a tip, and
        // GameRunningData's GetFullHeroPop is set.
        if (fashionData != null && _reqingGainFashionTip&& GameRunningData.Instance.GetFullHeroPop)
        {
            HudGetFashion hudGetFashion = HudManager.Instance.OpenHud(HudType.HudGetFashion) as HudGetFashion;
            if (hudGetFashion != null)
            {
                hudGetFashion.SetData(fashionData,_reqingGainFashionItemType , false,null,GameRunningData.Instance.WeaponHecheng);
            }
        }
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.GAIN_FASHION.ToString(), _reqingGainFashionId);

        if(_reqingCostGainFashionValue !=0 )
        {
        	CollectInfoManager.TalkingDataEvent(TalkingDataEvent.FashionShopBuy,fashionData.Name,string.Empty,string.Empty);
        }
        
        SkinData skinData = fashionData as SkinData;
        if (_reqingGainFashionItemType == ItemType.Skin)
        {
            SkinData skin = fashionData as SkinData;
            // A skin with a MoreWeaponId also grants that weapon if it is not already owned,
            // through a free request with no tip. That request overwrites the _reqingGainFashion
            // fields, which is why only locals are used after it.
            if (skin.MoreWeaponId != 0)
            {
                WeaponData weaponData = DataManager.GetFashionDataByFashionId(ItemType.Weapon, skin.MoreWeaponId) as WeaponData;
                if (weaponData != null && !FashionUtil.HasThisFashion(weaponData, ItemType.Weapon))
                {
                    ReqGainFashion(weaponData.Id, ItemType.None, 0, ItemType.Weapon, false);
                }
            }
            Singleton<ProxyFriend>.Instance.ReqSystemGongGao((int)ConstantData.GongGaoType.GONGGAO_TYPE_RARE_SKIN_GET,Instance.NickName,skinData.Name);
        }
        else if(_reqingGainFashionItemType == ItemType.Weapon)
        {
            WeaponData weaponData = fashionData as WeaponData;
            // Weapons are announced only at quality 5, while every gained skin is announced.
            if(weaponData.WeaponQulity==5)
            {
                Singleton<ProxyFriend>.Instance.ReqSystemGongGao((int)ConstantData.GongGaoType.GONGGAO_TYPE_HIDDEN_WEAPON,Instance.NickName,weaponData.Name);
            }
            
        }
        ReqAttackDefenceHealth(false, true);
    }

    /// <summary>
    /// The last draw is cached in the WponLot preference as ids joined by ';'. An empty cache
    /// triggers a new draw. Otherwise the list is rebuilt from the cache, and ids with no gift bag
    /// data are dropped.
    /// </summary>
    public List<GiftBagData> HandleRefreshWeaponLottery()
    {
        string ids = PlayerPrefsUtil.GetString(PlayerPrefsEnum.WponLot.ToString());
        if (string.IsNullOrEmpty(ids))
        {
            return TriggerRefreshWeaponLottery();
        }
        else
        {
            List<GiftBagData> res = new List<GiftBagData>();
            int[] indexs = Util.GetIntArrayFromString(ids, ';');
            for (int i = 0; i < indexs.Length; i++)
            {
                GiftBagData data = DataManager.GiftBagData.GetObject(indexs[i]);
                if (data != null)
                {
                    res.Add(data);
                }
            }
            return res;
        }
    }

    /// <summary>
    /// 刷新神兵抽奖
    /// </summary>
    public List<GiftBagData> TriggerRefreshWeaponLottery()
    {
        // Joins the drawn ids with ';' and no trailing separator, so ids 3, 7 and 9 are stored as
        // "3;7;9". It then saves the string and broadcasts the refresh.
        List<GiftBagData> datas = RefreshWeaponLottery();
        string cur = string.Empty;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas.Count - 1 != i)
            {
                cur += datas[i].Id + ";";
            }
            else
            {
                cur += datas[i].Id;
            }
        }

        PlayerPrefsUtil.SetString(PlayerPrefsEnum.WponLot.ToString(), cur);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_WPON_LOTTERY.ToString());
        return datas;
    }

    /// <summary>
    /// 刷新神兵抽奖
    /// </summary>
    public List<GiftBagData> RefreshWeaponLottery()
    {
        // Sorts the weapon lottery list in place into the blocks [B...][A...][S...] and drops all
        // other levels. Afterwards bFirstIndex is the end of the B block, aFirstIndex the end of
        // the A block and selFrstIndex the end of the S block.
        List<GiftBagData> res = new List<GiftBagData>();
        int bFirstIndex = 0;
        int aFirstIndex = 0;
        int selFrstIndex = 0;
        List<GiftBagData> datas = DataManager.GetGiftBagData(GiftBagType.WeaponLottery);
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].Level == CARD_LEVEL.B)
            {
                // Inserting at a block end at or before i shifts the current element to i+1, and
                // that copy is then removed. Example: [S,B,X,A,B] ends as [B,B,A,S] with ends 2, 3
                // and 4.
                datas.Insert(bFirstIndex, datas[i]);
                datas.RemoveAt(i + 1);
                bFirstIndex += 1;
                aFirstIndex += 1;
                selFrstIndex += 1;
            }
            else if (datas[i].Level == CARD_LEVEL.A)
            {
                datas.Insert(aFirstIndex, datas[i]);
                datas.RemoveAt(i + 1);
                aFirstIndex += 1;
                selFrstIndex += 1;
            }
            else if (datas[i].Level == CARD_LEVEL.S)
            {
                datas.Insert(selFrstIndex, datas[i]);
                datas.RemoveAt(i + 1);
                selFrstIndex += 1;
            }
            else
            {
                datas.RemoveAt(i);
                i -= 1;
            }
        }
        // Random.Range on ints excludes the upper bound, so this picks one S entry.
        int index = UnityEngine.Random.Range(aFirstIndex, selFrstIndex);
        res.Add(datas[index]);
        index = UnityEngine.Random.Range(bFirstIndex, aFirstIndex);
        res.Insert(0, datas[index]);
        // Each first pick in a block is removed and that block's end pulled back by one, so the
        // second pick from the same block is a different entry. The result is ordered B, B, A, A,
        // S, and the draw expects at least two B entries, two A entries and one S entry.
        datas.RemoveAt(index);
        aFirstIndex -= 1;
        index = UnityEngine.Random.Range(bFirstIndex, aFirstIndex);
        res.Insert(0, datas[index]);
        index = UnityEngine.Random.Range(0, bFirstIndex);
        res.Insert(0, datas[index]);
        datas.RemoveAt(index);
        bFirstIndex -= 1;
        index = UnityEngine.Random.Range(0, bFirstIndex);
        res.Insert(0, datas[index]);
        return res;
    }
}
