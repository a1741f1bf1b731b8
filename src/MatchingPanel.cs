/*
 * Shows the matchmaking wait: a count of elapsed seconds and a searching label whose trailing dots
 * cycle every second. After 20 s it closes HudMatch, disconnects the socket, shows a timeout tip
 * and records an event.
 */
using UnityEngine;
using Broadcast;

public class MatchingPanel : MonoBehaviour
{
	//等待时间
    public UILabel labelloading;
    public UILabel waittimenum;
	private float resttime;

    private float currenttime;//文字动画
    private int numindex ;

	public void OpenPanel()
	{
		gameObject.SetActive(true);
		// Resets both timers so that the count starts from 0 and the first dot change comes one
		// second later.
		resttime = 0;
        currenttime = RealTime.time;
        numindex = 0;
		UpdateUI();
	}
	
	public void ClosePanel()
	{
		gameObject.SetActive(false);
		
	}
	public void UpdateUI()
	{
	}

    void OnEnable()
    {
		resttime = 0.0f;
    }

	// Update is called once per frame
	void Update ()
	{
		if(waittimenum != null)
		{
			// The timeout below relies on this count, so without waittimenum it never fires. The
			// value is shown floored, so 7.8 is displayed as 7秒.
			resttime += RealTime.deltaTime;
			waittimenum.text = Mathf.FloorToInt(resttime).ToString() + "秒";
		}

        if (labelloading != null)
        {
            if (RealTime.time - currenttime > 1f)
            {
                numindex++;

                currenttime = RealTime.time;

                // numindex values 1, 2, 3 give two, three and one dot, then the cycle repeats.
                if (numindex % 3 == 0)
                {
                    labelloading.text = "正在寻找旗鼓相当的对手.";
                }
                else if (numindex % 3 == 1)
                {
                    labelloading.text = "正在寻找旗鼓相当的对手..";
                }
                else if (numindex % 3 == 2)
                {
                    labelloading.text = "正在寻找旗鼓相当的对手...";

                }
            }
        }

		//20s
		if(resttime > 20)
		{
			// Once resttime passes 20, this runs on every Update for as long as the panel stays
			// active.
			HudManager.Instance.CloseHud(HudType.HudMatch);
			PhotonSocket.Instance.Disconnect();
			HudTips.Instance.PlayTip("匹配超时");
            CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Match, "匹配超时", string.Empty, string.Empty);
		}
	}
}
