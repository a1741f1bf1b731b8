/*
 * Runs a two-stage card reveal. StartDownLoad loads a mask image for the card, and on success
 * DownLoadCardFinished shows the panel, loads the second images and calls Open. Open covers the
 * card with the mask and resets ChangeTexturePixel. Each frame, Update copies that component's
 * CurPercent into the progress bar and plays a sound while its IsMoving is true. When the
 * component reaches its target, ShowCard hides the cover, plays one of two randomly chosen effect
 * presentations, and after three seconds shows the reset and close buttons. Invoke_Close either
 * closes at once or plays an exit animation first, depending on whether the reveal has finished.
 */
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using PG;

public class HudBaoYi : HudBase
{
    public GameObject Panel;

    public ChangeTexturePixel ChangeTexturePixel;

    /// <summary>
    /// Cached by DownLoadSexyCardFinished and assigned again by RandomFx, because the reveal can
    /// run before these loads complete.
    /// </summary>
    private Texture _sexyTexture_1;

    private Texture _sexyTexture_2;

    public LoadImageController SexyLoadImageCtrl_1 = null;

    public LoadImageController SexyLoadImageCtrl_2 = null;

    public UITexture SexyPic_1;

    public UITexture SexyPic_1_BG;

    public UITexture SexyPic_2;

    public UITexture SexyPic_2_BG;

    private Texture _normalTexture;

    public LoadImageController NormalLoadImageCtrl = null;

    public UITexture NormalPic;

    int _cardId;

    string _cardName;

    public PanelEffect WhiteMaskEffect;

    public GameObject FingerObject;

    public GameObject CloseBtn;

    public GameObject ResetBtn;

    public GameObject PercentGameObj;
    public UI2DSprite PercentSprite;
    public UILabel PercentLabel;

    /// <summary>
    /// Set by StartDownLoad; Invoke_Close invokes it at most once and then clears it.
    /// </summary>
    Action _clickCloseCallback;

    //sound
    public AudioSource AudioSource;
    public AudioLowPassFilter AudioLowPassFilter;
    public AudioHighPassFilter AudioHighPassFilter;

    /// <summary>
    /// Latch that makes AudioSource.Play run once per drag instead of restarting every frame.
    /// </summary>
    bool _isPlayingSound;

    //Random
    private System.Random rand = new System.Random();
    /// <summary>
    /// Added to each generated noise sample in OnAudioFilterRead, shifting the whole sample range
    /// up or down.
    /// </summary>
    [Range(-1, 1)]
    public float offset;

    public bool engineOn;

    public float cutoffOn = 800;
    public float cutoffOff = 100;

    /// <summary>
    /// Seconds since Init; Update hides the finger hint once this passes 3.
    /// </summary>
    float _showTimming;

    public GameObject EffectRoot_1;
    public GameObject EffectRoot_2;

    public Animator Anim_1;
    public Animator Anim_2;

    public ParticleSystem Fx_1;

	public ParticleSystem Fx_2;

    public GameObject SuiPianRoot;

    /// <summary>
    /// Puts the HUD in its pre-reveal state: panel hidden, hint shown, animators and particles off,
    /// close shown, reset hidden, progress shown. Update overwrites the fill and label on the next
    /// frame.
    /// </summary>
    public override void Init()
    {
        base.Init();

        DOTween.Init(true, false, null);
        
        Panel.gameObject.SetActive(false);
        FingerObject.SetActive(true);

        Anim_1.enabled = false;
        Anim_2.enabled = false;

        Fx_1.gameObject.SetActive(false);
        Fx_2.gameObject.SetActive(false);

        SuiPianRoot.SetActive(false);

        CloseBtn.SetActive(true);
        ResetBtn.SetActive(false);
        PercentGameObj.SetActive(true);

        SexyPic_1.alpha = 1f;
        SexyLoadImageCtrl_1.transform.localScale = Vector3.one;

        SexyPic_2.alpha = 1f;
        SexyLoadImageCtrl_2.transform.localScale = Vector3.one;

        _showTimming = 0f;

        PercentSprite.fillAmount = 1f;
        PercentLabel.text = "0%";
    }

    public void StartDownLoad(int cardId, Action clickCloseCallback = null)
    {
        _cardId = cardId;

        _clickCloseCallback = clickCloseCallback;

        SkinData skinData = DataManager.GetDefaultSkinData(cardId);

        _cardName = skinData.ShortModelName;

        string downLoadPath = Application.streamingAssetsPath + "/" + _cardName + "_Mask.zip";
        string mainfestName = "Card_" + _cardName;

        // The completion callback runs whether or not the load succeeded, so DownLoadCardFinished
        // checks the texture itself.
        NormalLoadImageCtrl.LoadImage(ResourceType.CG + "/BaoYi/" + _cardName + "_Mask", DownLoadCardFinished);
    }

    void DownLoadCardFinished()
    {
        PGDebug.LogError("DownLoadCardFinished");

        // A null texture means no mask image was obtained; the panel stays hidden and the second
        // images are never requested.
        if (NormalLoadImageCtrl.Texture != null)
        {
            Panel.gameObject.SetActive(true);

            _normalTexture = NormalLoadImageCtrl.Texture;

            // Both loaders fetch the same image and each calls DownLoadSexyCardFinished, so that
            // method runs once per loader and copies whatever both loaders hold at that moment.
            SexyLoadImageCtrl_1.LoadImage(ResourceType.CG + "/BaoYi/" + _cardName + "_Sexy", DownLoadSexyCardFinished);
            SexyLoadImageCtrl_2.LoadImage(ResourceType.CG + "/BaoYi/" + _cardName + "_Sexy", DownLoadSexyCardFinished);

            // Open does not wait for the second images; RandomFx reassigns the textures when the
            // reveal ends.
            Open(true);
        }
        else
        {
            Panel.gameObject.SetActive(false);
        }
    }

    void DownLoadSexyCardFinished()
    {
        PGDebug.LogError("DownLoadSexyCardFinished");

        if (SexyLoadImageCtrl_1 != null)
        {
            _sexyTexture_1 = SexyLoadImageCtrl_1.Texture;

            SexyPic_1.mainTexture = _sexyTexture_1;
            SexyPic_1_BG.mainTexture = _sexyTexture_1;
        }

        if (SexyLoadImageCtrl_2 != null)
        {
            _sexyTexture_2 = SexyLoadImageCtrl_2.Texture;

            SexyPic_2.mainTexture = _sexyTexture_2;
            SexyPic_2_BG.mainTexture = _sexyTexture_1;
        }
    }

    public void Open(bool dotween = true)
    {
        base.gameObject.SetActive(true);

        NormalPic.gameObject.SetActive(true);
        NormalPic.mainTexture = _normalTexture;

        // Init must come before the callback registration; when the target is reached, ShowCard
        // ends the reveal.
        ChangeTexturePixel.Init();
        ChangeTexturePixel.SetReachTargetCallback(ShowCard);

        // Runs a zero-duration mask step whose callback, WhiteMaskCallback, starts a 0.3-second
        // step with the opposite flag.
        WhiteMaskEffect.Do(0, false, WhiteMaskCallback);
    }

    public void WhiteMaskCallback()
    {
        PGDebug.LogError("WhiteMaskCallback!!!");

        WhiteMaskEffect.Do(0.3f, true);
    }

    /// <summary>
    /// Unity calls this on the audio thread for each buffer. Every sample is overwritten with
    /// uniform random noise in [offset-1, offset+1), whatever clip is playing; for example, offset
    /// 0.5 gives samples in [-0.5, 1.5).
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        for (int i = 0; i < data.Length; ++i)
        {
            data[i] = (float)(rand.NextDouble() * 2 - 1 + offset);
        }
    }

    void Update()
    {
        // CurPercent is a 0–1 fraction; for example, 0.456 gives a fill of 0.456 and the label
        // "46%".
        PercentSprite.fillAmount = ChangeTexturePixel.CurPercent;
        PercentLabel.text = Mathf.RoundToInt(ChangeTexturePixel.CurPercent * 100) + "%";

        _showTimming += Time.deltaTime;

        // The hint disappears after 3 seconds or on the first touch, whichever comes first.
        if (FingerObject.activeSelf && _showTimming > 3)
        {
            FingerObject.SetActive(false);
        }
        else
        {
            if (Input.touchCount > 0)
            {
                FingerObject.SetActive(false);
            }
        }

        // Drag sound follows IsMoving: it starts on the first moving frame and stops on the first
        // still frame.
        if (ChangeTexturePixel.IsMoving)
        {
            if (!_isPlayingSound)
            {
                AudioSource.Play();
                _isPlayingSound = true;
            }
            if (GameStaticData.Instance.soundVolume != 0)
            {
                AudioSource.volume = ChangeTexturePixel.DragSpeed / GameStaticData.Instance.soundVolume;
            }
            else
            {
                AudioSource.volume = 0;
            }
            AudioSource.volume = GameStaticData.Instance.soundVolume;

            
        }
        else
        {
            // Clearing the latch lets the next drag start the sound again.
            _isPlayingSound = false;
            AudioSource.Stop();
        }
    }

    /// <summary>
    /// Runs as the ChangeTexturePixel reach-target callback. Hiding the progress object also
    /// switches Invoke_Close to its animated path, and hiding close prevents closing while the
    /// effect plays.
    /// </summary>
    public void ShowCard()
    {
        NormalPic.gameObject.SetActive(false);
        PercentGameObj.SetActive(false);

        CloseBtn.SetActive(false);

        AudioSource.volume = 0;
        AudioSource.Stop();

        RandomFx();

        //播放敲碎宝匣的声音
        AudioManager.PlaySound(ResourceType.Sounds + "/BaoYi/" + Ex.GetObject(DataManager.CardData, _cardId).BaoYiSound, 0.1f, 1f);
        //播放敲碎后的声音
        AudioManager.Instance.PlaySoundDealyTime(ResourceType.Sounds + "/BaoYi/BaoYiXiaoGuo", 1f, 0.1f);

        // Called by name through MonoBehaviour.Invoke, so the string must match the method name.
        Invoke("AnimCompleteFinished", 3f);
    }

    /// <summary>
    /// Range(0, 10) on ints returns 0–9. Values 3–9 (7 in 10) pick variant 1 with the SuiPian root
    /// shown; values 0–2 (3 in 10) pick variant 2.
    /// </summary>
    public void RandomFx()
    {
        int num = UnityEngine.Random.Range(0, 10);

        if (num >= 3)
        {
            SexyPic_1.mainTexture = _sexyTexture_1;
            SexyPic_1_BG.mainTexture = _sexyTexture_1;
            EffectRoot_1.SetActive(true);

            EffectRoot_2.SetActive(false);
            SuiPianRoot.SetActive(true);

            Fx_1.gameObject.SetActive(true);
            Fx_2.gameObject.SetActive(false);

            Fx_1.Play();

            Anim_1.enabled = true;
            Anim_1.Play("Show1", 0, 0);
        }
        else
        {
            SexyPic_2.mainTexture = _sexyTexture_2;
            SexyPic_2_BG.mainTexture = _sexyTexture_1;
            EffectRoot_1.SetActive(false);

            EffectRoot_2.SetActive(true);
            SuiPianRoot.SetActive(false);

            Fx_1.gameObject.SetActive(false);
            Fx_2.gameObject.SetActive(true);

            Fx_2.Play();

            Anim_2.enabled = true;
            Anim_2.Play("Show2", 0, 0);
        }
    }

    /// <summary>
    /// Ends the 3-second show: hides SuiPian and brings back reset and close.
    /// </summary>
    void AnimCompleteFinished()
    {
        Anim_1.enabled = false;
        SuiPianRoot.SetActive(false);
        ResetBtn.SetActive(true);
        CloseBtn.SetActive(true);
    }

    /// <summary>
    /// An active progress object means the reveal has not finished, so base closes immediately.
    /// Otherwise the active effect root plays "Exit" and HudManager closes the HUD 0.5 s later. In
    /// both cases the callback fires right away, before the delayed close.
    /// </summary>
    public override void Invoke_Close()
    {
        if (PercentGameObj.activeSelf)
        {
            base.Invoke_Close();
        }
        else
        {
            CloseBtn.SetActive(false);
            ResetBtn.SetActive(false);

            if (EffectRoot_1.activeSelf)
            {
                Anim_1.enabled = true;
                Anim_1.Play("Exit");
            }
            else if (EffectRoot_2.activeSelf)
            {
                Anim_2.enabled = true;
                Anim_2.Play("Exit");
            }

            Invoke("_closeHud", 0.5f);
        }
        if (_clickCloseCallback != null)
        {
            _clickCloseCallback();
            _clickCloseCallback = null;
        }
    }

    void _closeHud()
    {
        HudManager.Instance.CloseHud(HudType);
    }

    /// <summary>
    /// Covers the card again and restarts ChangeTexturePixel so the reveal can be replayed from 0%.
    /// </summary>
    public void Invoke_Reset()
    {
        PercentGameObj.SetActive(true);
        ResetBtn.SetActive(false);

        NormalPic.gameObject.SetActive(true);
        NormalPic.mainTexture = _normalTexture;

        ChangeTexturePixel.Init();
    }
}
