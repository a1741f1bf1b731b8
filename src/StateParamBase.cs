/*
 * Holds a state's parameters and builds its editor node. SetState binds the state and parses its
 * saved parameter string, and ToString produces the string that SetPositionData saves. InitGUI
 * creates the StateGUIItem once, places it at State.Position and draws a transition to each
 * target. _curHorizon and _curVetical form a layout cursor that InitGUI resets and AddVetical
 * moves.
 */
using UnityEngine;

public class StateParamBase
{
    public float _horizon = 80;
    public float _vetical = 20;

    public float _curHorizon = 0;
    public float _curVetical = 0;

    protected bool _createGUI = false;

    public Transform Parent;

    protected StateBase _state;

    public bool CanDrage = true;//这个为false，节点间的连线不变

    public float CurVetical
    {
        get { return _curVetical; }
    }

    public bool CreateGUI
    {
        get
        {
            return _createGUI;
        }
        set
        {
            _createGUI = value;
        }
    }

    public StateBase State
    {
        get { return _state; }
        set { _state = value; }
    }

    public void SetState(StateBase state)
    {
        if (state != null)
        {
            _state = state;
        }

        if (state != null)
        {
            // Parse reads the state's AIStateData, so the state must already have its data.
            Parse(state.AIStateData.StateParam);
        }
    }

    public override string ToString()
    {
        return string.Empty;
    }
    public virtual void Parse(string str)
    {
    }
    public virtual void OnGUI()
    {

    }

    public virtual void AddVetical(int fuhao = 1)
    {

        // fuhao gives the direction: 1 advances the cursor by _vetical (20 by default) and -1
        // moves it back by the same amount.
        _curVetical += fuhao * _vetical;
    }

    public virtual void AddVeticalDescript()
    {
        _curVetical += 20; 
    }

    public virtual void InitGUI()
    {
        // Once built, the node is left alone until CreateGUI is cleared, as AddToState and
        // DestroyThis do.
        if (_createGUI)
        {
            return;
        }

        if (SingleGameGUIController.Instance == null)
        {
            return;
        }


        _curHorizon = 0;
        _curVetical = 0;
        if (State.StateGUIItem == null)
        {

            State.StateGUIItem = GameObject.Instantiate(SingleGameGUIController.Instance.StateGUIController.StateGUIItemPref.gameObject).GetComponent<StateGUIItem>();
        }
        State.StateGUIItem.Init(State, CanDrage);
        // The first build caches the scene root as Parent and applies GuiScaleValue; a later
        // rebuild finds Parent already set and uses unit scale.
        if (Parent == null)
        {
            Parent = SingleGameGUIController.Instance.StateGUIController.StatesRoot.transform;
            State.StateGUIItem.transform.parent = Parent;
            State.StateGUIItem.transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue,
                   SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);
        }
        else
        {
            State.StateGUIItem.transform.parent = Parent;
            State.StateGUIItem.transform.localScale = Vector3.one;
        }

        State.StateGUIItem.transform.localPosition = new Vector3(State.Position.x, State.Position.y, 0);


        foreach (StateBase state in State.ToStates)
        {
            SingleGameGUIController.Instance.StateGUIController.DrawTransition(State, state);
        }
        _createGUI = true;
    }


}
