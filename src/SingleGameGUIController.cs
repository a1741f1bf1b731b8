/*
 * Debug test panel for single-player play. Its button handlers toggle a skill panel, a plot
 * editor, an AI state panel and three camera filters, and open a StateNGUIMenu listing every
 * character data row, used to spawn enemies or swap the player role. Each panel toggle flips a
 * bool and then calls UpdateBtnsDisplay, which rewrites the button labels from those bools, so the
 * flags are the only record of what is shown. Menu items carry callbacks built when the menu
 * opens; clicking one creates the character and hides the menu. Other code reaches the panel
 * through the static Instance set in Awake.
 */
using Broadcast;
using PG;
using System.Collections.Generic;
using UnityEngine;

public class SingleGameGUIController : MonoBehaviour
{
    public UILabel ShowSkillBtnLbl;
    public bool SkillTestBtn = false;
    public StateNGUIMenu StateNGUIMenu;
    public UILabel ShowUserCharIdBtnLbl;
    bool _showUserCharIdAI = false;
    public UILabel ShowAIBtnLbl;
    bool _showAI = false;
    public UIInput ShowAIInput;
    /// <summary>
    /// Set in Awake to the most recently awakened panel; the menu methods use it to reach
    /// StateNGUIMenu.
    /// </summary>
    public static SingleGameGUIController Instance;
    public SkillGUIController SkillGUIController;
    public StateGUIController StateGUIController;
    public PlotDirectorEditController PlotDirectorEditController;
    public UILabel ShowPlotBntLbl;
    bool _showPlot = false;
    SkillGUIController _skillGUICtrl;
    /// <summary>
    /// Last values sent to CameraManager for the invert, wave and radial blur filters.
    /// </summary>
    bool _invertState, _waveState, _blurState;

    /// <summary>
    /// Offset added to the role's UserId to make ids for spawned enemies. It is read when the enemy
    /// menu is built, so every item in one opened menu shares it; each spawn then increments it, so
    /// with a role UserId of 5000 the first opening spawns user 5100 and the next opening 5101.
    /// </summary>
    int _flag = 100;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // When this config flag is set, the panel is moved to the world origin.
        if (ConfigManager.Instance.Test_1_2_3)
        {
            this.transform.position = new Vector3(0, 0, 0);
        }
    }
    void OnDestroy()
    {

    }
    public void Invoke_ShowUserCharId()
    {
        _showUserCharIdAI = !_showUserCharIdAI;
        UpdateBtnsDisplay();
    }
    public void Invoke_ShowAI()
    {
        // Hiding needs no input checks; showing flips the flag only after the lookup succeeds, so
        // every early return below leaves the panel off and skips the label refresh.
        if (_showAI)
        {
            _showAI = !_showAI;
            StateGUIController.gameObject.SetActive(false);
        }
        else
        {
            // Expects a user id and a character id joined by an underscore: "12_3" splits to user
            // 12, character 3, and any other part count shows a tip and returns.
            string[] str = ShowAIInput.value.Split('_');
            if (str == null || str.Length != 2)
            {
                HudManager.Instance.OpenHud(HudType.HudTips, false);
                HudTips.Instance.PlayTip("请填写正确,用户ID_角色ID", 1);
                return;
            }
            else
            {
                int userId = 0;
                int charId = 0;
                // A part that does not parse leaves its id at 0, and that 0 is then used for the
                // lookup.
                if(!int.TryParse(str[0],out userId))
                {

                }
                if (!int.TryParse(str[1], out charId))
                {

                }
                PGDebug.Log("userID = " + userId+ ";charId = "+ charId);
                CharacterBase character = CharacterManager.Instance.GetCharacter(userId, charId);
                if (character == null)
                {
                    HudTips.Instance.PlayTip("没有找到场景中的角色!", 1);
                    return;
                }
                else
                {
                    // A character whose current AI id is 0 is treated as having no AI.
                    if (character.CharAICtrl.CurAIId == 0)
                    {
                        HudTips.Instance.PlayTip("对方没有AI", 1);
                        return;
                    }
                    StateGUIController.gameObject.SetActive(true);
                    // The state panel is activated first, then the character is sent to listeners
                    // of the TEST_AI message.
                    BroadcastMsg.Instance.Broadcast(MSG_TEST.TEST_AI.ToString(), character);
                    _showAI = !_showAI;

                }
            }

        }
        UpdateBtnsDisplay();
    }
    /// <summary>
    /// Labels come only from the four flags, so call this after any flag change to keep the text in
    /// sync.
    /// </summary>
    public void UpdateBtnsDisplay()
    {
        if (_showUserCharIdAI)
        {
            ShowUserCharIdBtnLbl.text = "隐藏\n用户角色Id";
        }
        else
        {
            ShowUserCharIdBtnLbl.text = "显示\n用户角色Id";
        }
        if (_showAI)
        {
            ShowAIBtnLbl.text = "隐藏AI面板";
        }
        else
        {
            ShowAIBtnLbl.text = "显示AI面板";
        }
        if (SkillTestBtn)
        {
            ShowSkillBtnLbl.text = "隐藏技能面板";
        }
        else
        {
            ShowSkillBtnLbl.text = "显示技能面板";
        }
        if(_showPlot)
        {
            ShowPlotBntLbl.text = "隱藏劇情界面";
        }
        else
        {
            ShowPlotBntLbl.text = "打開劇情界面";
        }
    }
    public void Invoke_CreateEnemy()
    {
        var characterDatas = DataManager.CharacterData;

        List<GUIMenuData> datas = new List<GUIMenuData>();
        // One menu entry per character data row; the scene data search runs again for each row.
        foreach (var item in characterDatas)
        {
            var sceneData = DataManager.SceneCharacterData;
            SceneCharacterData sceneCharacterData = null;
            foreach (var sceneDataItem in sceneData)
            {
                // Takes the first scene entry with the same id and the Enemy type; it stays null
                // when none matches.
                if (sceneDataItem.CharacterId == item.Id && sceneDataItem.CharacterType == CharacterType.Enemy)
                {
                    sceneCharacterData = sceneDataItem;
                    break;
                }
            }
            // Computed when the menu is built, not at click time, and copied with charId into
            // locals that the callback captures.
            int fakeUserId =  CharacterManager.Instance.Role.OneCharacterData.UserId +_flag;
            int charId = item.Id;
            GUIMenuData guiMenuData = new GUIMenuData()
            {
                Typee = item.Id,
                Descript = item.Name,
                callBack = () =>
                {
                    OneCharacterData characterData = new OneCharacterData(charId, CharacterType.Enemy);
                    characterData.UserId = fakeUserId;
                    characterData.ParentUserId = fakeUserId;
                    characterData.UserLevel = 1;
                    characterData.NickName = "单机测试";
                    characterData.FightTeam = FightTeam.TeamB;
                    characterData.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
                    // Spawns at the role's current position, shifted vertically by a random amount
                    // between -0.5 and 0.5.
                    characterData.InitPos = CharacterManager.Instance.Role.transform.position + new Vector3(0,UnityEngine.Random.Range(-0.5f, 0.5f) , 0);
                    characterData.CharacterState = CharacterState.Fighting;
                    if (sceneCharacterData != null)
                        characterData.SceneCharacterData = sceneCharacterData;
                    // When an entry was found above, this writes into that shared entry, not into a
                    // copy.
                    characterData.SceneCharacterData.CharacterId = charId;
                    characterData.SceneCharacterData.CharacterType = CharacterType.Enemy;

                    FightManager.Instance.CurFightMode.CreateCharacter(characterData, false, false, null);
                    Instance.StateNGUIMenu.gameObject.SetActive(false);
                    // Raised after the spawn so the next opened menu yields a different fake user
                    // id.
                    _flag++;
                }
               
            };
            datas.Add(guiMenuData);
        }
        Instance.StateNGUIMenu.Open(datas, new Vector2(0, 170), "创建敌人", 0);
    }
    public void Invoke_ChangeCharacter()
    {
        // Captured once when the menu opens; the new role reuses this id so it replaces the
        // current user's character.
        int userId = CharacterManager.Instance.Role.OneCharacterData.UserId;
        PGDebug.Log("UserId = " + userId);
        var roleDatas = DataManager.CharacterData;

        List<GUIMenuData> datas = new List<GUIMenuData>();
        foreach (var item in roleDatas)
        {
            GUIMenuData guiMenuData = new GUIMenuData()
            {
                Typee = item.Id,
                Descript = item.Name
            };
            guiMenuData.callBack = () =>
            {
                // The old role is hidden first, but its position is still read below so the new
                // role appears in the same place.
                CharacterManager.Instance.Role.gameObject.SetActive(false);
                OneCharacterData characterData = new OneCharacterData(guiMenuData.Typee, CharacterType.Role);
                characterData.UserId = userId;
                characterData.ParentUserId = userId;
                characterData.UserLevel = 1;
                characterData.NickName = "测试主角";
                characterData.FightTeam = FightTeam.TeamA;
                characterData.CommucationType = MSG_COMMUCATION_TYPE.SINGLE;
                characterData.InitPos = CharacterManager.Instance.Role.GetPosition3D();
                characterData.CharacterState = CharacterState.Fighting;

                characterData.SceneCharacterData.CharacterId = guiMenuData.Typee;
                characterData.SceneCharacterData.CharacterType = CharacterType.Role;
                characterData.SceneCharacterData.Name = guiMenuData.Descript;

                CharacterBase roleCharacter = CharacterManager.Instance.CreateCharacter(characterData);
                // Only a created Role is announced to the HUD with its user and character ids and
                // made the camera's follow target.
                if (roleCharacter.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                {
                    BroadcastMsg.Instance.Broadcast<int,int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), roleCharacter.OneCharacterData.UserId,roleCharacter.CharacterData.Id);
                    CameraManager.Instance.CameraFollower.Init(roleCharacter);
                }

                Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            datas.Add(guiMenuData);
        }
        Instance.StateNGUIMenu.Open(datas, new Vector2(0, 170), "切换角色", 0);
    }
    public void Invoke_ShowSkillData()
    {
        if (this.SkillGUIController != null)
        {
            // The active state is set before the flag flips, so the flag keeps matching it; with
            // no controller assigned, the flag stays unchanged and only the labels refresh.
            this.SkillGUIController.gameObject.SetActive(!SkillTestBtn);
            SkillTestBtn = !SkillTestBtn;
        }
        UpdateBtnsDisplay();
    }

    public void Invoke_OpenPlotPanel()
    {
        if(this.PlotDirectorEditController != null)
        {
            // Same pattern as the skill panel: visibility and _showPlot flip together only when
            // the controller exists.
            this.PlotDirectorEditController.gameObject.SetActive(!_showPlot);
            _showPlot = !_showPlot;
        }
        UpdateBtnsDisplay();
    }

    public void Invoke_CameraInvert()
    {
        // Each filter keeps its own bool, so Invert, Wave and BlurRadial toggle independently; the
        // first call turns a filter on.
        _invertState = !_invertState;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Invert,_invertState);
    }

    public void Invoke_CameraWave()
    {
        _waveState = !_waveState;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Wave, _waveState);
    }

    public void Invoke_CameraBlur()
    {
        _blurState = !_blurState;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.BlurRadial, _blurState);
    }

}
