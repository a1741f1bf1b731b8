/*
 * Shows a menu in an immediate-mode GUI window with id 100 while it has entries. The buttons are
 * stacked 30 units apart starting at y 20. Clicking one runs its callback and empties the list,
 * which hides the window on the next OnGUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateGUIMenu
{
    public Rect Position = new Rect(0, 0, 100, 100);
    private float _curV = 20;
    private float _curH = 0;
    private float _v = 30;
    private float _h = 100f;
    private List<GUIMenuData> _datas = new List<GUIMenuData>();
    public void Open(List<GUIMenuData> datas, Vector2 position)
    {
        _datas = datas;
        Position.x = position.x;
        Position.y = position.y;
    }

    public void Update()
    {
    }

    public void OnGUI()
    {
        if (_datas == null || _datas.Count == 0)
        {
            return;
        }

        // The size comes from the previous DoWindow pass; with 3 entries _curV ends at 20 + 3·30 =
        // 110, so the height is 140. The first frame uses 50.
        Position.width = _curH + _h;
        Position.height = _curV + _v;
        Position = GUI.Window(100, Position, DoWindow, "更改类型");
    }

    private void DoWindow(int windowId)
    {
        _curH = 0;
        _curV = 20;
        _v = 30f;
        _h = 100f;
        for (int i = 0; i < _datas.Count; i++)
        {
            if (GUI.Button(new Rect(_curH, _curV, _h, _v), _datas[i].Descript))
            {
                Debug.LogError("执行回调");
                _datas[i].callBack();
                // _datas is the caller's list, so this clears that list too.
                _datas.Clear();
                break;
            }
            _curV += _v;
        }
    }
}
