/*
 * Drives an entry button that stays hidden until its system unlocks. SetData treats the system as
 * unlocked if the saved flag is set or the user is past its level, and then shows MovingObj. If it
 * is locked but can now unlock, it plays a reveal: it adds a UIPanel and a dim mask, scales
 * MovingObj in, moves it to its local origin, then removes the panel and mask, saves the unlock
 * and broadcasts it.
 */
using UnityEngine;
using DG.Tweening;

//入口系统界面
public class SystemEntranceUIBtn : SystemUIBtnBase
{
    public GameObject MovingObj;
    private Vector3 _oldPos;
    private bool _initOnce;
    private bool _unlock;
    private GameObject _mask;
    private UIPanel _uiPanel;
    public override void SetData()
    {
        base.SetData();
        if (!_initOnce)
        {
            // Recorded only on the first SetData call.
            _oldPos = _systemBtn.transform.localPosition;
            _initOnce = true;
        }
        _unlock = SystemUtil.IsUnlockSystem(_systemBtn.SystemType);
        // Being past the unlock level also writes the saved flag, so later checks pass without
        // this test.
        if (ProxyUser.Instance.UnlockBeyongOneLevel(_systemBtn.SystemType))
        {
            _unlock = true;
            SystemUtil.SetSystemUnlock(_systemBtn.SystemType);
        }
        if (_unlock)
        {
            MovingObj.gameObject.SetActive(true);
            // Removes any panel and mask left over from an earlier locked state.
            if (_uiPanel != null)
                Destroy(_uiPanel);
            if (_mask != null)
                Destroy(_mask.gameObject);
        }
        else
        {
            MovingObj.gameObject.SetActive(false);
            if (ProxyUser.Instance.CanUnlockSystem(_systemBtn.SystemType))
            {
                if (_systemBtn.SystemData.GuideId != 0)
                    HudManager.Instance.CloseNestHud();
                _uiPanel = this.gameObject.GetComponent<UIPanel>();
                if (_uiPanel == null)
                    _uiPanel = this.gameObject.AddComponent<UIPanel>();
                // Depth and sorting order 9 on the UI layer let this button draw above panels with
                // lower values while the mask is up.
                _uiPanel.depth = 9;
                _uiPanel.sortingLayerName = "UI";
                _uiPanel.sortingOrder = 9;

                //Instantiate Mask
                GameObject go = GameRunningData.Instance.Load(ResourceType.Hud + "/$Other/Mask") as GameObject;
                GameObject mask = GameObject.Instantiate(go);
                // Setting parent keeps the world position, so position is reset to the world
                // origin right after.
                mask.transform.parent = transform;
                mask.transform.localScale = Vector3.one;
                mask.transform.position = Vector3.zero;
                _mask = mask;

                UIMask m = _mask.GetComponent<UIMask>();
                // The mask is tinted white at 35% alpha and stays hidden until StartPop.
                m.Sprite2d.color = new Color(1, 1, 1, 0.35f);
                _mask.gameObject.SetActive(false);

                StartPop();
            }
            else
            {
                if (_uiPanel != null)
                    Destroy(_uiPanel);
                if (_mask != null)
                    Destroy(_mask.gameObject);
            }
        }
    }
    private void StartPop()
    {
        _mask.gameObject.SetActive(true);

        MovingObj.gameObject.SetActive(true);
        MovingObj.transform.position = Vector3.zero;
        MovingObj.transform.localScale = Vector3.zero;
        // MovingObj starts at the world origin at zero scale. After a 1 s delay it grows to full
        // size over 1 s with an overshoot ease, then StartPop2 runs.
        MovingObj.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack).SetDelay(1f).OnComplete(StartPop2);
    }
    private void StartPop2()
    {
        // Slides to the local origin over 1.2 s, then PopOver finishes the sequence.
        MovingObj.transform.DOLocalMove(Vector3.zero, 1.2f, false).SetEase(Ease.InOutExpo).OnComplete(PopOver);
    }
    private void PopOver()
    {
        _mask.gameObject.SetActive(false);
        _unlock = true;
        if (_uiPanel != null)
            Destroy(_uiPanel);
        if (_mask != null)
            Destroy(_mask.gameObject);

        // Saving the flag before broadcasting means UnlockSystem listeners already see the system
        // as unlocked.
        SystemUtil.SetSystemUnlock(_systemBtn.SystemType);
        Broadcast.BroadcastMsg.Instance.Broadcast<SystemType>(GuideListenerMsg.UnlockSystem.ToString(), _systemBtn.SystemType);
    }
}
