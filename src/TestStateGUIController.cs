/*
 * Runs the AI state editor for one selected character. While enabled, it listens for the TEST_AI
 * broadcast and rebinds to the sent character, whose AI controller's States dictionary it edits
 * directly. OnGUI draws every condition and state, then the scale slider. Nodes call back into it
 * to create property controls, draw transitions and link double-clicked states. Toolbar handlers
 * select, add or cancel, save and delete AIs and toggle pause and folding; most end by
 * broadcasting TEST_AI, which goes back through OnSelectCharacter to refresh the view.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateGUIController : MonoBehaviour
{
    public UILabel CurAIInfoLbl;
    public GameObject StatesRoot;
    public GameObject Root;
    private Rect _defaultWindowRect;
    public Rect WindowRect { get { return _windowRect; } }
    /// <summary>
    /// Copied from _defaultWindowRect on the first OnGUI call; Awake has already set that rect from
    /// half the screen width, 60% of the width and 90% of the height.
    /// </summary>
    private Rect _windowRect;
    private bool _init = false;
    private SkillData _skillData;
    private CharacterBase _character;
    /// <summary>
    /// The selected character's controller dictionary itself, so editor changes act on the live AI.
    /// </summary>
    private Dictionary<int, StateBase> _states;

    public float ToolBarHeight = 50;

    public GameObject SaveAIBtn;
    public GameObject SelectAIBtn;
    public GameObject AddAIBtn;
    public UILabel AddAIIdLbl;
    public UILabel AddAILbl;
    /// <summary>
    /// True from starting a new AI until it is saved or cancelled; selecting another AI is refused
    /// meanwhile.
    /// </summary>
    private bool _savingAI = false;
    private int _oldAIBeforeAdd = 1;
    private int _addAIId = 1;
    /// <summary>
    /// Ids of the two default states that Invoke_AddAI created, used to remove their records on
    /// cancel.
    /// </summary>
    private List<int> _addingStateIds;
    public UIInput AddDescriptInput;
    public List<StateTransition> AllTransitions;
    private float _curHorizonal = 0;
    private float _curVetical = 0;
    private float _horizonal = 150f;
    private float _vetical = 60f;
    /// <summary>
    /// Each StateGUIItem reads this in Update as its scale.
    /// </summary>
    public float GuiScaleValue = 0.6f;
    public List<StateGUIControlValue> StateGUIControlValues;
    public StateGUIItem StateGUIItemPref;
    /// <summary>
    /// Used by CreateStateGUIControl; the first entry with a matching GuiControlType is
    /// instantiated, and no match returns null.
    /// </summary>
    public ConditionGUIItem ConditionGUIItemPref;

    public void Init()
    {
        UpdateAddAIDisplay();
        UpdateOtherBtn();
    }

    void Awake()
    {
        _defaultWindowRect = new Rect(Screen.width * 0.5f, 0, Screen.width * 0.6f, Screen.height * 0.9f);
        Init();
    }

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_TEST.TEST_AI.ToString(), OnTestAI);
    }

    void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_TEST.TEST_AI.ToString(), OnTestAI);
    }

    void OnTestAI(CharacterBase character)
    {
        OnSelectCharacter(character);
    }

    private void OnAddCharacter(CharacterBase character)
    {
        _character = character;
        // Only enemy characters bind their states; other types only set _character.
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
        {
            _states = character.CharAICtrl.States;
        }
    }

    void OnGUI()
    {
        if (!_init)
        {
            _windowRect = _defaultWindowRect;
        }
        _init = true;

        // Conditions are drawn before states, so the states' immediate-mode GUI draws over them.
        if (_states != null && _states.Count != 0)
        {
            foreach (var i in _states)
            {
                foreach (var stateData in i.Value.Conditions)
                {
                    stateData.OnGUI();
                }
            }
        }

        if (_states != null && _states.Count != 0)
        {
            foreach (var i in _states)
            {
                i.Value.OnGUI();
            }
        }

        GUIFunctionBtn();
    }

    void Update()
    {
        ModifyStateLogic();
    }

    void ModifyStateLogic()
    {
    }

    public void OnMouseDoubleClick(StateBase state)
    {
        // state is the node just double-clicked, whose flag StateGUIItem set. Any other state
        // whose flag is still set becomes the start of a new condition. Every state here needs a
        // StateGUIItem, since its flag is read.
        StateBase stateMouseDoubleClicked = null;
        if (_states != null && _states.Count != 0)
        {
            foreach (var i in _states)
            {
                if (i.Value != state && i.Value.StateGUIItem.MouseDoubleClick)
                {
                    stateMouseDoubleClicked = i.Value;
                    i.Value.StateGUIItem.MouseDoubleClick = false;
                    state.StateGUIItem.MouseDoubleClick = false;
                    break;
                }
            }
        }
        if (stateMouseDoubleClicked != null)
        {
            stateMouseDoubleClicked.Manager.AddCondition(stateMouseDoubleClicked, state);
        }
    }

    public void DoWindow(int windowId)
    {
    }

    public void DrawTransition(StateBase startState, StateBase endState)
    {
        // Transitions requested while the editor is inactive are not drawn.
        if (!gameObject.activeSelf)
        {
            return;
        }
        //State Transition
        var stateTransitionPref = Resources.Load("Other/StateTransition") as GameObject;
        var stateTransition = Instantiate(stateTransitionPref.gameObject);
        stateTransition.transform.parent = StatesRoot.transform;
        stateTransition.transform.localScale = Vector3.one;
        stateTransition.transform.localPosition = Vector3.zero;
        var list = stateTransition.GetComponent<StateTransition>();
        list.Init(startState, endState);
        AllTransitions.Add(list);
    }

    public void GUIFunctionBtn()
    {
        _curVetical = 0;
        // The slider sits at y 0 + 60 + 60 = 120, 150 wide.
        _curVetical += _vetical + _vetical;
        GuiScaleValue = GUI.HorizontalSlider(new Rect(_curHorizonal, _curVetical, _horizonal, _vetical), GuiScaleValue, 0, 0.6f);
    }

    public StateGUIControlBase CreateStateGUIControl(Transform parent, GuiControlType type, string value, Vector3 position)
    {
        StateGUIControlBase stateGUIControl = null;
        foreach (var i in StateGUIControlValues)
        {
            if (i.GuiControlType == type)
            {
                stateGUIControl = Instantiate(i.StateGUIControl.gameObject).GetComponent<StateGUIControlBase>();
                stateGUIControl.transform.parent = parent;
                stateGUIControl.transform.localScale = Vector3.one;
                stateGUIControl.Init(value, position);
                break;
            }
        }
        return stateGUIControl;
    }

    public void Invoke_SelectAI()
    {
        if (_savingAI)
        {
            Debug.LogError("先保存，再选择");
            HudManager.Instance.OpenHud(HudType.HudTips, false);
            HudTips.Instance.PlayTip("先保存或取消保存，再选择");
            return;
        }

        List<GUIMenuData> datas = new List<GUIMenuData>();
        // Keeps one entry per AIId, with the description of the first record found for that id.
        Dictionary<int, string> AIIdToDescriptDic = new Dictionary<int, string>();
        foreach (var i in DataManager.AIStateData)
        {
            if (!AIIdToDescriptDic.ContainsKey(i.AIId))
            {
                AIIdToDescriptDic.Add(i.AIId, i.Descript);
            }
        }

        foreach (var i in AIIdToDescriptDic)
        {
            int aiId = i.Key;
            var guiMenuData = new GUIMenuData();
            guiMenuData.Descript = string.Format(i.Value + "(Id:{0})", aiId);
            guiMenuData.callBack = () =>
            {
                // Choosing the AI already running just closes the menu; otherwise the controller
                // is reinitialised and loads the chosen AI, and the broadcast rebinds the editor.
                if (aiId == _character.CharAICtrl.CurAIId)
                {
                    SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                    return;
                }
                _character.CharAICtrl.Init(_character);
                _character.CharAICtrl.InitAI(aiId);
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character);
            };
            datas.Add(guiMenuData);
        }
        // clickIndex 0 makes this menu close on a right-button release.
        SingleGameGUIController.Instance.StateNGUIMenu.Open(datas, SelectAIBtn.transform.localPosition + new Vector3(50, 0, 0), "选择状态", 0, false);
    }

    public void OnSelectCharacter(CharacterBase character)
    {
        gameObject.SetActive(true);
        if (_character != null)
        {
            // Switching to a different character clears the previous one's AI first.
            if (_character != character)
            {
                _character.CharAICtrl.ClearAll();
            }
        }
        _character = character;
        SingleGameGUIController.Instance.StateGUIController._states = _character.CharAICtrl.States;

        UpdateCurAIInfoLbl(_character.CharAICtrl.CurAIId);
        UpdateAddAIDisplay();

        UpdateOtherBtn();
    }

    public void Invoke_SaveAI()
    {
        // A description is required; it is written into every state's data before saving.
        if (String.IsNullOrEmpty(AddDescriptInput.value))
        {
            HudManager.Instance.OpenHud(HudType.HudTips, false);
            HudTips.Instance.PlayTip("请填写状态描述");
            return;
        }

        var Id = 0;
        List<AIStateData> DataList = new List<AIStateData>();
        // Needs a selected character, since _states is read. Id ends up as the AIId of the last
        // state enumerated; with no states it stays 0 and an empty list is saved.
        foreach (var i in _states)
        {
            i.Value.SetPositionData();
            DataList.Add(i.Value.AIStateData);
            Id = i.Value.AIStateData.AIId;
            i.Value.AIStateData.Descript = AddDescriptInput.value;
        }

        SaveEditorData.SaveAIStateData(DataList);

        // Leaving add mode before UpdateAddAIDisplay makes the label offer the next free AIId
        // again.
        _savingAI = false;
        var desrt = AddDescriptInput.value;
        UpdateAddAIDisplay();
        HudManager.Instance.OpenHud(HudType.HudTips, false);
        HudTips.Instance.PlayTip("保存成功" + "\t" + "AIId:" + Id + "\t" + "描述:" + desrt);
    }

    public void Invoke_AddAI()
    {
        // Cancel path: the new states' records are collected first and removed afterwards, so
        // DataManager.AIStateData is not changed while it is being enumerated.
        if (_savingAI)
        {
            List<AIStateData> allAIStateDataAddingIds = new List<AIStateData>();
            for (int i = 0; i < _addingStateIds.Count; i++)
            {
                foreach (var j in DataManager.AIStateData)
                {
                    if (j.Id == _addingStateIds[i])
                    {
                        allAIStateDataAddingIds.Add(j);
                    }
                }
            }

            for (int i = 0; i < allAIStateDataAddingIds.Count; i++)
            {
                if (DataManager.AIStateData.Remove(allAIStateDataAddingIds[i]))
                {
                }
            }
            _addingStateIds = new List<int>();
            // The AI that was running before the add is loaded again.
            _character.CharAICtrl.InitAI(_oldAIBeforeAdd);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character);
        }
        else
        {
            // Add path: the current AI is remembered and cleared, then a Nothing state at 0;0 and
            // a Hit state at -100;0 are created under _addAIId.
            _oldAIBeforeAdd = _character.CharAICtrl.CurAIId;
            _character.CharAICtrl.ClearAll();
            _addingStateIds = new List<int>();
            StateParamBase stateParam;
            {
                stateParam = StateFactory.Instance.CreateStateParam(StateType.AIBehaviorNothing);
                AIStateData aiStateData = new AIStateData();
                aiStateData.Id = DataManager.GetMaxStateId() + 1;
                aiStateData.AIId = _addAIId;
                aiStateData.StateType = (int)StateType.AIBehaviorNothing;
                aiStateData.StateParam = stateParam.ToString();
                aiStateData.ToStateIds = string.Empty;
                aiStateData.ConditionTypes = string.Empty;
                aiStateData.ConditionParams = string.Empty;
                aiStateData.Position = "0;0";
                aiStateData.Descript = string.Empty;
                StateBase stateBase = StateFactory.Instance.CreateState(aiStateData, _character, _character.CharAICtrl);
                _character.CharAICtrl.AddDefaultState(stateBase, false);
                _addingStateIds.Add(aiStateData.Id);
            }

            {
                stateParam = StateFactory.Instance.CreateStateParam(StateType.AIBehaviorHit);
                AIStateData aiStateData = new AIStateData();
                aiStateData.Id = DataManager.GetMaxStateId() + 1;
                aiStateData.AIId = _addAIId;
                aiStateData.StateType = (int)StateType.AIBehaviorHit;
                aiStateData.StateParam = stateParam.ToString();
                aiStateData.ToStateIds = string.Empty;
                aiStateData.ConditionTypes = string.Empty;
                aiStateData.ConditionParams = string.Empty;
                aiStateData.Position = "-100;0";
                aiStateData.Descript = string.Empty;
                StateBase stateBase = StateFactory.Instance.CreateState(aiStateData, _character, _character.CharAICtrl);
                _character.CharAICtrl.AddDefaultState(stateBase, false);
                _addingStateIds.Add(aiStateData.Id);
            }
            _character.CharAICtrl.InitAI(_addAIId);
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character);
        }
        // Flipped after either branch, so each call alternates between starting and cancelling an
        // add.
        _savingAI = !_savingAI;

        UpdateAddAIDisplay();
    }

    public void Invoke_DeleteAI()
    {
        var Id = 0;
        List<AIStateData> DataList = new List<AIStateData>();
        foreach (var i in _states)
        {
            i.Value.SetPositionData();
            DataList.Add(i.Value.AIStateData);
            Id = i.Value.AIStateData.AIId;
            i.Value.AIStateData.Descript = AddDescriptInput.value;
        }

        // AIId 1 cannot be deleted; after any other delete the character falls back to AI 1.
        if (Id == 1)
        {
            HudManager.Instance.OpenHud(HudType.HudTips, false);
            HudTips.Instance.PlayTip("AIId=1是不能删除的亲~");
            return;
        }

        SaveEditorData.DeleteAIStateData(DataList);
        HudManager.Instance.OpenHud(HudType.HudTips, false);
        HudTips.Instance.PlayTip(string.Format("删除{0}成功， 回滚到AIId:{1}", Id, 1));

        _character.CharAICtrl.InitAI(1);
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), _character);
    }

    public void UpdateAddAIDisplay()
    {
        if (_savingAI)
        {
            AddAILbl.text = "取消AI";
            // In add mode the label shows the highest AIId, otherwise that value plus one; if
            // GetMaxAIId returns 5 when idle, it shows 6.
            _addAIId = DataManager.GetMaxAIId();
        }
        else
        {
            AddAILbl.text = "添加AI";
            _addAIId = DataManager.GetMaxAIId() + 1;
        }
        if (_states != null)
        {
            foreach (var state in _states)
            {
                if (state.Value.AIStateData.Descript == null)
                {
                    state.Value.AIStateData.Descript = string.Empty;
                }
                // The input shows the description of the first state enumerated; a null
                // description is replaced with an empty string.
                AddDescriptInput.value = state.Value.AIStateData.Descript.ToString();
                break;
            }
        }
        AddAIIdLbl.text = _addAIId.ToString();
    }

    public void UpdateCurAIInfoLbl(int aiId)
    {
        var stateDic = DataManager.GetAIStateDatas(aiId);
        if (stateDic == null || stateDic.Count == 0)
        {
            CurAIInfoLbl.text = "当前AI信息:无";
            return;
        }
        string desrt = string.Empty;
        foreach (var i in stateDic)
        {
            desrt = i.Value.Descript;
            break;
        }
        // NGUI colour tags show the id in red and the description in green.
        CurAIInfoLbl.text = string.Format("当前AI信息: AIId:[ff0000]{0}[-] 描述:[00ff00]{1}[-]", aiId, desrt);
    }

    #region
    public bool FoldState { get { return _foldState; } }
    public bool FoldCondition { get { return _foldCondition; } }
    private bool _pauseAI = false;
    public UILabel PauseAIBtnLbl;
    private bool _foldState = false;
    public UILabel FoldStateBtnLbl;
    private bool _foldCondition = false;
    public UILabel FoldConditionBtnLbl;
    /// <summary>
    /// Each toggle calls UpdateOtherBtn, which refreshes all three labels and reapplies all three
    /// settings.
    /// </summary>
    public void Invoke_PauseAI()
    {
        _pauseAI = !_pauseAI;
        UpdateOtherBtn();
    }
    public void Invoke_FoldSate()
    {
        _foldState = !_foldState;
        UpdateOtherBtn();
    }
    public void Invoke_FoldCondition()
    {
        _foldCondition = !_foldCondition;
        UpdateOtherBtn();
    }
    public void Invoke_DoAI()
    {
        // Restarts the selected character's AI through ResetStateAI.
        _character.CharAICtrl.ResetStateAI();
    }
    public void UpdateOtherBtn()
    {
        if (_pauseAI)
        {
            PauseAIBtnLbl.text = "取消暂停";
        }
        else
        {
            PauseAIBtnLbl.text = "暂停AI";
        }

        if (_foldState)
        {
            FoldStateBtnLbl.text = "取消折叠状态";
        }
        else
        {
            FoldStateBtnLbl.text = "折叠状态";
        }


        if (_foldCondition)
        {
            FoldConditionBtnLbl.text = "取消折叠条件";
        }
        else
        {
            FoldConditionBtnLbl.text = "折叠条件";
        }

        if (_states != null)
        {
            //state折叠
            foreach (var i in _states)
            {
                // States or conditions without a GUI item are skipped.
                if (i.Value.StateGUIItem == null)
                {
                    continue;
                }
                i.Value.StateGUIItem.Fold(_foldState);
            }

            //折叠条件
            foreach (var i in _states)
            {
                foreach (var j in i.Value.Conditions)
                {
                    if (j.ConditionGUIItem == null)
                    {
                        continue;
                    }
                    j.ConditionGUIItem.Fold(_foldCondition);
                }

            }
        }


        //暂停AI
        foreach (var i in CharacterManager.Instance.AllCharacters)
        {
            foreach (var j in i.Value)
            {
                j.CharAICtrl.Enable = !_pauseAI;
            }
        }
    }
    #endregion
}

/// <summary>
/// Serializable so that the list can be filled in the Unity inspector.
/// </summary>
[Serializable]
public class StateGUIControlValue
{
    public GuiControlType GuiControlType;
    public StateGUIControlBase StateGUIControl;
}
