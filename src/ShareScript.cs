/*
 * Shares a screenshot: Invoke_Share captures the screen to a timestamped file and hands its name
 * to CallJavaManager a frame later, and OnShareNotify turns the native reply into a bool
 * broadcast.
 */
using System.Collections;
using UnityEngine;

public class ShareScript : MonoBehaviour {

	
	public void Invoke_Share()
    {
        string name = "jp_"+System.DateTime.Now.ToString("yyyyMMddhhmmss") +".png";
        Application.CaptureScreenshot(name);
        PG.PGDebug.LogError("截图成功！！！"+Application.persistentDataPath+"图片名称 "+name);

        StartCoroutine(ShareAfterCapture(name));
    }

    private IEnumerator ShareAfterCapture(string name)
    {
        // The capture is taken at frame end, so sharing waits past this frame's end and one more
        // frame.
        yield return new WaitForEndOfFrame();
        yield return null;
        CallJavaManager.Instance.Share(name);
    }

    public void OnShareNotify(string result)
    {
        PG.PGDebug.LogError("截图返回回调成功！   "+result);
        bool isSuccess = false;

        int isSave = -1;
        // A failed parse sets isSave to 0, so only a positive integer counts as success.
        int.TryParse(result, out isSave);

        if (isSave > 0)
        {
            isSuccess = true;
        }
        else
        {
            isSuccess = false;
        }

        Broadcast.BroadcastMsg.Instance.Broadcast<bool>(MSG_HUD.ON_SHARE_NOTIFY.ToString(), isSuccess);
    }
}
