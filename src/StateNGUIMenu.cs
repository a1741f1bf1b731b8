/*
 * An NGUI popup menu built from GUIMenuData entries. Open places the menu, puts the previous
 * buttons back into a pool, takes buttons from the pool or instantiates the prefab, lays them out
 * in columns of 11, sizes the background and shows the menu. LateUpdate hides it on a
 * middle-button release or on the button chosen by clickIndex. Callbacks usually deactivate the
 * menu themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateNGUIMenu : MonoBehaviour
{
    public GameObject Root;
    public StateGUIButton BtnPrefab;
    public UILabel TitleLbl;
    public UISprite Background;
    public Rect Position = new Rect(0, 0, 100, 100);
    private float _curV = 20;
    private float _curH = 0;
    private float _v = 30;
    private float _h = 100f;
    private List<GUIMenuData> _datas = new List<GUIMenuData>();
    public List<StateGUIButton> AllGUIButtons;
    private List<StateGUIButton> _guiBtnsPool = new List<StateGUIButton>();
    private int _clickIndex = 1;

    public void Open(List<GUIMenuData> datas, Vector2 position, string title = "状态修改", int clickIndex = 1, bool worldPos = false)
    {
        _datas = datas;
        _clickIndex = clickIndex;
        Position.x = position.x;
        Position.y = position.y;

        // A null or empty list returns here, leaving the current buttons and visibility unchanged.
        if (_datas != null && _datas.Count != 0)
        {
            Position.width = _curH + _h;
            Position.height = _curV + _v;
            TitleLbl.text = title;
            if (worldPos)
            {
                transform.position = position;
            }
            else
            {
                transform.localPosition = position;
            }
        }
        else
        {
            return;
        }

        //已存的回收
        if (AllGUIButtons != null)
        {
            // Every button shown last time is pooled and hidden, so AllGUIButtons is empty
            // afterwards and the creation block below always runs.
            foreach (var i in AllGUIButtons)
            {
                _guiBtnsPool.Add(i);
                i.gameObject.SetActive(false);
            }
            AllGUIButtons.Clear();
        }

        //创建
        if (AllGUIButtons == null || AllGUIButtons.Count == 0)
        {
            AllGUIButtons = new List<StateGUIButton>();
            for (int i = 0; i < _datas.Count; i++)
            {
                StateGUIButton btn = null;
                // Pooled buttons are reused in insertion order before any new one is instantiated.
                if (_guiBtnsPool != null && _guiBtnsPool.Count != 0)
                {
                    btn = _guiBtnsPool[0];
                    _guiBtnsPool.RemoveAt(0);
                }
                else
                {
                    btn = Instantiate(BtnPrefab.gameObject).GetComponent<StateGUIButton>();
                }
                // Buttons stay hidden until the layout loop has set their text and callback.
                btn.gameObject.SetActive(false);
                btn.transform.parent = Root.transform;
                btn.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                AllGUIButtons.Add(btn);
            }
        }

        _curH = 0;
        _curV = -40f;
        _v = 30f;
        _h = 100f;
        for (int i = 0; i < AllGUIButtons.Count; i++)
        {
            AllGUIButtons[i].Init(null, new Vector2(_curH, _curV));
            AllGUIButtons[i].SetDescript(_datas[i].Descript);
            AllGUIButtons[i].ClickCallback(datas[i].callBack);
            AllGUIButtons[i].gameObject.SetActive(true);
            // Integer division picks the column: buttons 0–10 sit at x 0, from y -40 down to -340,
            // and the 11th resets y to -40 with x 100.
            _curH = (i + 1) / 11 * _h;
            if ((i + 1) % 11 == 0)
            {
                _curV = -40;
            }
            else
            {
                _curV -= _v;
            }
        }
        // For example, 5 entries give 61, and 15 give (int)116.5 + 61 = 177.
        Background.width = (int)(116.5f * (_datas.Count / 11)) + 61;
        if (_datas.Count >  11)
        {
            Background.height = 366;
        }
        else
        {
            // 4 entries give 30·4 + 25 = 145; more than 11 fix the height at 366.
            Background.height = (int)(_v * _datas.Count) + 25;
        }
        gameObject.SetActive(true);
    }

    public void LateUpdate()
    {
        // clickIndex 1 closes on a left-button release, and any other value closes on a
        // right-button release, so the right click that opened a node menu does not close it.
        int realIndex = _clickIndex == 1 ? 0 : 1;
        //左右键 关闭
        if (Input.GetMouseButtonUp(2) || Input.GetMouseButtonUp(realIndex))
        {
            gameObject.SetActive(false);
        }
    }

    public void OnGUI()
    {
    }
}

public class GUIMenuData
{
    /// <summary>
    /// Set only for type-change entries, whose callback copies it into the state type.
    /// </summary>
    public int Typee;
    public string Descript;
    public Callback callBack;
}
