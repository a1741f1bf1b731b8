/*
 * Animates the ultimate-skill button from its SkillBtnBehaviorBase. Update polls the behaviour's
 * CurValue each frame and compares it with the cached _curValue. On a change it refreshes the mask
 * fill and the water sprite heights, flashes the button, and either runs the full-charge effects
 * in CDOver or hides the skill icon. ShanBaiLogic counts down the flash each frame, and Init must
 * run before Update because both read _skillBtnBehavior.
 */
using UnityEngine;
using System.Collections.Generic;
using PG;
using DG.Tweening;
public class UltralBtnDisplay : MonoBehaviour {
    public List<UI2DSprite> WaterSprite;
    public int MaxSpriteSize = 72;
    public int MinSpriteSize = 14;
    public GameObject ShanBai;
    public GameObject Pic;

	private SkillBtnBehaviorBase _skillBtnBehavior;
    private float _paramA;
    private float _paramB;
	public List<PanelEffect> PanelEffect_NuDisappear;

    /// <summary>
    /// Full-charge value taken from the fight mode or the skill data; it is the divisor for the
    /// water height and the full check.
    /// </summary>
    private float _coolDown;

	private bool _shanBai;
	private float _shanBaiTiming;
	private float _shanBaiTime;

    public int maxCount = 4;
    public UI2DSprite Mask;
    private float interval;

    public void Init(SkillBtnBehaviorBase skillBtnBehavior) {
        _skillBtnBehavior = skillBtnBehavior;

		if (FightManager.Instance.CurFightMode != null) {
			_coolDown = FightManager.Instance.CurFightMode.GetSkillDataCoolDown (_skillBtnBehavior.SkillData);
		} else {
			_coolDown = _skillBtnBehavior.SkillData.CoolDown;
		}

        // Linear map from charge ratio to sprite height: with 72 and 14, A is 58 and B is 14, so
        // ratio 0.5 gives 58 * 0.5 + 14 = 43.
        _paramA = (MaxSpriteSize - MinSpriteSize) / 1f;
        _paramB = MaxSpriteSize - 1 * _paramA;

		ShanBai.gameObject.SetActive(false);
		Pic.gameObject.SetActive(true);

        // Starting at -1 makes the first Update see a change and redraw.
        _curValue = -1;
        if (_curValue < _skillBtnBehavior.MaxValue) {
			// Stops running tweens and resets every disappear effect to its start.
			for(int i=0;i<PanelEffect_NuDisappear.Count;++i){
				PanelEffect_NuDisappear[i].Trans.DOKill(false);
				PanelEffect_NuDisappear[i].Do(0f, true);	
			}
		}
    }

	private float _curValue = -1;
	public void Update(){
		// Change detection: work is done only on frames where the behaviour's value differs from
		// the cached one.
		if (_curValue != _skillBtnBehavior.CurValue) {
			if (_skillBtnBehavior.CurValue == 0 && this.gameObject.transform.localPosition != Vector3.zero) {
				this.gameObject.transform.localPosition = Vector3.zero;
			}
			UpdateUI(_skillBtnBehavior.CurValue);
		}

		// _curValue has not been updated yet, so this test matches the one above.
		if (_curValue != _skillBtnBehavior.CurValue) {
			TriggerUpper();
			_curValue = _skillBtnBehavior.CurValue;

			TriggerShanBai(0.1f);

			// Checks full charge by exact equality. It holds because ChangeCurValue clamps to a
			// maximum that comes from the same cooldown source as _coolDown.
			if (_coolDown == 0 || _curValue / _coolDown == 1) {
				//满CD已经开始播放结束动画
				CDOver();
			}else{
				if(_skillBtnBehavior.ManagerUI != null && _skillBtnBehavior.ManagerUI.IconTexture != null){
					_skillBtnBehavior.ManagerUI.IconTexture.gameObject.SetActive(false);
					this.gameObject.transform.localPosition = Vector3.zero;
				}
				if (_curValue == 0) {
					// At empty charge the disappear effects are reset and the button is put back
					// in view.
					for(int i=0;i<PanelEffect_NuDisappear.Count;++i){
						PanelEffect_NuDisappear[i].Do(0f, true);
					}
					this.gameObject.transform.localPosition = Vector3.zero;
				}
			}
		}

		ShanBaiLogic();
        // Pressing U also triggers the flash.
        if (Input.GetKeyDown(KeyCode.U))
        {
            TriggerShanBai(0.1f);
        }
	}

	//图标表现完整CD之后的状态
	public void CDOver(){
		if (_skillBtnBehavior.ManagerUI != null && _skillBtnBehavior.ManagerUI.IconTexture != null)
		{
			_skillBtnBehavior.ManagerUI.IconTexture.transform.DOKill(false);
			_skillBtnBehavior.ManagerUI.IconTexture.gameObject.SetActive(true);
			_skillBtnBehavior.ManagerUI.IconTexture.transform.localScale = Vector3.zero;
			_skillBtnBehavior.ManagerUI.IconTexture.transform
                .DOScale(Vector3.one, 0.15f).SetEase(Ease.OutBack);
		}
		//特效也执行结束程序
		for(int i=0;i<PanelEffect_NuDisappear.Count;++i){
			if (i == 0) {
				// Only the first effect's completion moves the button off screen; the others just
				// play.
				PanelEffect_NuDisappear[0].Do(0f, false, ()=>{
                    this.gameObject.transform.localPosition = new Vector3(10000f, 0f, 0f);
                });
			} else {
				PanelEffect_NuDisappear[i].Do(0f, false);
			}
		}
    }

    public void TriggerUpper() {
        for (int i = 0; i < WaterSprite.Count; i++) {
            // Skipping a zero cooldown avoids dividing by zero.
            if (_coolDown == 0) continue;
            WaterSprite[i].height = (int)(_paramA * (_skillBtnBehavior.CurValue / _coolDown) + _paramB);
        }
    }

	public void TriggerShanBai(float time){
		_shanBaiTime = time;
		_shanBaiTiming = 0f;
		_shanBai = true;

			// Pic is swapped for the ShanBai image until ShanBaiLogic's timer runs out.
			ShanBai.gameObject.SetActive(true);
			Pic.gameObject.SetActive(false);

		this.transform.DOKill(false);
		this.transform.localScale = Vector3.one;
        // Two yoyo loops shrink the button to 0.9 and back, taking 0.2 seconds in all.
        this.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f).SetLoops(2, LoopType.Yoyo);
	}

	public void ShanBaiLogic(){
		if (_shanBai) {
			// Uses Time.deltaTime, so the flash length follows scaled game time.
			_shanBaiTiming += Time.deltaTime;
			if (_shanBaiTiming >= _shanBaiTime) {
				ShanBai.gameObject.SetActive(false);
				Pic.gameObject.SetActive(true);
				_shanBai = false;
				_shanBaiTiming = (0f);
			}
		}
	}

    public void UpdateUI(float curFlag = 0)
    {
        // The mask is moved off screen when empty or full; otherwise its fill is curFlag /
        // maxCount, so 1 of 4 gives 0.25.
        if (curFlag == maxCount || curFlag == 0)
        {
            Mask.transform.localPosition = new Vector3(100000, 0f, 0f);
        }
        else
        {
            Mask.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        interval = 1f / maxCount;
        Mask.fillAmount = curFlag * interval;
    }
}
