/*
 * Drives one scene camera's effects: prioritised screen shakes through two shake components,
 * slow-motion zoom, scripted moves, a two-phase zoom-in "feature" sequence and CameraFilterPack
 * image filters. Other code reaches it through the static Instance set in Awake. Scripted moves
 * and the feature sequence disable CameraFollower while DOTween tweens drive its position and the
 * orthographic size. Completion callbacks then re-enable it. Timed filters are switched off by
 * GameRunningData timers, with at most one timer per filter type kept in a dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class CameraManager : MonoBehaviour
{	
	public Camera Camera;
	public CameraFollower CameraFollower;
	public CameraShakeZoom CameraShakeZoom;
	public CameraShakeZoom2 CameraShakeZoom2;

	public static CameraManager Instance;

	/// <summary>
	/// Priority of the shake last started on CameraShakeZoom. While that shake still plays, a
	/// request with a lower priority is ignored.
	/// </summary>
	private int _endYouXianLv; //带结束时间的相机震动优先级

	/// <summary>
	/// Same priority rule for CameraShakeZoom2, checked against its Shakeing flag.
	/// </summary>
	private int _endYouXianLv2; //带结束时间的相机震动优先级

	//相机演出
	private float _orthographicSize = 2.4f;
	/// <summary>
	/// Follower local position saved by CameraDirectorMove. Every call overwrites it, including the
	/// return move started by StopCameraDirectorMove.
	/// </summary>
	private Vector3 _cameraDirectorOldPos;
	private Tweener _sizeTweener;
	/// <summary>
	/// Interpolated size written by ChangeCurValue and copied to the camera by UpdateDisplay on
	/// each tween update.
	/// </summary>
	private float _tweenValue;

	//相机拉近
	private bool _featureing;
	/// <summary>
	/// Feature settings are copied from the TriggerCameraFeature arguments so the chained tween
	/// callbacks can read them after the first phase ends.
	/// </summary>
	private float _oldFeatureValue;
	private float _endFeatureValue = 1.5f;
	private float _featureDuration = 0.5f;
	private float _featureWaitTime = 0.5f;
	private float _featureOverTime = 0.5f;
	private float _curFeatureValue;
	private Vector3 _oldFeaturePos;
	private TweenCallback _enterCallBack;
	private TweenCallback _waitCallBack;
	private TweenCallback _featureEndCallback;
	public PanelEffect FeaturePos;

	//相机滤镜
	public CameraFilterPack_Color_Invert ColorInvert;
	public CameraFilterPack_Distortion_ShockWave2 DistortionShockWave;
	public CameraFilterPack_Blur_Radial_Fast BlurRadial;
	public CameraFilterPack_Colors_Adjust_PreFilters PreFilters;
	/// <summary>
	/// Maps each filter type to the id of its pending auto-disable timer, so a new timed activation
	/// can cancel the old timer first.
	/// </summary>
	private Dictionary<CameraFilterType, int> _indexs = new Dictionary<CameraFilterType, int>();

	private int _tempIndex;
	private CameraFilterType _cameraFilter;
	protected Array _filterArr;

	#region 属性
	public float OrthographicSize
	{
		get
		{
			return _orthographicSize;
		}
	}
	#endregion

	void Awake () 
	{
		Instance = this;
	}

	/// <summary>
	/// set the camera's orthographic size
	/// </summary>
	public void SetOrthographicSize(float size)
	{
		_orthographicSize = size;
		// Both shake components are re-initialised with the new size before the camera itself is
		// set.
		CameraShakeZoom.Init(_orthographicSize);
		CameraShakeZoom2.Init(_orthographicSize);
		Camera.orthographicSize = _orthographicSize;
	}

	#region 抖屏
	/// <summary>
	/// shake camera
	/// </summary>
	/// <param name="amplitudeX,amplitudeY">colide value</param>
	/// <param name="duration">time per shake</param>
	/// <param name="times">the number to shake</param>
	public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp, int youXianLv = 1)
	{
		// Example: a running shake of priority 3 blocks a request of priority 2, but a request of
		// 3 or higher proceeds because the comparison is strict.
		if (CameraShakeZoom.IsPlaying && _endYouXianLv > youXianLv)
		{
			return;
		}

		// A request that gets through ends the current shake first. The priority is then reset and
		// overwritten below.
		if (CameraShakeZoom.Shaking)
		{
			CameraShakeZoom.End();
			_endYouXianLv = 1;
		}

		CameraShakeZoom.ShakeScreen(amplitudeX, amplitudeY, duration, times, damp);
		_endYouXianLv = youXianLv;
	}

	/// <summary>
	/// shake camera
	/// </summary>
	/// <param name="amplitudeX,amplitudeY">colide value</param>
	/// <param name="duration">time per shake</param>
	/// <param name="times">the number to shake</param>
	public void ShakeScreen2(float amplitudeX, float amplitudeY, float duration, int times, bool isFixed = true, ShakeType shakeType = ShakeType.ShakePosition, int youXianLv = 1)
	{
		if (CameraShakeZoom2.Shakeing && _endYouXianLv2 > youXianLv)
		{
			return;
		}

		if (CameraShakeZoom2.Shakeing)
		{
			CameraShakeZoom2.End();
			_endYouXianLv2 = 1;
		}

		CameraShakeZoom2.ShakeScreen(amplitudeX, amplitudeY, duration, times, isFixed, shakeType);
		_endYouXianLv2 = youXianLv;
	}

	/// <summary>
	/// shake camera(random value between two value)
	/// </summary>
	/// <param name="amplitudeX,amplitudeY">colide value</param>
	/// <param name="duration">time per shake</param>
	/// <param name="times">the number to shake</param>
	public void ShakeScreenRandom(Vector2 amplitudeX, Vector2 amplitudeY, Vector2 duration, Vector2 times, bool damp)
	{		
		// This skips the priority check and leaves _endYouXianLv unchanged. The integer
		// Random.Range excludes the upper bound, so times (2,5) gives 2, 3 or 4 shakes.
		CameraShakeZoom.ShakeScreen(UnityEngine.Random.Range(amplitudeX.x, amplitudeX.y), 
			UnityEngine.Random.Range(amplitudeY.x, amplitudeY.y), 
			UnityEngine.Random.Range(duration.x, duration.y), 
			UnityEngine.Random.Range((int)times.x, (int)times.y), damp);
	}
	#endregion

	/// <summary>
	/// slow camera and zoom in roles
	/// </summary>
	public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration, float stay = 0, bool ignoreCamRange = false)
	{
		CameraShakeZoom.SlowAndZoomIn(timeScale, center, zoom, duration, stay, ignoreCamRange);
	}

	/// <summary>
	/// set camera following range
	/// </summary>
	public void SetRangeX(Vector2 rangeVec)
	{
		CameraFollower.SetRange(rangeVec);
	}

	/// <summary>
	/// camera directory move
	/// </summary>
	/// <param name="movePos">local position</param>
	/// <param name="size">not -99</param>
	public void CameraDirectorMove(Vector3 movePos, float size, float duration, TweenCallback callback)
	{
		_cameraDirectorOldPos = CameraFollower.transform.localPosition;
		// The follower is disabled and its tweens killed so only the scripted tween moves the
		// transform. It stays disabled until a callback, such as the one passed by
		// StopCameraDirectorMove, turns it back on.
		CameraFollower.enabled = false;
		CameraFollower.transform.DOKill();

		if (callback != null)
		{
			CameraFollower.transform.DOLocalMove(movePos, duration).OnComplete(callback);
		}
		else
		{
			CameraFollower.transform.DOLocalMove(movePos, duration);
		}

		// -99 means keep the current size. A size equal to the current one also skips the tween.
		if (size != -99 && size != Camera.orthographicSize)
		{
			_tweenValue = Camera.orthographicSize;
			// The tween writes into _tweenValue through ChangeCurValue, and UpdateDisplay applies
			// it to the camera, linearly over the same duration as the move.
			_sizeTweener = DOTween.To(ChangeCurValue, Camera.orthographicSize, size, duration).SetEase(Ease.Linear).OnUpdate(UpdateDisplay);
		}
	}

	public void ChangeCurValue(float value)
	{
		_tweenValue = value;
	}

	void UpdateDisplay()
	{
		Camera.orthographicSize = _tweenValue;
	}

	/// <summary>
	/// stop camera directory move
	/// </summary>
	public void StopCameraDirectorMove()
	{
		// Returns over 0.5 seconds to the saved position and to the base size _orthographicSize,
		// not to the size held before the move, then re-enables the follower.
		CameraDirectorMove(_cameraDirectorOldPos, _orthographicSize, 0.5f, () => { CameraFollower.enabled = true;});
	}

	/// <summary>
	/// trigger camera feature to effect pickup
	/// </summary>
	/// <param name="triggerPos">is just move vertical position</param>
	/// <param name="featureValue">trigger to feature value</param>
	/// <param name="duration">enter duration</param>
	/// <param name="featureWaitTime">wait time</param>
	/// <param name="overTime">current feature value trigger to original value spend times</param>
	public void TriggerCameraFeature(bool triggerPos, float featureValue = 1.5f, float duration = 0.5f, float featureWaitTime = 0.5f, float overTime = 0.5f,
	                                 TweenCallback enterCallBack = null, TweenCallback waitingEndCallBack = null, TweenCallback endCallBack = null)
	{
		// The starting size and position are captured so CameraFeatureOver can tween back to them.
		CameraFollower.enabled = false;
		_oldFeatureValue = Camera.orthographicSize;
		_oldFeaturePos = CameraFollower.transform.localPosition;
		_endFeatureValue = featureValue;
		_featureDuration = duration;
		_featureWaitTime = featureWaitTime;
		_featureOverTime = overTime;
		_enterCallBack = enterCallBack;
		_waitCallBack = waitingEndCallBack;
		_featureEndCallback = endCallBack;

		ChangeFeatureValue(_oldFeatureValue);
		// Phase one tweens the size from its current value to featureValue, for example 2.4 to 1.5
		// over 0.5 s. On completion, CameraFeatureOver starts phase two.
		DOTween.To(ChangeFeatureValue, _oldFeatureValue, _endFeatureValue, _featureDuration)
			.OnUpdate(UpdateFeatureDisplay).OnComplete(CameraFeatureOver);

		// Optionally slides the follower horizontally to the role's middle x over the enter
		// duration, keeping its y and z.
		if (triggerPos)
		{
			FeaturePos.Trans = CameraFollower.transform;
			FeaturePos.StartPosition = FeaturePos.Trans.position;
			FeaturePos.EndPosition = new Vector3(CharacterManager.Instance.Role.GetMiddlePosition2D().x, FeaturePos.Trans.position.y, FeaturePos.Trans.position.z);
			FeaturePos.PositionDuration = _featureDuration;
			FeaturePos.Do(0f, false, null, true, false);
		}
	}

	public void ChangeFeatureValue(float value)
	{
		_curFeatureValue = value;
	}

	public void UpdateFeatureDisplay()
	{
		Camera.orthographicSize = _curFeatureValue;
	}

	/// <summary>
	/// Phase two fires the enter callback once. After _featureWaitTime, it tweens the size back to
	/// the saved value while FeaturePos moves the follower back with the same delay and duration.
	/// WaitingEndCallBack runs when the delayed tween starts, and FeatureEndCallback runs when it
	/// finishes.
	/// </summary>
	public void CameraFeatureOver()
	{
		if (_enterCallBack != null)
		{
			_enterCallBack();
			_enterCallBack = null;
		}

		ChangeFeatureValue(_endFeatureValue);
		DOTween.To(ChangeFeatureValue, _endFeatureValue, _oldFeatureValue, _featureOverTime).OnStart(WaitingEndCallBack).OnUpdate(UpdateFeatureDisplay)
			.OnComplete(FeatureEndCallback).SetDelay(_featureWaitTime);

		FeaturePos.Trans = CameraFollower.transform;
		FeaturePos.StartPosition = FeaturePos.Trans.position;
		FeaturePos.EndPosition = _oldFeaturePos;
		FeaturePos.PositionDuration = _featureOverTime;
		FeaturePos.Do(_featureWaitTime, false, null, true, false);
	}

	public void WaitingEndCallBack()
	{
		// Each stored callback is cleared after it runs, so it fires at most once per trigger.
		if (_waitCallBack != null)
		{
			_waitCallBack();
			_waitCallBack = null;
		}
	}

	public void FeatureEndCallback()
	{
		if (_featureEndCallback != null)
		{
			_featureEndCallback();
			_featureEndCallback = null;
		}
		
		// Re-enabling the follower ends the feature sequence and hands the camera back to normal
		// following.
		CameraFollower.enabled = true;
	}
	
	/// <summary>
	/// set camera filter
	/// </summary>
	public void SetCameraFilter(CameraFilterType type, bool active, float activeTime = -1f)//type:0reverse, 1wave
	{
		// Nothing changes, and no timer is scheduled, while the PreFilters component is disabled.
		if (!PreFilters.enabled) return;
		
		if (type == CameraFilterType.Invert)
		{
			if (!ColorInvert.enabled.Equals(active))
			{
				ColorInvert.enabled = active;
			}
		}
		else if (type == CameraFilterType.Wave)
		{
			if (!DistortionShockWave.enabled.Equals(active))
			{
				DistortionShockWave.enabled = active;
			}

			if (active)
			{
				// Resets the shock wave's time value on every activation so the wave starts over.
				DistortionShockWave.TimeX = 0;
			}
		}
		else if (type == CameraFilterType.BlurRadial)
		{
			if (!BlurRadial.enabled.Equals(active))
			{
				BlurRadial.enabled = active;
			}
		}

		// A positive activeTime schedules a disable. A repeat call for the same type cancels the
		// earlier timer, so the latest duration wins. Example: Wave for 2 s, then again for 1 s,
		// turns off 1 s after the second call.
		if (active && activeTime > 0f)
		{
			_cameraFilter = type;

			if (_indexs.ContainsKey(type))
			{
				_tempIndex = _indexs[type];
				_indexs.Remove(type);
				GameRunningData.Instance.RemoveTimer(_tempIndex);
			}

			// Copied to a local so the closure keeps this type even after a later call overwrites
			// _cameraFilter.
			CameraFilterType tempCameraFilter = _cameraFilter;
			_tempIndex = GameRunningData.Instance.Timer(activeTime, () =>
			{
				// The delayed call passes active false, so it never schedules another timer.
				SetCameraFilter(tempCameraFilter, false);
			}, false);

			_indexs[type] = _tempIndex;
		}
	}

	/// <summary>
	/// 设置camerafilterpack波纹参数
	/// PosX: 0 - 1
	/// PosY: 0 - 1
	/// Speed: 1 - 3
	/// </summary>
	public void SetCameraFilterPackWave(float posX = 0.5f, float posY = 0.5f, float speed = 1f)
	{
		DistortionShockWave.PosX = posX;
		DistortionShockWave.PosY = posY;
		DistortionShockWave.Speed = speed;
		DistortionShockWave.OnValidate();
	}

	/// <summary>
	/// 设置camerafilterpack集中模糊参数
	/// CentreX: 0 - 1
	/// CentreY: 0 - 1
	/// </summary>
	public void SetCameraFilterPackBlurRadial(float centreX = 0.5f, float centreY = 0.5f)
	{
		BlurRadial.MovX = centreX;
		BlurRadial.MovY = centreY;
		BlurRadial.OnValidate();
	}

	protected Array filterArr
	{
		get
		{
			if (_filterArr == null)
			{
				// The enum values are read once and cached for later lookups.
				_filterArr = Enum.GetValues(typeof(CameraFilterPack_Colors_Adjust_PreFilters.filters));
			}
			return _filterArr;
		}
	}

	/// <summary>
	/// Matches preFilterType exactly against the enum names. Null or empty resets to Normal with
	/// FadeFX 1, and a name that matches nothing leaves the current filter and strength unchanged.
	/// </summary>
	public void SetPreFilterType(string preFilterType, float strength)
	{
		if (string.IsNullOrEmpty(preFilterType))
		{
			PreFilters.filterchoice = CameraFilterPack_Colors_Adjust_PreFilters.filters.Normal;
			PreFilters.FadeFX = 1;
			PreFilters.OnValidate();
			return;
		}
		foreach (CameraFilterPack_Colors_Adjust_PreFilters.filters filter in filterArr)
		{
			if (filter.ToString() == preFilterType)
			{
				PreFilters.filterchoice = filter;
				PreFilters.FadeFX = strength;
				PreFilters.OnValidate();
				break;
			}
		}
	}

	/// <summary>
	/// when change scene,need to clear its.
	/// </summary>
	public void Clear()
	{
		// Only the follower is cleared here; shake, feature and filter state are kept.
		if (CameraFollower != null)
		{
			CameraFollower.Clear();
		}
	}
}
