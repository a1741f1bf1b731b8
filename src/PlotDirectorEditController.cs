/*
 * Editor view for one plot: it collects every PlotDirectorData row with the selected plot id from
 * the global DataManager list, shows each row as a state node in a grid, and lets the user add,
 * delete or change the type of rows through a pop-up menu. _datas and _states are parallel lists,
 * so after Show index i of one matches index i of the other, and each menu callback finds its row
 * through the clicked state's index. RefreshData copies node edits and the description input back
 * into the rows and runs before each edit or save. Picking, adding or deleting a plot changes
 * _curPlotId and reloads through Init.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


public class PlotDirectorEditController : MonoBehaviour
{
    /// <summary>
    /// 当前编辑的剧情Id
    /// </summary>
    public int _curPlotId = 40000;

    public UIInput AddDescriptInput;
    public UILabel CurInfoLbl;
    private List<PlotDirectorData> _datas;
    /// <summary>
    /// 状态
    /// </summary>
    private List<StateBase> _states;
    /// <summary>
    /// 加载时状态的根节点
    /// </summary>
    public Transform StateRoot;
    /// <summary>
    /// 双击状态
    /// </summary>
    private StateBase _doubleClickState;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        _datas = new List<PlotDirectorData>();
        // Rows keep the order of the global list, and that order decides where each node is
        // placed.
        for (int i = 0;i < DataManager.PlotDirectorData.Objects.Count;i ++ )
        {
            if (DataManager.PlotDirectorData.Objects[i].PlotId == _curPlotId)
            {
                _datas.Add(DataManager.PlotDirectorData.Objects[i]);
            }
        }

        Show(_datas);
    }

    /// <summary>
    /// 显示状态
    /// </summary>
    public void Show(List<PlotDirectorData> datas)
    {
        _datas = datas;
        // Old nodes are destroyed before new ones are built, so each call rebuilds the whole view;
        // an empty list leaves no nodes.
        if (_states !=null && _states.Count !=0)
        {
            for (int i =0; i< _states.Count;i ++)
            {
                _states[i].DestroyThis();
            }
        }

        _states = new List<StateBase>();
        for (int i =0 ; i< _datas.Count;i ++)
        {
            AIStateData data = new AIStateData();
            data.StateType = (int)_datas[i].EventType;
            data.StateParam = _datas[i].EventParam;
            // Each row is wrapped in an AIStateData so the shared state factory can build its
            // node, with the event type as the state type and the parameter string as the state
            // parameter.
            StateBase stateBase = StateFactory.Instance.CreateState(data, null, null);
            stateBase.StateParam.Parent = StateRoot.transform;
            // Example: index 10 goes to column 2, row 1, which is x 160, y -180.
            stateBase.Position.x = (i % 8) * 80;//暂时一行8个。
            stateBase.Position.y = (i / 8) * -180;
            stateBase.StateParam.CanDrage = false;
            _states.Add(stateBase);
        }

        // With no rows the label keeps its earlier text.
        if(_datas.Count >0)
        {
            CurInfoLbl.text = "剧情Id:" + _datas[0].PlotId + "      " + _datas[0].Descript;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        if (_states !=null && _states.Count !=0)
        {
            foreach (StateBase stateBase in _states)
            {
                stateBase.OnGUI();
            }
        }
    }

    /// <summary>
    /// 双击状态
    /// </summary>
    public void OnMouseDoubleClick(StateBase state)
    {
        _doubleClickState = state;
    }

    /// <summary>
    /// 状态操作菜单
    /// </summary>
    public void Change(StateBase state)
    {
        StateBase State  = state;

        List<GUIMenuData> data = new List<GUIMenuData>();
        GUIMenuData menuData = new GUIMenuData();
        menuData.Descript = "添加状态";
        menuData.callBack = () => {
            // Node edits are pulled back first so the copy below takes the current values.
            RefreshData();
            // The copy is inserted at the clicked index, which moves the original one place later,
            // and every later row gets Id + 1. Example: with ids 100–103 and index 1 clicked, the
            // copy takes 101 and the old 101, 102, 103 become 102, 103, 104. _states is rebuilt
            // only in Show, so IndexOf keeps returning the clicked index.
            PlotDirectorData stateData = _datas[_states.IndexOf(State)].Clone();
            if (_datas.Count >0)
            {
                stateData.Id = _datas[_states.IndexOf(State)].Id;
                stateData.PlotId = _datas[_states.IndexOf(State)].PlotId;
            }
            _datas.Insert(_states.IndexOf(State), stateData);
            if (_states.IndexOf(State) < _datas.Count - 1)
            {
                for (int i = _states.IndexOf(State) + 1; i < _datas.Count; i++)
                {
                    _datas[i].Id = _datas[i].Id + 1;
                }
            }
            Show(_datas);
            SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
        };
        data.Add(menuData);

        // Delete is offered only when the state type is neither AIBehaviorNothing nor
        // AIBehaviorHit; the two nested ifs together make that test.
        if(State.AIStateData.StateType != (int)StateType.AIBehaviorNothing)
        if (State.AIStateData.StateType != (int)StateType.AIBehaviorHit)
        {
            GUIMenuData deleteData = new GUIMenuData();
            deleteData.Descript = "删除状态";
            deleteData.callBack += () => {
                RefreshData();
                // Rows after the removed one move down into its slot: with ids 100–103 and index 1
                // deleted, 102 and 103 become 101 and 102.
                _datas.RemoveAt(_states.IndexOf(State));
                if (_states.IndexOf(State) < _datas.Count - 1)
                {
                    for (int i = _states.IndexOf(State); i < _datas.Count; i++)
                    {
                        _datas[i].Id = _datas[i].Id - 1;
                    }
                }
                Show(_datas);
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            data.Add(deleteData);
        }

        foreach (StateType item in Enum.GetValues(typeof(StateType)))
        {
            // This test does not depend on item, so a Nothing or Hit state gets no type-change
            // entries at all.
            if (State.AIStateData.StateType == (int)StateType.AIBehaviorNothing || State.AIStateData.StateType == (int)StateType.AIBehaviorHit)
            {
                continue;
            }
            // menuData2 is declared inside the loop, so each callback captures its own entry and
            // reads its own Typee.
            GUIMenuData menuData2 = new GUIMenuData();
            menuData2.Typee = (int)item;
            menuData2.Descript = ((StateChineseType)item).ToString();
            menuData2.callBack = () =>
            {
                RefreshData();
                int index = _states.IndexOf(State);
                // The replacement row keeps only Id and PlotId from the old one. Its parameter is
                // the factory's default string for the new type, and its other fields are whatever
                // a new PlotDirectorData holds.
                PlotDirectorData stateData = _datas[index];
                _datas.RemoveAt(index);
                PlotDirectorData data2 = new PlotDirectorData();
                StateParamBase param = StateFactory.Instance.CreateStateParam((StateType)(menuData2.Typee));
                data2.Id = stateData.Id;
                data2.PlotId = stateData.PlotId;
                data2.EventType = (StateType)(menuData2.Typee);
                data2.EventParam = param.ToString();
                
                _datas.Insert(index, data2);
                Show(_datas);
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            data.Add(menuData2);
        }
        
        float z = State.Position.y;
        // The menu opens 50 units to the right of the clicked node, with the node position shifted
        // by StateRoot.
        SingleGameGUIController.Instance.StateNGUIMenu.Open(data, (Vector2)State.StateGUIItem.transform.localPosition + (Vector2)StateRoot.transform.localPosition + new Vector2(50f, 0), "状态操作", 1, false);
    }

    /// <summary>
    /// 点击筛选剧情
    /// </summary>
    public void Invoke_SelectPlot()
    {
        List<GUIMenuData> data = new List<GUIMenuData>();

        // Groups all global rows by PlotId; each group has at least one row, and the first row's
        // Descript labels that plot's entry.
        Dictionary<int, List<PlotDirectorData>> map = new Dictionary<int, List<PlotDirectorData>>();
        foreach (PlotDirectorData item in DataManager.PlotDirectorData.Objects)
        {
            if (!map.ContainsKey(item.PlotId))
            {
                map.Add(item.PlotId, new List<PlotDirectorData>());
            }
            map[item.PlotId].Add(item);
        }

        foreach (KeyValuePair<int,List<PlotDirectorData>> item in map)
        {
            GUIMenuData menuData = new GUIMenuData();
            if (item.Value == null || item.Value.Count == 0)
            {
                continue;
            }
            
            menuData.Typee = item.Key;
            menuData.Descript = item.Value[0].Descript;
            // Picking a plot reloads the view and puts its description into the input, which
            // RefreshData later copies into every row.
            menuData.callBack = () => {
                _curPlotId = menuData.Typee;
                Init();
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                AddDescriptInput.value = menuData.Descript;
            };
            data.Add(menuData);
        }

        SingleGameGUIController.Instance.StateNGUIMenu.Open(data, new Vector2(0, 170), "选择剧情", 0, false);
    }

    /// <summary>
    /// 点击保存剧情
    /// </summary>
    public void Invoke_SavePlot()
    {
        // Node edits go back into the rows before writing; SavePlotDirectorData replaces every CSV
        // line whose PlotId appears in _datas.
        RefreshData();
        SaveEditorData.SavePlotDirectorData(_datas);
        if (_datas.Count > 0)
        {
            HudTips.Instance.PlayTip("保存成功" + "\t" + "剧情Id:" + _datas[0].PlotId + "\t" + "描述:" + _datas[0].Descript, 1f, 0f, false, null);
        }
    }

    /// <summary>
    /// 点击增加剧情
    /// </summary>
    public void Invoke_AddPlot()
    {
        // New ids are one more than the largest PlotId and Id in the global list, counted from 0:
        // 40003 and 120 give 40004 and 121, and an empty list gives 1 and 1.
        int musGreaterPlotId = 0;
        int musGreaterId = 0;
        foreach (PlotDirectorData item in DataManager.PlotDirectorData.Objects)
        {
            if (musGreaterPlotId < item.PlotId)
            {
                musGreaterPlotId = item.PlotId;
            }
            if (musGreaterId < item.Id)
            {
                musGreaterId = item.Id;
            }
        }
        musGreaterPlotId++;
        musGreaterId++;
        List<PlotDirectorData> newDatas = new List<PlotDirectorData>();
        PlotDirectorData data = new PlotDirectorData();
        data.EventType = StateType.AIBehaviorPlayAnim;
        AIBehaviorParamPlayAnim param = new AIBehaviorParamPlayAnim();
        data.EventParam = param.ToString();
        data.Id = musGreaterId;
        data.PlotId = musGreaterPlotId;
        newDatas.Add(data);

        for (int i =0 ;i < newDatas.Count;i ++)
        {
            // The new row is added only to the in-memory list; it reaches the CSV when the plot is
            // saved.
            DataManager.PlotDirectorData.Objects.Add(newDatas[i]);
        }
        _curPlotId = musGreaterPlotId;

        Init();
    }

    /// <summary>
    /// 刷新自己控件上的数据
    /// </summary>
    public void RefreshData()
    {
        foreach (StateBase stateBase in _states)
        {
            foreach (PlotDirectorData data in _datas)
            {
                // A row is updated only when it is at the same index as the node and has the same
                // type; every matched row gets the same description from AddDescriptInput.
                if ((int)data.EventType == stateBase.AIStateData.StateType && _states.IndexOf(stateBase) == _datas.IndexOf(data))
                {
                    data.EventParam = stateBase.StateParam.ToString();
                    data.Descript = AddDescriptInput.value;
                }
            }
        }
    }

    /// <summary>
    /// 点击删除剧情
    /// </summary>
    public void Invoke_Delete()
    {
        List<PlotDirectorData> curDatas = new List<PlotDirectorData>();
        for (int i =0 ;i < _datas.Count;i ++)
        {
            if (_datas[i].PlotId == _curPlotId)
            {
                curDatas.Add(_datas[i]);
            }
        }
        for (int i = 0; i< curDatas.Count;i ++)
        {
            _datas.Remove(curDatas[i]);
        }
        for (int i = 0; i < curDatas.Count; i++)
        {
            for (int j = 0; j < DataManager.PlotDirectorData.Objects.Count; j++)
            {
                // Global rows are matched by Id alone, and each deleted row removes only the first
                // match.
                if (DataManager.PlotDirectorData.Objects[j].Id == curDatas[i].Id)
                {
                    DataManager.PlotDirectorData.Objects.RemoveAt(j);
                    break;
                }
            }
        }

        // The view switches to the plot of the first remaining global row; if none remain,
        // _curPlotId stays and Init shows an empty view. The CSV is not written here.
        if (DataManager.PlotDirectorData.Objects.Count > 0)
        {
            _curPlotId = DataManager.PlotDirectorData.Objects[0].PlotId;
        }

        Init();

    }
}
