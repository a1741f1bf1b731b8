/*
 * Plays background music and one-shot sound effects for the whole game through a single persistent
 * object. Instance builds that object on first use, and Awake keeps the first copy and destroys
 * any other. Music runs on the looped AudioSource cached in Awake, and PlayMusic, PlayMusicClip
 * and FadeAudio handle clip swaps and fades. Volume changes go through UpdateMusicVolume, which
 * persists the value in GameStaticData. Effects are loaded once into a static clip cache and
 * played through NGUITools; PlaySound throttles repeats per path, while PlaySoundOnlyOne shares
 * one playback window across all paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PG;

public class AudioManager : MonoBehaviour
{
	#region--------------------critical value---------------


	//////////////////这一段是路径和声音的初始化！按钮按下的声音//////////////////////////////
	public static string BackFilePath = "Sounds/UI/Common/Back";
	public static string SelectFilePath = "Sounds/UI/Common/Select";
	public static string SelectFilePath_1 = "Sounds/UI/Common/Button/Select";

	public static string GainCoinsFilePath = "Sounds/UI/Shop/GainGems";
	public static string GainGoldFilePath = "Sounds/UI/Shop/GainGold";
	public static string SpendCoinFilePath = "Sounds/SpendCoins";
	public static string SpendGoldFilePath = "Sounds/UI/Shop/GainGold";
	public static string PowerAddFilePath = "Sounds/PowerAdd";
	public static string GoFilePath = "Sounds/Go";

	//////////////////////////////////////////////////////////////
	public static string LogoBgMusicFilePath = "Sounds/RoyalDuel/RoyalDuelBgMusic";

	public static string ErroTipsPath = "Sounds/UI/Common/Button/Erro";

    public static string UpgradePath = "Sounds/UI/Common/Window/UpgradeSuccess";
   
    public static string YiJianUpgradePath = "Sounds/UI/Common/Window/YiJianUpgradeSuccess";
    
    public static string StepPath = "Sounds/UI/Common/Window/StepSuccess";
    
    public static string YiJianStepPath = "Sounds/UI/Common/Window/YiJianStepSuccess";

    public static string DefeatedPath = "Sounds/UI/Common/Window/Defeated";
  
    public static string VictoryPath = "Sounds/UI/Common/Window/Victory";
   
    public static string GetItemPath = "Sounds/UI/Common/Window/GetItem";
    
    public static string ResourcesCoinsArwardPath = "Sounds/UI/Common/Window/ResourcesCoinsAward";
   
    public static string ResourcesExpArwardPath = "Sounds/UI/Common/Window/ResourcesExpAward";
   
    public static string AdsorbCoinPath = "Sounds/UI/Common/AdsorbCoin";

	public static string DeadBreakPath = "Sounds/Zombies/StartChast/SD/Dead";

    public static string ShuangXiuPath = "Sounds/UI/Common/Button/ShuangXiu";
    
    public static string OneKeyShuangXiuPath = "Sounds/UI/Common/Button/OneKeyShuangXiu";

    public static string PvpRoundOverPath = "Sounds/UI/Common/WinOneRound";

    public static string CountDownPath = "Sounds/UI/Common/CountDown";

	public static string ChangePlayerPath = "Sounds/UI/Common/ChangeWeapon";

	public static string AddHealthPath = "Sounds/UI/Common/EquipRole";

	public static string RefreshItemPath = "Sounds/UI/Common/RefreshShopItem";

	public static string MopCompletePath = "Sounds/UI/Common/MopComplete";

	public static string ChouJiangingPath = "Sounds/UI/Common/ding";

    public static string PlayerUpgradeLvPath = "Sounds/UI/Common/LvUpgrade";

    public static string HunShiXiangQianPath = "Sounds/UI/Common/HunShiXiangQian";

    public static string HunShiUnpickPath = "Sounds/UI/Common/HunShiUnpick";

    public static string HunShiHeChengPath = "Sounds/UI/Common/HunShiHeCheng";

    public static string CaveRushPoBi = "Sounds/CaveRush/PoBi";

    public static string CaveRushHuiXue = "Sounds/CaveRush/HuiXue";

    public static string CaveRushKouXue = "Sounds/CaveRush/KouXue";

    public static string CaveRushRuKou = "Sounds/CaveRush/RuKou";

    public static string CaveRushJiaoBu = "Sounds/CaveRush/JiaoBu";

    public static string CaveRushSaoDanDa_1 = "Sounds/CaveRush/SaoDangDa_1";

    public static string CaveRushSaoDanDa_2 = "Sounds/CaveRush/SaoDangDa_2";

    public static string CaveRushQiangDi = "Sounds/CaveRush/QiangDi";

    public static string CaveRushSelect = "Sounds/CaveRush/Select";
    
	public static string SiChePath = "Sounds/UI/SiChe";


	/** 单刷奖励界面宝箱开声音路径 */
	public static string TreasureRewardNormal = "Sounds/UI/Common/Window/OpenGift_1";

	/** 连刷奖励界面宝箱开声音路径 */
	public static string TreasureRewardAdvance = "Sounds/UI/Common/Window/OpenGift_2";

    #region 装备声音

	/** 精炼声音路径 */
	public static string AccessoryRefine = "Sounds/Accessory/Refine";

	/** 精炼成功声音路径 */
	public static string AccessoryRefineSuccess = "Sounds/Accessory/RefineSuccess";

	/** 合成声音路径 */
	public static string AccessorySynthesis = "Sounds/Accessory/Synthesis";

	/** 熔炼声音路径 */
	public static string AccessorySmelt = "Sounds/Accessory/Smelt";

	/** 重生声音路径 */
	public static string AccessoryReborn = "Sounds/Accessory/Reborn";

	/** 换装声音路径 */
	public static string AccessoryEquip = "Sounds/Accessory/Equip";

	/** 卸载声音路径 */
	public static string AccessoryUnEquip = "Sounds/Accessory/UnEquip";

	/** 碎片拆解声音路径 */
	public static string AccessoryFragmentSell = "Sounds/Accessory/FragmentSell";

	/** 淬炼声音路径 */
	public static string AccessoryQuench = "Sounds/Accessory/Quench";

	/** 取消保存淬炼声音路径 */
	public static string AccessoryQuenchCancel = "Sounds/Accessory/QuenchCancel";

	/** 保存淬炼声音路径 */
	public static string AccessoryAwake = "Sounds/Accessory/Awake";

	/** 觉醒声音路径 */
	public static string AccessoryAwakeProcess = "Sounds/Accessory/Awake_Process";

	/** 觉醒升阶声音路径 */
	public static string AccessoryAwakeUp = "Sounds/Accessory/Awake_Up";
    #endregion

    #region 摇钱树 声音
	/** 单抽声音路径 */
	public static string ShakeTreeOne = "Sounds/ShockTree/OneShock";
	/** 十抽声音路径 */
	public static string ShakeTreeTen = "Sounds/ShockTree/TenShock";
    #endregion


	public static string FastBattleWin = "Sounds/RoyalDuel/QuickWin";
	public static string FastBattleLose = "Sounds/RoyalDuel/QucikLose";

	public static string RoyalDuelBgMusicFilePath = "Sounds/RoyalDuel/RoyalDuelBgMusic";

	/// <summary>
	/// Sixteen battle-music paths drawn from five tracks, so several indexes resolve to the same
	/// clip.
	/// </summary>
	public static string[] BattleBgMusicFilePath = new string[] {
		"Music/Battle2",
		"Music/Battle1",
		"Music/Battle2",
		"Music/Battle3",
		"Music/Battle4",
		"Music/Battle5",
		"Music/Battle1",
		"Music/Battle2",
		"Music/Battle3",
		"Music/Battle4",
		"Music/Battle5",
		"Music/Battle1",
		"Music/Battle2",
		"Music/Battle3",
		"Music/Battle4",
		"Music/Battle5"
	};

	#endregion
	
	/// <summary>
	/// When true, both path-based effect players return at once, and music is not affected. Start
	/// resets it to false.
	/// </summary>
	public static bool MuteFlag = false;

	/// <summary>
	/// Path of the clip last assigned to the music source. setAudio compares against it so the same
	/// track is not loaded again.
	/// </summary>
	public string currMusicPath = string.Empty;
	
	/// <summary>
	/// Set only in Awake by the first instance, and returned by Instance.
	/// </summary>
	private static AudioManager m_pIns = null;
	
	/// <summary>
	/// 声音剪辑池 只是路径和AudioClip对象的对应 并没有真正的播放
	/// </summary>

	private static Dictionary<string, AudioClip> AudioClipPool = new Dictionary<string, AudioClip>();

	/// <summary>
	/// Time.time of the last accepted PlaySound call for each path, used to drop repeats that
	/// arrive within the interval.
	/// </summary>
	private static Dictionary<string, float> LastSameSoundPlayTime = new Dictionary<string, float>();

	#region---concerning sound controlling
	
	/// <summary>
	/// Path last started by PlaySoundOnlyOne, checked so the same effect is not restarted while it
	/// is still playing.
	/// </summary>
	private static string SoundPath;
	
	/// <summary>
	/// Set by PlaySoundOnlyOne and cleared by Update once Time.time passes SoundPlayEndTime, not
	/// when the clip actually finishes.
	/// </summary>
	private static bool _isPlayingSound;
	
	public static bool IsPlayingSound {
		get {
			return _isPlayingSound;
		}
	}
	
	/// <summary>
	/// End of the current PlaySoundOnlyOne window: start time plus the interval.
	/// </summary>
	private static float SoundPlayEndTime = 0.0f;
	
	
	#endregion
	
	/// <summary>
	/// The music source. It is the AudioSource found on this object in Awake, and every music
	/// method assumes it is set.
	/// </summary>
	private AudioSource _audioSource;
	
	/// <summary>
	/// Source returned by the most recent effect played through either path-based method, so the
	/// isPlaying checks in PlaySoundOnlyOne look at whatever played last.
	/// </summary>
	private static AudioSource _soundAudioSource;
	
	public static AudioSource SoundAudioSource {
		get {
			return _soundAudioSource;
		}
	}
	
	#region---duplication
	/// <summary>
	/// On first read, builds a GameObject named Sound with a looped, non-autoplaying AudioSource
	/// and attaches this component to it.
	/// </summary>
	public static AudioManager Instance {
		get {
			if (m_pIns == null) {
				GameObject pInsGO = new GameObject();
			
				pInsGO.name = "Sound";
			
				// The AudioSource must exist before the manager is added, because Awake looks it
				// up with GetComponent.
				AudioSource source = NGUITools.AddMissingComponent<AudioSource>(pInsGO);
			
				source.loop = true;
				source.playOnAwake = false;
				source.bypassReverbZones = true;
				
				// Adding the component runs Awake right away, which assigns m_pIns, so later reads
				// return the same object.
				return NGUITools.AddMissingComponent<AudioManager>(pInsGO);
			}
			
			return m_pIns;
		}
	}

    void Awake()
    {
        // Any second manager destroys its own object, so only the first one survives scene
        // changes.
        if (m_pIns != null)
        {
            if (m_pIns != this)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            m_pIns = this;
            DontDestroyOnLoad(gameObject);

            _audioSource = GetComponent<AudioSource>();
        }
    }
	
	#endregion
	
	// Use this for initialization
	void Start() {
			
			MuteFlag = false;

			// A result of 0 silences music and effects, and 1 turns both fully on. Any other value
			// leaves the stored volumes as they are.
			if (CallJavaManager.Instance.isMusicOn() == 0) {
					UpdateMusicVolume (0.0f);
					UpdateSoundVolum (0.0f);
			} else if (CallJavaManager.Instance.isMusicOn() == 1) {
					UpdateMusicVolume (1.0f);
					UpdateSoundVolum (1.0f);
			}

			// Applies the persisted music volume, which the calls above may just have changed.
			_audioSource.volume = GameStaticData.Instance.musicVolume;

	}
	
	// Update is called once per frame
	void Update() {
		
			// Clears the PlaySoundOnlyOne flag once its window has passed.
			if (Time.time > SoundPlayEndTime) {
				_isPlayingSound = false;
			}
		
	}
	
	/// <summary>
	/// 更新声音音量
	/// </summary>
	/// <param name='_volume'>
	/// _volume 音量大小0为无声音
	/// </param>
	public void UpdateMusicVolume(float _volume) {
			// Stored first so that PlayMusic, called below, reads the new value in its volume
			// check.
			GameStaticData.Instance.musicVolume = _volume;

			if(null == _audioSource) {
					return;
			}

			// Above 0.5 the music runs: with no clip yet the default track starts, otherwise the
			// paused one resumes. At 0.5 or below the music is paused, though the source volume is
			// still set to the given value.
			if(_volume > 0.5f) {
					if(_audioSource.clip == null) {
						PlayMusic (LogoBgMusicFilePath, 0.0f);
					} else {
						PauseMusic(false);
					}
			} else {
					PauseMusic(true);
			}
		
			_audioSource.volume = _volume;
	}
      
	/// <summary>
	/// 更新声音大小
	/// </summary>
	/// <param name="_volume"></param>
	public void UpdateSoundVolum(float _volume) {
        GameStaticData.Instance.soundVolume = _volume;

		// Effects played through NGUITools use this global volume, so 0 silences them while music
		// keeps its own volume.
		NGUITools.soundVolume = _volume;
	}



	/// <summary>
	/// 播放延迟时间的声音
	/// </summary>
	/// <param name="filePath">声音文件路径</param>
	/// <param name="dealyTime">播放时间延迟时间秒为单位</param>
	/// <param name="Interval">声音间隔,默认0.1秒</param>
	public void PlaySoundDealyTime(string filePath, float dealyTime, float Interval = 0.1f)
	{
		// The coroutine runs on this component, so the delayed sound is lost if the object is
		// disabled or destroyed before the delay ends.
		StartCoroutine(PlaySoundForDealyTime(filePath, dealyTime, Interval));
	}

	private IEnumerator PlaySoundForDealyTime(string filePath, float dealyTime, float Interval)
	{
		// Waits in scaled time, so the delay stretches or stalls with Time.timeScale.
		yield return new WaitForSeconds(dealyTime);
		PlaySound (filePath, Interval);
	}


	/// <summary>
	/// 播放声音
	/// </summary>
	/// <param name="filePath">声音文件路径</param>
	/// <param name="Interval">声音间隔,默认0.1秒</param>
	public static void PlaySound(string filePath, float Interval = 0.1f,float volume = 1f)
	{
		if (MuteFlag) {
			return;
		}

		if (string.IsNullOrEmpty (filePath)) {
			return;
		}
		
		AudioClip sound = null;
		
		// The first request for a path loads the clip and caches it. The throttle check is skipped
		// because no earlier play time exists yet.
		if (!AudioClipPool.TryGetValue (filePath, out sound)) {
			sound = GameRunningData.Instance.Load (filePath) as AudioClip;
			AudioClipPool[filePath] = sound;
		} 
		
        else if (LastSameSoundPlayTime.ContainsKey (filePath)) {           

			// Drops a repeat that arrives too soon. With Interval 0.1 and a play at 5.00 s, a call
			// at 5.05 s is dropped because 0.1 > 0.05. A call at 5.12 s passes, and its old entry
			// is removed so the Add below can record 5.12.
			if (Interval > Time.time - LastSameSoundPlayTime[filePath]) { 
							return;
					} else {
							LastSameSoundPlayTime.Remove (filePath);
					}
		}

		// Recorded before playing, so the throttle counts from the request itself.
		LastSameSoundPlayTime.Add (filePath, Time.time);
       
		PlaySound (sound,volume);
	}

	public static void PlaySoundOnlyOne(string filePath, float Interval = 0.1f, float volume = 1f)
	{
		if (MuteFlag) {
			return;
		}
		
		if (string.IsNullOrEmpty (filePath)) {
			return;
		}

		// A repeat of the same path is ignored while its source is still playing, whatever the
		// interval.
		if (filePath == SoundPath && _soundAudioSource != null && _soundAudioSource.isPlaying) {
			return;
		}

		// Any other path is ignored too until the window ends, as long as the last effect is still
		// playing. With Interval 0.1 started at 3.00 s, a call at 3.05 s is dropped while audio
		// plays, and a call at 3.11 s proceeds.
		if (Time.time < SoundPlayEndTime && _soundAudioSource != null && _soundAudioSource.isPlaying) {
				return;
		}

		AudioClip sound = null;

		if (!AudioClipPool.TryGetValue (filePath, out sound)) {
			sound = GameRunningData.Instance.Load (filePath) as AudioClip;
			AudioClipPool[filePath] = sound;
		}

		SoundPlayEndTime = Time.time + Interval;
		SoundPath = filePath;

		PlaySound (sound, volume);

		_isPlayingSound = true;

    }

    /// <summary>
    /// 播放声音文件
    /// </summary>
    /// <param name="clip">声音剪辑.</param>
    /// <param name="volume">音量大小.</param>
    public static void PlaySound(AudioClip clip ,float volume = 1f)
    {
        if (null == clip)
        {
            return;
        }

        // NGUITools applies its global sound volume. The returned source is kept for the isPlaying
        // checks in PlaySoundOnlyOne.
        _soundAudioSource = NGUITools.PlaySound(clip, volume);
    }

	/// <summary>
	/// Pauses or resumes the music source, acting only when its playing state differs from the
	/// request.
	/// </summary>
	public void PauseMusic(bool pause) {
			if(pause) {
				if (_audioSource.isPlaying) {
					_audioSource.Pause ();
				}
			} else {
				if (!_audioSource.isPlaying) {
					_audioSource.Play ();
				}	
			}
	}

	private void setAudio (string filePath) {
			// Loads a clip only when the path changes. The same path keeps the current clip, so
			// playback continues with the existing one.
			if (!currMusicPath.Equals (filePath)) {
				AudioClip clip = GameRunningData.Instance.Load (filePath) as AudioClip;

				_audioSource.clip = clip;
			}

			currMusicPath = filePath;
	}


	/// <summary>
	/// 更改背景音乐
	/// </summary>
	/// <param name="filePath">音乐资源文件path.</param>
	/// <param name="musicFadeOutTime">改变音乐前一首音乐淡出时间/s.</param>
	public void PlayMusic (string filePath, float musicFadeOutTime = 0.0f) {

			// Below 0.5 the track is only swapped in, not played. UpdateMusicVolume later resumes
			// it through PauseMusic.
			if(GameStaticData.Instance.musicVolume < 0.5f) {
					setAudio(filePath);
					return;
			}

			// Fade times under 0.1 s switch tracks at once at full volume. This cutoff also means
			// FadeAudio always gets at least 0.1 s, so its speed calculation never divides by
			// zero.
			if (musicFadeOutTime < 0.1f) {
					setAudio (filePath);
					_audioSource.volume = 1.0f;
					if (!_audioSource.isPlaying) {
						_audioSource.Play ();
					}
			} else {
					if (_audioSource.isPlaying) {
							// Fades the current track out over the fade time, then PlayMusicClip
							// fades the new one in over the same time. A 1 s fade therefore takes
							// about 2 s in total.
							StartCoroutine (FadeAudio (0.0f, musicFadeOutTime, () => {
									PlayMusicClip (filePath, musicFadeOutTime);
							}));
					} else {
							PlayMusicClip (filePath, musicFadeOutTime);
					}
			}
	}

	private void PlayMusicClip (string filePath, float musicFadeOutTime) {
			setAudio (filePath);

			// Starts at silence so FadeAudio can raise it to 1.
			_audioSource.volume = 0.0f;
			_audioSource.Play ();
			_audioSource.loop = true;
			StartCoroutine (FadeAudio (1.0f, musicFadeOutTime));
	}

	private IEnumerator FadeAudio (float volumeTo, float time, System.Action callback = null) {
			// Volume change per second. Fading from 1 to 0 over 0.5 s gives -2, so a 0.02 s frame
			// lowers the volume by 0.04.
			float speed = (volumeTo - _audioSource.volume) / time;
			// When the time scale is 0, the loop ends at once and the volume jumps straight to the
			// target.
			while (time > 0.0f && Time.timeScale != 0.0f) {
					_audioSource.volume += speed * Time.deltaTime;
					yield return new WaitForFixedUpdate ();
					time -= Time.deltaTime;
			}
			// Snaps to the target to cover rounding and an early exit, then runs the follow-up
			// action, such as starting the next clip.
			_audioSource.volume = volumeTo;
			if (callback != null) {
					callback ();
			}
	}
}
