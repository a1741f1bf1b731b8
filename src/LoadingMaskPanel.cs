/*
 * Shows a blocking mask with an animated dot label while an in-app purchase runs. It listens to
 * PGIAPManager billing events while enabled: a start shows the mask and a finish hides it whatever
 * the result. Update animates the dots and hides the mask on Backspace or after 600 seconds shown.
 */
using UnityEngine;
using PG;

public class LoadingMaskPanel : MonoBehaviour
{

    public UILabel tipLabel;
    public GameObject maskObject;

    // 赋值关闭时间
    float currentShowTime = 0;
    bool showing = false;

    float deltaTime = 0;
    float dotCount = 0;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one handler per event across
    /// re-enables.
    /// </summary>
    void OnEnable()
    {
        PGIAPManager.OnBillingStart += OnBillingStart;
        PGIAPManager.OnBillingFinished += OnBillingFinished;
    }

    void OnDisable()
    {
        PGIAPManager.OnBillingStart -= OnBillingStart;
        PGIAPManager.OnBillingFinished -= OnBillingFinished;
    }

    void OnBillingStart(BuyData _payItem)
    {
        PGDebug.Log(this.name + ">>>> OnBillingStart");
        Show(true);
    }

    void OnBillingFinished(BuyData payItem, bool success, string failCode)
    {
        PGDebug.Log(this.name + ">>>> OnBillingFinished");
        Show(false);
    }

    // Use this for initialization
    void Start()
    {
        transform.localPosition = Vector3.zero;
        Show(false);
    }

    void Show(bool _show)
    {
        showing = _show;
        if (maskObject != null)
        {
            maskObject.SetActive(_show);
        }
        if (tipLabel != null)
        {
            tipLabel.gameObject.SetActive(_show);
            tipLabel.text = ".";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Show(false);
        }

        if (showing)
        {
            currentShowTime += RealTime.deltaTime;

            deltaTime += RealTime.deltaTime;
            // Adds a dot every 0.3 s of real time; on the sixth tick since the last reset the
            // label returns to one dot, so from a fresh start it shows up to six dots.
            if (deltaTime >= 0.3f)
            {
                deltaTime = 0f;
                tipLabel.text += ".";
                dotCount++;

                if (dotCount > 5)
                {
                    tipLabel.text = ".";
                    dotCount = 0f;
                }
            }

            // Show does not reset this counter, so time from earlier showings also counts toward
            // the 600 s.
            if (currentShowTime > 600)
            {
                currentShowTime = 0;
                Show(false);
            }
        }

    }
}
