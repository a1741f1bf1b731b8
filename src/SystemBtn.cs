/*
 * Binds a button object to one SystemType and to one of three UI button components chosen by
 * SystemBtnType. In the editor, Update keeps only the matching component on the object and removes
 * the other two whenever the type changes in the inspector. In play mode, Start looks up the
 * system data, fetches the matching component, and calls Init then SetData on it, which handles
 * the lock state and visuals.
 */
using DG.Tweening;
using UnityEngine;

//一个系统按钮，同时仅有1种系统界面（解锁界面、开放界面、等待开放界面）
[ExecuteInEditMode]
public class SystemBtn : MonoBehaviour
{
    public SystemBtnType SystemBtnType;
    public SystemType SystemType;

    /// <summary>
    /// Stays null when SystemAllOpen makes Start return early, and so does _systemUIBtn.
    /// </summary>
    private SystemData _systemData;
    public SystemData SystemData
    {
        get { return _systemData; }
    }
    private SystemUIBtnBase _systemUIBtn;
    public SystemUIBtnBase SystemUIBtn
    {
        get { return _systemUIBtn; }
    }

    //保证编辑器可以实时图形化属性
    private SystemBtnType _oldSystemBtnType_editorMode;

    private void Start()
    {
        // In edit mode only the component sync in Update runs.
        if (!Application.isPlaying)
            return;
        if (ConfigManager.Instance.SystemAllOpen)
            return;

        _systemData = DataManager.GetSystemData(SystemType);
        if (SystemBtnType == SystemBtnType.SystemTownUIBtn)
        {
            _systemUIBtn = GetComponent<SystemTownUIBtn>();
        }
        else if (SystemBtnType == SystemBtnType.SystemEntranceUIBtn)
        {
            _systemUIBtn = GetComponent<SystemEntranceUIBtn>();
        }
        else if (SystemBtnType == SystemBtnType.SystemNormalUIBtn)
        {
            _systemUIBtn = GetComponent<SystemNormalUIBtn>();
        }
        // Init must come first, because SetData reads the SystemBtn that Init stores.
        _systemUIBtn.Init(this);
        _systemUIBtn.SetData();
    }
    private void Update()
    {
        if (!Application.isPlaying)
        {
            // The stored type starts at the enum's default value. The sync therefore first runs
            // when the field differs from that default, and afterwards only on inspector changes.
            if (_oldSystemBtnType_editorMode != SystemBtnType)
            {
                if (SystemBtnType == SystemBtnType.SystemTownUIBtn)
                {
                    if (GetComponent<SystemTownUIBtn>() == null)
                        gameObject.AddComponent<SystemTownUIBtn>();
                    // DestroyImmediate is used because edit mode has no frame loop to carry out a
                    // deferred Destroy.
                    if (GetComponent<SystemEntranceUIBtn>() != null)
                        DestroyImmediate(GetComponent<SystemEntranceUIBtn>());
                    if (GetComponent<SystemNormalUIBtn>() != null)
                        DestroyImmediate(GetComponent<SystemNormalUIBtn>());
                }
                if (SystemBtnType == SystemBtnType.SystemEntranceUIBtn)
                {
                    if (GetComponent<SystemEntranceUIBtn>() == null)
                        gameObject.AddComponent<SystemEntranceUIBtn>();
                    if (GetComponent<SystemTownUIBtn>() != null)
                        DestroyImmediate(GetComponent<SystemTownUIBtn>());
                    if (GetComponent<SystemNormalUIBtn>() != null)
                        DestroyImmediate(GetComponent<SystemNormalUIBtn>());
                }
                if (SystemBtnType == SystemBtnType.SystemNormalUIBtn)
                {
                    if (GetComponent<SystemNormalUIBtn>() == null)
                        gameObject.AddComponent<SystemNormalUIBtn>();
                    if (GetComponent<SystemTownUIBtn>() != null)
                        DestroyImmediate(GetComponent<SystemTownUIBtn>());
                    if (GetComponent<SystemEntranceUIBtn>() != null)
                        DestroyImmediate(GetComponent<SystemEntranceUIBtn>());
                }
                _oldSystemBtnType_editorMode = SystemBtnType;
            }
        }
    }
}
