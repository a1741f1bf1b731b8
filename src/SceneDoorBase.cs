/*
 * Turns a spawned character into a wave-transfer door that opens as the target character nears and
 * changes wave when it steps in. Init runs lazily from the first Update after each enable, finds
 * the door's transfer index from the matching spawner in the current wave, and targets the main
 * role. ADD_ROLE_CHARACTER later retargets it. Update then steps through Close, StartOpen, Open
 * and Over, and Over does nothing further.
 */
using UnityEngine;

public class SceneDoorBase : MonoBehaviour
{
    private CharacterBase _character;
    private CharacterBase _target;
    private SceneDoorState _sceneDoorState;
    private LevelModeBase _levelMode;
    private bool _init;
    /// <summary>
    /// -1 means no transfer wave was found, and Update then does nothing.
    /// </summary>
    private int _transDoorIndex = -1;
    public virtual void Init()
    {
        _character = this.GetComponent<CharacterBase>();
        _target = CharacterManager.Instance.Role;
        _sceneDoorState = SceneDoorState.Close;
        _transDoorIndex = -1;
        // Precondition: CurFightMode must be a FightModeSingleTest, since the result of the
        // as-cast is dereferenced.
        _levelMode = (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.LevelMode;

        if (_character.LevelSpawner == null)
            return;

        if (_levelMode.CurWave != null)
            for (int i = 0, max = _levelMode.CurWave.CharSpawnerLst.Count; i < max; i++)
            {
                // The first spawner equal to this character's spawner gives the index.
                if (_character.LevelSpawner.Equals(_levelMode.CurWave.CharSpawnerLst[i]))
                {
                    _transDoorIndex = _levelMode.CurWave.CharSpawnerLst[i].Data.TransDoorIndex;
                    break;
                }
            }


    }

    public void OnEnable()
    {
        _init = false;
        Broadcast.BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
    }
    public void OnDisable()
    {
        // OnEnable clears this again, so Init reruns after every re-enable.
        _init = true;
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
    }
    public virtual void Update()
    {
        if (!_init)
        {
            Init();
            _init = true;
        }
        if (_levelMode == null)
        {
            return;
        }
        if (_transDoorIndex == -1)
            return;

        if (_sceneDoorState == SceneDoorState.Close)
        {
            // Opening starts within 2 units in both ReallyPosZ and x; entering needs 0.25 in
            // ReallyPosZ and 1 in x.
            if (Mathf.Abs(_character.ReallyPosZ - _target.ReallyPosZ) < 2)
            {
                if (Mathf.Abs(_character.GetPosition2D().x - _target.GetPosition2D().x) < 2)
                    _sceneDoorState = SceneDoorState.StartOpen;
            }
        }
        else if (_sceneDoorState == SceneDoorState.StartOpen)
        {
            _character.AnimaCtrl.PlaySkillAnim(1);
            _sceneDoorState = SceneDoorState.Open;
        }
        else if (_sceneDoorState == SceneDoorState.Open)
        {
            if (Mathf.Abs(_character.ReallyPosZ - _target.ReallyPosZ) < 0.25f)
            {
                if (Mathf.Abs(_character.GetPosition2D().x - _target.GetPosition2D().x) < 1f)
                {
                    _sceneDoorState = SceneDoorState.Over;
                    _levelMode.ChangeWave(_transDoorIndex);
                }
            }
        }
    }

    public void OnAddRoleCharacter(int userId, int characterId)
    {
        _target = CharacterManager.Instance.GetCharacter(userId, characterId);
    }
}
