/*
 * Trigger event that spawns a character from parameters "id;x;y[;canAi]" split on the given
 * separator. Trigger resolves the spawn position and builds character data from the scene
 * character table plus fields inherited from the owner. It then asks CharacterManager to create
 * the character, copies the owner's facing and scales the result. PreLoad looks up the same id's
 * skin and borrows and returns its model through the pool ahead of any Trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerEvent_CreateCharacter : TriggerEventBase
{
    private int _temp;
    public TriggerEvent_CreateCharacter()
    {

    }

    public override void Init(CharacterBase character)
    {
        base.Init(character);
    }

    public override void Trigger(string paramStr, char split = ';')
    {
        base.Trigger(paramStr, split);
        if (_paramStrs == null || _paramStrs.Length < 1)
        {
            End();
            return;
        }

        int id = int.Parse(_paramStrs[0]);
        float posX = float.Parse(_paramStrs[1]);
        float posY = float.Parse(_paramStrs[2]);
        bool canAi = false;
        // The AI flag is optional and stays false when absent.
        if(_paramStrs.Length > 3)
            canAi = bool.Parse(_paramStrs[3]);

        Vector3 initPos = new Vector3(posX, posY, 0);
        //等于-99表示出生在敌人身边
        if (((int)posX) == -99)
        {
            CharacterBase enemyChar = CharacterManager.Instance.GetNearestCharacter(_character, false);
            if (enemyChar != null)
            {
                initPos = enemyChar.GetPosition3D();
            }
            else
            {
                // With no enemy found, the spawn point is 4 units ahead of the owner: -4 on x when
                // flipped, +4 otherwise.
                initPos = _character.GetPosition3D() + new Vector3(4, 0, 0) * (_character.Flipped ? -1 : 1);
            }
        }
        //等于-999表示出生在自身身边
        else if (((int)posX) == -999)
        {
            initPos = _character.GetPosition3D();
        }
        //等于-98表示出生在队友身边
        else if (((int)posX) == -98)
        {
            CharacterBase partnerChar = CharacterManager.Instance.GetNearestCharacter(_character, true);
            if (partnerChar != null)
            {
                initPos = partnerChar.GetPosition3D();
            }
            else
            {
                // Same 4-unit fallback as the enemy case.
                initPos = _character.GetPosition3D() + new Vector3(4, 0, 0) * (_character.Flipped ? -1 : 1);
            }
        }

        SceneCharacterData curSceneCharacterData = DataManager.SceneCharacterData.GetObject(id);
        if (curSceneCharacterData == null)
        {
            End();
            PG.PGDebug.LogError("没有找到SceneCharacterData");
            return;
        }
        OneCharacterData oneCharacterData = new OneCharacterData(curSceneCharacterData.CharacterId,
            curSceneCharacterData.CharacterType, curSceneCharacterData.Level);
        // The type and scale changes below are written to this Clone result, not to the table
        // entry returned by GetObject.
        oneCharacterData.SceneCharacterData = curSceneCharacterData.Clone();
        oneCharacterData.CommucationType = _character.OneCharacterData.CommucationType;
        // Derived from the owner: a UserId of 5, scene id 20 and skill event index 2 give
        // 5+1000+20+2 = 1027.
        oneCharacterData.UserId = _character.OneCharacterData.UserId + 1000 + oneCharacterData.SceneCharacterData.Id + _character.SkillCtrl.CurSkillEventIndex;

        oneCharacterData.ParentUserId = _character.OneCharacterData.ParentUserId;
        oneCharacterData.NickName = curSceneCharacterData.Name;
        oneCharacterData.UserLevel = curSceneCharacterData.Level;
        oneCharacterData.InitPos = initPos;
        oneCharacterData.CharacterState = CharacterState.Fighting;
        oneCharacterData.SpawnMeasurementRate = _character.OneCharacterData.SpawnMeasurementRate;
        oneCharacterData.m_ExtraAttrDic = _character.OneCharacterData.m_ExtraAttrDic;
        oneCharacterData.HealthBarCount = _character.OneCharacterData.HealthBarCount;

        bool hasInit = false;
        bool hasAttr = false;
        CharacterBase newChar = null;
        //当前角色如果没有出生器，则根据自身数据创建
        if (_character.LevelSpawner == null)
        {
            // Role and Partner owners spawn Partners, Enemy owners spawn Enemies, and other owners
            // keep the table type.
            if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role ||
                _character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)
            {
                oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Partner;
            }
            else if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
            {
                oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Enemy;
            }

            // The new character receives the owner's current attack as an attribute value.
            Dictionary<AttrType, float> b = new Dictionary<AttrType, float>();
            b.Add(AttrType.Attack, _character.CharacterUnit.Attack);
            newChar = CharacterManager.Instance.CreateCharacter(oneCharacterData, hasInit, hasAttr, b,parentCharacterId:_character.ParentCharacterId);
        }
        //如果当前角色有出生器，则是根据出生器的设置创建
        else
        {
            if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role ||
                _character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)
            {
                oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Partner;
            }
            else if (_character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
            {
                oneCharacterData.SceneCharacterData.CharacterType = CharacterType.Enemy;
            }
            // This final assignment leaves the spawner case with exactly the owner's type.
            oneCharacterData.SceneCharacterData.CharacterType = _character.OneCharacterData.SceneCharacterData.CharacterType;
            newChar = CharacterManager.Instance.CreateCharacter(oneCharacterData, hasInit, hasAttr, parentCharacterId: _character.ParentCharacterId);
        }
        if (newChar != null)
        {
            // The spawn faces the same way as its owner.
            newChar.SetCharacterFlipped(_character.Flipped);
        }
        if(newChar != null && newChar.CharAICtrl !=null)
            newChar.CharAICtrl.CanAIInPlot = canAi;

        if (_character != null)
        {
            // The table scale times the owner's spawner scale: 1.2 and 0.5 give 0.6. The result is
            // stored back into the data and applied to the transform before InitScaleLimit runs.
            float scale = newChar.OneCharacterData.SceneCharacterData.ScaleFactor * (_character.SpawnerObjScaleFactor);
            newChar.OneCharacterData.SceneCharacterData.ScaleFactor = scale;
            newChar.transform.localScale = new Vector3(scale, scale, scale);
            newChar.MoveCtrl.InitScaleLimit();
        }

        End();
    }

    public override void End()
    {
        base.End();
    }

    public override void PreLoad(string paramStr)
    {
        base.PreLoad(paramStr);
        if (FightManager.Instance.CurFightMode == null)
        {
            return;
        }

        _paramStr = paramStr;
        _paramStrs = Util.GetStringArrayFromString(paramStr, ';');
        if(_paramStrs == null || _paramStrs.Length < 1)
        {
            return;
        }
        SceneCharacterData scd = DataManager.SceneCharacterData.GetObject(int.Parse(_paramStrs[0]));
        if(scd == null)
        {
            return;
        }
        SkinData sd = DataManager.SkinData.GetObject(scd.SkinID, true);
        if(sd == null)
        {
            return;
        }
        // Borrowing and immediately returning the model runs the pool's handling of this resource
        // before Trigger spawns the character.
        GameObject model = PoolManager.Instance.BorrowResource(ResourceType.Model + "/" + sd.ModelName, 0,
                                                               CacheResType.None);
        PoolManager.Instance.ReturnResource(ResourceType.Model + "/" + sd.ModelName,model);
    }
}
