/*
 * Shows or hides a red-dot marker according to RedPointManager.Pass for this component's type, id
 * and three parameters. Init hides the marker, gives it a red default sprite if none is set,
 * registers with the manager and refreshes. It runs only once until OnDisable or OnDestroy
 * unregisters the component and clears the flag. SetId and OnEnable call Init and fall back to
 * UpdateUI when Init was already done. Normal-type points skip OnEnable, so they first register
 * through SetId.
 */
using UnityEngine;
using System;

/// <summary>
/// RedPoint 要求每个红点的位置应该默认有一个获取红点时的显示UI对象
/// </summary>
public class RedPoint : MonoBehaviour
{
    public GameObject RedPointObj;  //红点默认显示的UI
    public GameObject m_AdditionObj;
    public RedPointType RedPointType;  //红点类型

    public HudType HudType;  //背景板的类型

    public Func<bool, bool> OnUpdateUICallback;

    private bool _init = false;
    private UI2DSprite _redPointSprite;
    private int _id;
    private int _param1;
    private int _param2;
    private int _param3;
    private float _lastUpdateUITime;


    public bool Init()
    {
        if (_init)
        {
            return false;
        }
        if (RedPointObj == null)
        {
            return false;
        }
        
        RedPointObj.gameObject.SetActive(false);
        _redPointSprite = RedPointObj.GetComponent<UI2DSprite>();
        // The default sprite is loaded only when the sprite component exists but has none
        // assigned.
        if (_redPointSprite != null && _redPointSprite.sprite2D == null)
        {
            _redPointSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/$Common/RedPoint");
            _redPointSprite.color = new Color(1, 0, 0);
        }

        RedPointManager.Instance.Add(this);

        UpdateUI();
        _init = true;
        return true;
    }

    public void SetId(int id, int param1 = 0, int param2 = 0, int param3 = 0)
    {
        _id = id;
        _param1 = param1;
        _param2 = param2;
        _param3 = param3;

        // New ids still refresh the display when Init declines because it already ran.
        if (!Init())
        {
            UpdateUI();
        }
    }

    private void OnEnable()
    {
        if (RedPointType == RedPointType.Normal)                //红点TYPE 为0
        {
            return;
        }
        if (!Init())
        {
            UpdateUI();
        }
    }

    private void OnDisable()
    {
        // Clearing the flag lets the next OnEnable or SetId register the component again.
        _init = false;
        RedPointManager.Instance.Remove(this);
    }

    private void OnDestroy()
    {
        _init = false;
        RedPointManager.Instance.Remove(this);
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        if (RedPointObj == null)
        {
            return;
        }
        bool pass = RedPointManager.Instance.Pass(RedPointType, _id, _param1, _param2, _param3);
        RedPointObj.SetActive(pass);

        // m_AdditionObj follows the callback's answer, which receives the main marker's state.
        // Both the callback and the object must be set for it to change.
        if (OnUpdateUICallback != null && m_AdditionObj != null)
        {
            m_AdditionObj.SetActive(OnUpdateUICallback(pass));
        }
        
        if (RedPointType != RedPointType.Normal)
        {
            _lastUpdateUITime = Time.time;
        }
    }
}
