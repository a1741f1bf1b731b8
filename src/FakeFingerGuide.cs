/*
 * On Start, shows the guide finger only when the login record's stage dictionary holds key 2 but
 * not key 3, and hides it otherwise.
 */
using UnityEngine;
using DG.Tweening;

public class FakeFingerGuide : MonoBehaviour {
    public GameObject GuideFinger;

    public FakeFingerGuide() {
    }

	private void Start () {
        // With no login record, the finger keeps its active state from the scene.
        if (ProxyUser.Instance.RecLogin != null) {
            if (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(2) &&
                ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(3) == false) {
                GuideFinger.SetActive(true);
            } else {
                GuideFinger.SetActive(false);
            }
        }	
	}
}
