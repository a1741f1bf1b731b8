/*
 * Keeps the Android app in immersive full screen, hiding the navigation and status bars. Start
 * fetches the current activity and its window's decor view through JNI, and the mode is reapplied
 * at start, on focus gain, on resume from pause and on each Escape press. TurnImmersiveModeOn
 * first calls the activity's own HideAndroidButtons Java method and, if that throws, sets the
 * decor view's system UI visibility flags directly.
 */
using UnityEngine;

public class HideAndroidButtons : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awoken instance.
    /// </summary>
    public static HideAndroidButtons Instance = null;

    const int SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 0x1000;  // 4096 hide navigation bar permanently in kitkat 4.4
    const int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 0x2;    // 2  hide navigation bars - compatibility with ICS
    const int SYSTEM_UI_FLAG_FULLSCREEN      = 0x4;    // 4  hide status bar)

    AndroidJavaObject decorView = null;

    AndroidJavaObject _mainActivity = null;

    public void Awake()
    {
        Instance = this;
    }

    public void HideVirtualBtns()
    {
        TurnImmersiveModeOn();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TurnImmersiveModeOn();
        }
    }

    void Start()
    {
        // Until Start has run both Java references are null, so earlier calls to
        // TurnImmersiveModeOn do nothing.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        _mainActivity = jo;
        AndroidJavaObject window = jo.Call<AndroidJavaObject>("getWindow");
        decorView = window.Call<AndroidJavaObject>("getDecorView");
        TurnImmersiveModeOn();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus == true)
        {
            TurnImmersiveModeOn();
        }
    }

    public void TurnImmersiveModeOn()
    {
        if (_mainActivity != null)
        {
            try
            {
                _mainActivity.Call("HideAndroidButtons");
            }
            catch (System.Exception)
            {
                if (decorView != null)
                {
                    // Same combination as the three declared flag constants.
                    decorView.Call("setSystemUiVisibility", 0x1000 | 0x2 | 0x4);
                }
            }
        }
        else
        {
            if (decorView != null)
            {
                try
                {
                    decorView.Call("setSystemUiVisibility", 0x1000 | 0x2 | 0x4);
                }
                catch (System.Exception)
                {
                    PG.PGDebug.LogWarning("Hide Android Errorrrr!!!");
                }
            }
        }
    }


    void OnDestroy()
    {
        if (decorView != null)
        {
            // Releases the JNI reference held for the decor view.
            decorView.Dispose();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            TurnImmersiveModeOn();
        }
    }
}
