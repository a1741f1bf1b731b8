/*
 * Shows the adventure level map for one chapter, in normal or hard mode. Init1 restores the mode
 * from saved preferences, then sets both the current and the highest chapter from the chapter of
 * the next level to play. Init caches every level's map position once and then calls UpdateUI.
 * UpdateUI destroys the old level buttons and places one prefab per level of the current chapter
 * at its cached position. It gives each a star value: earned stars, 0 for the next level,
 * otherwise -1. It then refreshes the arrows, title and chapter label. The arrows, GoTo, SetData
 * and the mode switches change the chapter or mode and redraw.
 */
using System.Collections.Generic;
using PG;
using UnityEngine;

public class HudLevelMap : HudBase
{
	public GameObject LeftButton;

	public GameObject RightButton;

	public Transform MapItemsRoot;

	/// <summary>
	/// Holds the chapter id cast to the enum; its name is used in the normal mode label.
	/// </summary>
	private CharpterChineseIndexType _curCharpterIndex;

	public UILabel CharpterText;

	/// <summary>
	/// The chapter shown now. SetData caps it at _maxChapterId, while the arrow handlers change it
	/// by one.
	/// </summary>
	private int _curChapterId = 1;
    /// <summary>
    /// The chapter holding the next level to play in the current mode. It is recomputed whenever
    /// the mode is set.
    /// </summary>
    private int _maxChapterId = 1;

	public string chapterName = "地图";

	private List<NewLevelData> _levelDatas;

	private LevelMapBtnItem mapItem;

	private LevelSystemType _curLevelSystemType;

	public UI2DSprite ModeSprite;

    //存放每个关卡item的位置
	private Dictionary<int, float[]> LevelPosInfo = new Dictionary<int, float[]>(); 

	private string _charpterLittleName = string.Empty;

	public override void Init1()
	{
		base.Init1();
		// A saved value of 0 selects normal mode; any other value selects hard mode.
		int @int = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.LevelSystemTypeMode.ToString(), 0, false, null);
		if (@int == 0)
		{
			this._curLevelSystemType = LevelSystemType.AdventureLevel;
			this.ModeSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Level/NormalMode", true);
		}
		else
		{
			this._curLevelSystemType = LevelSystemType.AdventureLevel_Hard;
			this.ModeSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Level/HardMode", true);
		}
		this.ModeSprite.MakePixelPerfect();
		// The next level id for this mode is looked up in the level table, and its chapter becomes
		// both the highest and the shown chapter.
		this._maxChapterId = Ex.GetObject<NewLevelData>(DataManager.NewLevelData, ProxyUser.Instance.GetNextLevelId(this._curLevelSystemType)).ChapterId;
		this._curChapterId = this._maxChapterId;
		this._charpterLittleName = string.Empty;
	}

	public override void Init()
	{
		base.Init();
		if (this.LevelPosInfo == null)
		{
			this.LevelPosInfo = new Dictionary<int, float[]>();
		}
		// Positions are parsed only while the cache is empty, so reopening the HUD reuses them.
		if (this.LevelPosInfo.Count == 0)
		{
            //存放每个关卡的位置
			foreach (NewLevelData newLevelData in DataManager.NewLevelData)
			{
				// Each MapItemPos is split on ';' into floats, and UpdateUI uses the first two as
				// x and y. The cache is keyed by level id, so a duplicate id in the table would
				// make Add throw.
				float[] floatArrayFromString = Util.GetFloatArrayFromString(newLevelData.MapItemPos, ';');
				this.LevelPosInfo.Add(newLevelData.Id, floatArrayFromString);
			}
		}
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.ON_OPEN_HUDLEVELMAP.ToString());
		this.UpdateUI();
	}

	public void SetData(int chapterId)
	{
		// Clamps only from above. For example, SetData(7) with a highest chapter of 5 shows
		// chapter 5.
		this._curChapterId = ((chapterId <= this._maxChapterId) ? chapterId : this._maxChapterId);
		this.UpdateUI();
	}

	public override void AddListener()
	{
		base.AddListener();
	}

	public override void ReleaseListener()
	{
		base.ReleaseListener();
	}

    //根据当前章节，更新地图里的关卡信息
	public void UpdateUI()
	{
		// Without login data there is no stage progress, so nothing is drawn.
		if (ProxyUser.Instance.RecLogin == null)
		{
			return;
		}
		Dictionary<int, StageProgress> stageDic = ProxyUser.Instance.RecLogin.UserInfo.StageDic;
		// Old buttons are destroyed first, so every call rebuilds the chapter's buttons from
		// scratch.
		TransformExtension.DestroyAllChild(this.MapItemsRoot);
        this._levelDatas = DataManager.GetLevelDatasByChapter(this._curLevelSystemType, this._curChapterId);
        foreach (NewLevelData newLevelData in _levelDatas)
		{
			bool show = false;
			int star = 0;
		    // Cleared stages pass their stored star count and the next level passes 0. Every other
		    // level gets -1, because both remaining branches set that value, so show ends up true
		    // for every level.
		    if (stageDic.ContainsKey(newLevelData.Id))
			{
				show = true;
				star = stageDic[newLevelData.Id].StarCount;
			}
		    else if (ProxyUser.Instance.GetNextLevelId(this._curLevelSystemType) == newLevelData.Id)
			{
				show = true;
				star = 0;
			}
		    else if (!ConfigManager.Instance.UnlockAllLevel)
		    {
		        show = true;
		        star = -1;
		    }
		    else if (ConfigManager.Instance.UnlockAllLevel)
		    {
		        show = true;
		        star = -1;
		    }
			if (show)
			{
				string strLoadPath = string.Empty;

				// The prefab path is built from chapter and level index. For example, chapter 2
				// level 3 loads Map/$2/3 in normal mode or Map_Hard/$2/3 in hard mode.
				if (this._curLevelSystemType == LevelSystemType.AdventureLevel)
				{
					strLoadPath = string.Concat(new object[]
					{
						"Map/$",
						newLevelData.ChapterId,
						"/",
						newLevelData.LevelIndex
					});
				}
				else if (this._curLevelSystemType == LevelSystemType.AdventureLevel_Hard)
				{
					strLoadPath = string.Concat(new object[]
					{
						"Map_Hard/$",
						newLevelData.ChapterId,
						"/",
						newLevelData.LevelIndex
					});
				}
				GameObject original = GameRunningData.Instance.Load<GameObject>(strLoadPath, CacheResType.None);
				this.mapItem = Object.Instantiate(original).GetComponent<LevelMapBtnItem>();
				this.mapItem.transform.parent = this.MapItemsRoot;
				this.mapItem.transform.localScale = Vector3.one;
                //设置每个关卡item的位置
				if (!this.LevelPosInfo.ContainsKey(newLevelData.Id))
				{
					PGDebug.LogError(newLevelData.Id);
                   
				}
				float[] pos = this.LevelPosInfo[newLevelData.Id];
				// When an entry has fewer than two numbers, the prefab keeps its own position.
				if (pos != null && pos.Length >= 2)
				{
					this.mapItem.transform.localPosition = new Vector3(pos[0], pos[1]);
				}
				this.mapItem.SetData(newLevelData, star);
			}
			this.mapItem = null;
		}
		this.UpdateLeftRightBtn();
		// The title comes from the first table entry in this chapter and mode. If none matches,
		// the previous chapterName and little title remain.
		foreach (NewLevelData levelData in DataManager.NewLevelData)
		{
            if (this._curChapterId == levelData.ChapterId && levelData.LevelSystemType == this._curLevelSystemType)
			{
				this.chapterName = levelData.ChapterName;
				this._charpterLittleName = levelData.CharpterLittleTitle;
				break;
			}
		}
		base.HudName = this.chapterName;
		if (this._curLevelSystemType == LevelSystemType.AdventureLevel)
		{
			// Normal mode builds the label from the enum name of the chapter id between the
			// chapter characters; hard mode shows the chapter's little title instead.
			this._curCharpterIndex = (CharpterChineseIndexType)this._curChapterId;
			this.CharpterText.text = "第" + this._curCharpterIndex + "章";
		}
		else
		{
			this.CharpterText.text = this._charpterLittleName;
		}
	    Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
	}

	public void UpdateLeftRightBtn()
	{
		// The left arrow is hidden at chapter 1 or below.
		if (this._curChapterId <= 1)
		{
			this.LeftButton.SetActive(false);
		}
		else
		{
			this.LeftButton.SetActive(true);
		}
		// The right arrow shows while the current chapter is below a limit. Normally the limit is
		// the next level's chapter; with UnlockAllLevel on, it is the chapter of the highest level
		// id in this mode.
		if ((!ConfigManager.Instance.UnlockAllLevel && this._curChapterId < Ex.GetObject<NewLevelData>(DataManager.NewLevelData, ProxyUser.Instance.GetNextLevelId(this._curLevelSystemType)).ChapterId) || (ConfigManager.Instance.UnlockAllLevel && this._curChapterId < Ex.GetObject<NewLevelData>(DataManager.NewLevelData, DataManager.GetMaxLevelId(this._curLevelSystemType)).ChapterId))
		{
			this.RightButton.SetActive(true);
		}
		else
		{
			this.RightButton.SetActive(false);
		}
	}

	public void Invoke_Left()
	{
		// No bound is checked here; UpdateUI hides the left arrow at chapter 1 and the right arrow
		// at the limit.
		this._curChapterId--;
		this.UpdateUI();
	}

	public void Invoke_Right()
	{
		this._curChapterId++;
		this.UpdateUI();
	}

	public override void GoTo(string param)
	{
		base.GoTo(param);
		// Param "100" opens hard mode, but only once the WaiZhuan system is unlocked; any other
		// value is read as a chapter id.
		if (param == "100")
		{
			if (!SystemUtil.IsUnlockSystem(SystemType.WaiZhuan))
			{
				HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.WaiZhuan), 1f, 0f, false, null);
				return;
			}
			// Init fills the position cache when GoTo arrives before the HUD has been initialised.
			if (this.LevelPosInfo == null || this.LevelPosInfo.Count == 0)
			{
				this.Init();
			}
			this.SetType(LevelSystemType.AdventureLevel_Hard);
			HudManager.Instance.CloseHud(HudType.HudHuoDong, false, null, false);
		}
		else
		{
			if (this.LevelPosInfo == null || this.LevelPosInfo.Count == 0)
			{
				this.Init();
			}
			int chapterId = this._maxChapterId;
			// When parsing fails, chapterId is set to 0, which then falls back to the highest chapter.
			int.TryParse(param, out chapterId);
			// Also catches zero or negative input; for example, "-2" shows the highest chapter.
			if (chapterId <= 0)
			{
				chapterId = this._maxChapterId;
			}
			this.SetData(chapterId);
		}
	}

	public void Invoke_ChangeMode()
	{
		if (!SystemUtil.IsUnlockSystem(SystemType.WaiZhuan))
		{
			HudTips.Instance.PlayTip(SystemUtil.GetLockTip(SystemType.WaiZhuan), 1f, 0f, false, null);
			return;
		}
		// Toggles between the two modes, which is reached only after the WaiZhuan unlock check
		// passes.
		if (this._curLevelSystemType == LevelSystemType.AdventureLevel)
		{
			this.GotoMode(LevelSystemType.AdventureLevel_Hard);
		}
		else if (this._curLevelSystemType == LevelSystemType.AdventureLevel_Hard)
		{
			this.GotoMode(LevelSystemType.AdventureLevel);
		}
	}

	public void GotoMode(LevelSystemType levelSysType)
	{
		string spriteStrResourcesPath = string.Empty;
		int value = 0;
		// The mode is saved as 0 for normal and 1 for hard, so Init1 restores it on the next
		// opening.
		if (levelSysType == LevelSystemType.AdventureLevel)
		{
			spriteStrResourcesPath = ResourceType.Textures + "/$Level/NormalMode";
			value = 0;
		}
		else if (levelSysType == LevelSystemType.AdventureLevel_Hard)
		{
			spriteStrResourcesPath = ResourceType.Textures + "/$Level/HardMode";
			value = 1;
		}
		this._curLevelSystemType = levelSysType;
		this.ModeSprite.sprite2D = Common.GetSpriteFromResources(spriteStrResourcesPath, true);
		this.ModeSprite.MakePixelPerfect();
		PlayerPrefsUtil.SetInt(PlayerPrefsEnum.LevelSystemTypeMode.ToString(), value, false);
		this._maxChapterId = Ex.GetObject<NewLevelData>(DataManager.NewLevelData, ProxyUser.Instance.GetNextLevelId(this._curLevelSystemType)).ChapterId;
		// SetData assigns the chapter again and calls UpdateUI to redraw.
		this._curChapterId = this._maxChapterId;
		this.SetData(this._maxChapterId);
	}

	public void SetType(LevelSystemType levelSystemType)
	{
		// Works like GotoMode but sets the sprite and saved preference inside each branch; other
		// modes leave both unchanged.
		this._curLevelSystemType = levelSystemType;
		if (this._curLevelSystemType == LevelSystemType.AdventureLevel_Hard)
		{
			this.ModeSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Level/HardMode", true);
			this.ModeSprite.MakePixelPerfect();
			PlayerPrefsUtil.SetInt(PlayerPrefsEnum.LevelSystemTypeMode.ToString(), 1, false);
		}
		else if (this._curLevelSystemType == LevelSystemType.AdventureLevel)
		{
			this.ModeSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Level/NormalMode", true);
			this.ModeSprite.MakePixelPerfect();
			PlayerPrefsUtil.SetInt(PlayerPrefsEnum.LevelSystemTypeMode.ToString(), 0, false);
		}
		this._maxChapterId = Ex.GetObject<NewLevelData>(DataManager.NewLevelData, ProxyUser.Instance.GetNextLevelId(this._curLevelSystemType)).ChapterId;
        this._curChapterId = this._maxChapterId;
        this.SetData(this._maxChapterId);
	}
}
