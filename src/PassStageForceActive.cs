/*
 * Shows Obj at Start when the config unlocks all levels, or when the logged-in user's StageDic has
 * PassLevelIdActive; otherwise hides it.
 */
using UnityEngine;

public class PassStageForceActive : MonoBehaviour
{
    public int PassLevelIdActive;
    public GameObject Obj;

    private void Start()
    {
        if (ConfigManager.Instance.UnlockAllLevel)
        {
            Obj.SetActive(true);
            return;
        }
        // With no login record the stage cannot count as passed, so Obj stays hidden. The check
        // runs once, so later logins or stage passes do not update it.
        if (ProxyUser.Instance.RecLogin == null)
            Obj.SetActive(false);
        else if (ProxyUser.Instance.RecLogin.UserInfo.StageDic.ContainsKey(PassLevelIdActive))
            Obj.SetActive(true);
        else
            Obj.SetActive(false);
    }
}
