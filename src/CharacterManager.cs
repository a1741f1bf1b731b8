/*
 * Keeps every battle character in the scene, grouped by user id, behind a lazily created
 * singleton. CreateCharacter borrows a model from PoolManager by the skin's model path and
 * remembers that path. It then chooses the initial attributes, from the current fight mode first
 * and from CalculateInitAttr as fallback, and passes everything to CharacterBase.Init.
 * AddCharacter files a character under its user id and may make it Role. The query methods scan
 * the groups and skip characters that are dying, inactive or, when asked, off-screen.
 * DestroyCharacter takes a character out of its group and uses the remembered path to return the
 * model to the pool, while ClearCharacter only forgets all records.
 */
using System.Collections.Generic;
using UnityEngine;
using PG;

/// <summary>
/// 战斗角色管理：按 UserId 分组存放场上所有角色，创建（加载模型并初始化 CharacterBase）、查找、销毁。
/// Role 为玩家当前操控的角色；EdgeChar 为打出地板/屏幕边缘伤害的通用角色。
/// </summary>
public class CharacterManager
{
    /// <summary>
    /// Set on the first read of Instance, and the constructor registers the ADD_ROLE_CHARACTER
    /// listener at that point, so the message is only handled once the instance exists.
    /// </summary>
    private static CharacterManager _instance;

    public static CharacterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CharacterManager();
            }
            return _instance;
        }
    }

    // 头顶 UI 登场前暂放的位置
    public Vector3 TempPos = new Vector3(0, 10000, 0);

    /// <summary>
    /// Maps a user id to that user's characters in the order they were added. GetPartnerCharacter
    /// depends on this order, and the lookups skip null entries.
    /// </summary>
    private Dictionary<int, List<CharacterBase>> _allCharacters = new Dictionary<int, List<CharacterBase>>();

    // 角色对应的模型路径，回收到对象池时用
    private Dictionary<CharacterBase, string> _modelPaths = new Dictionary<CharacterBase, string>();

    /// <summary>
    /// Set by AddCharacter or OnAddRoleCharacter. It can still point to a removed character, and
    /// AddCharacter detects that case with Contains.
    /// </summary>
    public CharacterBase Role;

    /// <summary>
    /// Built once by CreateCommonCharacter. DestroyCharacter or ClearCharacter resets it, after
    /// which CreateCommonCharacter builds a new one.
    /// </summary>
    public CharacterBase EdgeChar;

    // 刷怪点刷出的那个洞中冲刺 Boss
    public CharacterBase LevelSpwanerOneBoss;

    /// <summary>
    /// Returns the live dictionary itself, so a caller that iterates it must not create or destroy
    /// characters during the loop.
    /// </summary>
    public Dictionary<int, List<CharacterBase>> AllCharacters
    {
        get { return _allCharacters; }
    }

    public CharacterManager()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<int, int>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
    }

    // 被宣布为主角的角色成为 Role
    private void OnAddRoleCharacter(int userId, int characterId)
    {
        CharacterBase character = GetCharacter(userId, characterId);
        // Announcements for other users are ignored, and so is a character that is not registered
        // yet, because GetCharacter then returns null.
        if (character != null && userId == ProxyUser.Instance.UserId)
        {
            Role = character;
        }
    }

    #region 创建

    /// <summary>
    /// Returns null, logging the skin and model cases, if the data, its scene data, the skin or the
    /// pooled model is missing. Otherwise it returns the CharacterBase after Init, and most
    /// parameters go to Init unchanged.
    /// </summary>
    public CharacterBase CreateCharacter(OneCharacterData oneCharacterData,
                                         bool isBoss = false,
                                         bool isCaveRushBoss = false,
                                         Dictionary<AttrType, float> attrDic = null,
                                         LevelCharSpawner spawner = null,
                                         bool editor = false,
                                         bool appear = true,
                                         int advanceLv = 0,
                                         Dictionary<PassiveSkillType, string> passiveSkills = null,
                                         int weaponId = 0,
                                         int skinId = 0,
                                         bool needFight = true,
                                         bool addCharacter = true,
                                         int parentCharacterId = 0,
                                         CacheResType advTag = CacheResType.None)
    {
        if (oneCharacterData == null || oneCharacterData.SceneCharacterData == null)
        {
            return null;
        }
        SkinData skinData = DataManager.GetSkinDataFromSceneCharacter(skinId, oneCharacterData.SceneCharacterData);
        if (skinData == null)
        {
            PGDebug.LogError("没有找到角色皮肤: characterID:" + oneCharacterData.SceneCharacterData.CharacterId);
            return null;
        }

        // The same path is kept in _modelPaths so that DestroyCharacter can give the object back
        // to the pool it came from.
        string path = ResourceType.Model + "/" + skinData.ModelName;
        GameObject go = Singleton<PoolManager>.Instance.BorrowResource(path, advanceLv, advTag, true);
        if (go == null)
        {
            PGDebug.LogError("角色模型加载失败: " + path);
            return null;
        }
        CharacterBase character = go.GetComponent<CharacterBase>();
        if (character == null)
        {
            character = go.AddComponent<CharacterBase>();
        }
        _modelPaths[character] = path;

        Dictionary<AttrType, float> initAttr = null;
        if (FightManager.Instance.CurFightMode != null)
        {
            initAttr = FightManager.Instance.CurFightMode.GetCharacterInitAttr(oneCharacterData, isBoss, isCaveRushBoss, attrDic);
        }
        // If there is no fight mode, or the fight mode returns a null or empty dictionary, the
        // local calculation is used instead.
        if (initAttr == null || initAttr.Count == 0)
        {
            initAttr = CalculateInitAttr(oneCharacterData, attrDic);
        }

        // 编辑器里摆放的角色不登场
        character.Init(oneCharacterData, initAttr, isBoss, isCaveRushBoss, spawner, appear && !editor, needFight,
            passiveSkills, weaponId, skinId, addCharacter, parentCharacterId);
        return character;
    }

    /// <summary>
    /// 初始属性：玩家自己的角色用玩家总属性，其它按等级的基础攻防血；
    /// 再乘以刷怪倍率、加上刷怪点的额外属性，最后用传入的属性覆盖。
    /// </summary>
    private Dictionary<AttrType, float> CalculateInitAttr(OneCharacterData oneCharacterData, Dictionary<AttrType, float> attrDic)
    {
        Dictionary<AttrType, float> result = new Dictionary<AttrType, float>();
        // Levels of 0 or below are looked up as level 1.
        int userLevel = Mathf.Max(1, oneCharacterData.UserLevel);
        // Only the local user's own character, and only when a login record exists, uses the full
        // attribute calculation. Every other character gets the base attack, defence and health of
        // its level row.
        if (oneCharacterData.UserId == ProxyUser.Instance.UserId && ProxyUser.Instance.RecLogin != null)
        {
            result = Singleton<ProxyAttr>.Instance.CalculateAttrDic(oneCharacterData.UserId, userLevel);
        }
        else
        {
            UserLevelData levelData = Ex.GetObject(DataManager.UserLevelData, userLevel);
            // With no level row the result stays empty, so scaling changes nothing and only extra
            // attributes and overrides fill it.
            if (levelData != null)
            {
                result[AttrType.Attack] = levelData.BaseAttack;
                result[AttrType.Defence] = levelData.BaseDefence;
                result[AttrType.Health] = levelData.BaseHealth;
            }
        }

        Vector3 rate = oneCharacterData.SpawnMeasurementRate;
        // A zero vector means no scaling. Otherwise each component scales one attribute: (2, 1,
        // 0.5) turns attack 100 into 200 and health 1000 into 500, and a zero component, as in (2,
        // 0, 0), sets that attribute to zero.
        if (rate != Vector3.zero)
        {
            ScaleAttr(result, AttrType.Attack, rate.x);
            ScaleAttr(result, AttrType.Defence, rate.y);
            ScaleAttr(result, AttrType.Health, rate.z);
        }

        if (oneCharacterData.m_ExtraAttrDic != null)
        {
            foreach (var pair in oneCharacterData.m_ExtraAttrDic)
            {
                float value;
                // TryGetValue leaves 0 for a missing key, so extras add to existing values or
                // create new ones; for example, attack 200 plus an extra 30 gives 230.
                result.TryGetValue(pair.Key, out value);
                result[pair.Key] = value + pair.Value;
            }
        }

        if (attrDic != null)
        {
            foreach (var pair in attrDic)
            {
                // Overrides are applied last and replace whatever the scaling and extras produced.
                result[pair.Key] = pair.Value;
            }
        }
        return result;
    }

    /// <summary>
    /// Only scales attributes that are already present; a missing attribute is not created.
    /// </summary>
    private void ScaleAttr(Dictionary<AttrType, float> attr, AttrType type, float rate)
    {
        float value;
        if (attr.TryGetValue(type, out value))
        {
            attr[type] = value * rate;
        }
    }

    /// <summary>
    /// 创建通用角色：场景角色表中类型为 None 的第一行作为边缘攻击角色（不参战、不登场、放在屏幕外）。
    /// </summary>
    public void CreateCommonCharacter(bool connectNetwork)
    {
        // At most one edge character exists, and later calls do nothing while it is set.
        if (EdgeChar != null)
        {
            return;
        }
        SceneCharacterData edgeData = null;
        // The first None-type row in table order is used. If there is no such row, nothing is
        // created and EdgeChar stays null.
        foreach (SceneCharacterData data in DataManager.SceneCharacterData)
        {
            if (data.CharacterType == CharacterType.None)
            {
                edgeData = data;
                break;
            }
        }
        if (edgeData == null)
        {
            return;
        }
        OneCharacterData oneCharacterData = new OneCharacterData(edgeData.CharacterId, CharacterType.None, edgeData.Level);
        oneCharacterData.SceneCharacterData = edgeData.Clone();
        // Both ids are 0, so the id comparison in NeedFindOwner would not flag this character on
        // its own; that method also checks EdgeChar by reference.
        oneCharacterData.UserId = 0;
        oneCharacterData.ParentUserId = 0;
        oneCharacterData.NickName = edgeData.Name;
        oneCharacterData.CommucationType = connectNetwork ? MSG_COMMUCATION_TYPE.EVERYONE : MSG_COMMUCATION_TYPE.NODEAL;
        oneCharacterData.InitPos = Common.OUT_OF_SCREEN_POS;
        oneCharacterData.CharacterState = CharacterState.Fighting;
        // Passes appear and addCharacter as false to Init; CreateCharacter still records the model
        // path.
        EdgeChar = CreateCharacter(oneCharacterData, false, false, null, null, false, false, 0, null, 0, 0, true, false);
    }

    public void AddCharacter(CharacterBase character)
    {
        if (character == null || character.OneCharacterData == null)
        {
            return;
        }
        int userId = character.OneCharacterData.UserId;
        List<CharacterBase> list;
        if (!_allCharacters.TryGetValue(userId, out list))
        {
            list = new List<CharacterBase>();
            _allCharacters.Add(userId, list);
        }
        if (!list.Contains(character))
        {
            list.Add(character);
        }
        // 玩家的第一个主角类型角色（或原主角已不在场）成为 Role
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role && userId == ProxyUser.Instance.UserId
            && (Role == null || !Contains(Role)))
        {
            Role = character;
        }
    }

    #endregion

    #region 查找

    /// <summary>
    /// Looks only in the group for the character's current user id.
    /// </summary>
    private bool Contains(CharacterBase character)
    {
        if (character == null || character.OneCharacterData == null)
        {
            return false;
        }
        List<CharacterBase> list;
        return _allCharacters.TryGetValue(character.OneCharacterData.UserId, out list) && list.Contains(character);
    }

    /// <summary>
    /// The characters parameter lets a caller search another map of the same shape, and null means
    /// the manager's own map. Returns the first match in list order, or null.
    /// </summary>
    public CharacterBase GetCharacter(int userId, int characterId, Dictionary<int, List<CharacterBase>> characters = null)
    {
        if (characters == null)
        {
            characters = _allCharacters;
        }
        List<CharacterBase> list;
        if (!characters.TryGetValue(userId, out list))
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            CharacterBase c = list[i];
            if (c == null)
            {
                continue;
            }
            // Matches the CharacterData Id when it exists, otherwise the scene character id. A
            // second character with the same id in the group is never returned.
            int id = c.CharacterData != null ? c.CharacterData.Id : c.OneCharacterData.SceneCharacterData.CharacterId;
            if (id == characterId)
            {
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// 玩家的第 index 个队友（Partner 类型），按加入顺序。
    /// </summary>
    public CharacterBase GetPartnerCharacter(int index)
    {
        // Counts only Partner entries among the local user's characters, starting from zero. For
        // [Role, Partner A, Partner B], index 1 gives B, and a negative or too large index gives
        // null.
        List<CharacterBase> list;
        if (!_allCharacters.TryGetValue(ProxyUser.Instance.UserId, out list))
        {
            return null;
        }
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Partner)
            {
                if (count == index)
                {
                    return list[i];
                }
                count++;
            }
        }
        return null;
    }

    /// <summary>
    /// Every query below uses this check, so dying or deactivated characters are never picked as
    /// targets.
    /// </summary>
    private static bool IsAlive(CharacterBase character)
    {
        return character != null && character.OneCharacterData != null
            && character.OneCharacterData.CharacterState != CharacterState.Dying
            && character.gameObject.activeInHierarchy;
    }

    // 是否在镜头可见的横向范围内（没有镜头时都算在内）
    public bool IsInScreen(CharacterBase character)
    {
        if (CameraManager.Instance == null || CameraManager.Instance.CameraFollower == null)
        {
            return true;
        }
        Vector2 edge = CameraManager.Instance.CameraFollower._edgeX;
        // Equal edges mean there is no usable range, so every character counts as on screen.
        if (edge.x == edge.y)
        {
            return true;
        }
        float x = character.GetPlanePosition2D().x;
        // Min and Max make the order of the edges irrelevant: with edges (10, -5), x = 0 is inside
        // and x = 12 is not.
        return x >= Mathf.Min(edge.x, edge.y) && x <= Mathf.Max(edge.x, edge.y);
    }

    /// <summary>
    /// Builds a new list on each call from all groups. It skips except, characters that are not
    /// alive, characters whose type does not match targetType relative to selfType, and, when
    /// inScreen is set, off-screen ones.
    /// </summary>
    private List<CharacterBase> GetAliveCharacters(CharacterType selfType, EffectTargetType targetType, CharacterBase except, bool inScreen)
    {
        List<CharacterBase> result = new List<CharacterBase>();
        foreach (var pair in _allCharacters)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                CharacterBase c = pair.Value[i];
                if (c == except || !IsAlive(c))
                {
                    continue;
                }
                if (!Common.IncludeCharacterType(targetType, selfType, c.OneCharacterData.SceneCharacterData.CharacterType))
                {
                    continue;
                }
                if (inScreen && !IsInScreen(c))
                {
                    continue;
                }
                result.Add(c);
            }
        }
        return result;
    }

    /// <summary>
    /// 离 character 最近的活着的敌人（partner 为真时找最近的队友）。
    /// </summary>
    public CharacterBase GetNearestCharacter(CharacterBase character, bool partner)
    {
        if (character == null || character.OneCharacterData == null)
        {
            return null;
        }
        CharacterType selfType = character.OneCharacterData.SceneCharacterData.CharacterType;
        // The partner flag selects friends instead of enemies. Self is excluded, and unlike the
        // random and lowest-health queries, off-screen characters are included.
        List<CharacterBase> list = GetAliveCharacters(selfType, partner ? EffectTargetType.Friend : EffectTargetType.Enemy, character, false);
        CharacterBase result = null;
        float minDistance = float.MaxValue;
        Vector2 pos = character.GetPlanePosition2D();
        for (int i = 0; i < list.Count; i++)
        {
            // Squared distance keeps the same order as real distance without a square root. On a
            // tie, the first character found is kept.
            float distance = (list[i].GetPlanePosition2D() - pos).sqrMagnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                result = list[i];
            }
        }
        return result;
    }

    // 屏幕内随机一个敌人
    public CharacterBase GetEnemyRandom(CharacterType selfType)
    {
        List<CharacterBase> list = GetAliveCharacters(selfType, EffectTargetType.Enemy, null, true);
        if (list.Count == 0)
        {
            return null;
        }
        // The integer overload of Random.Range excludes the maximum, so the index is always valid.
        return list[Random.Range(0, list.Count)];
    }

    public CharacterBase GetEnemyWithClosest(CharacterBase character)
    {
        return GetNearestCharacter(character, false);
    }

    // 屏幕内血量最低的敌人
    public CharacterBase GetEenmyWithLowestHealth(CharacterType selfType)
    {
        List<CharacterBase> list = GetAliveCharacters(selfType, EffectTargetType.Enemy, null, true);
        CharacterBase result = null;
        for (int i = 0; i < list.Count; i++)
        {
            // Compares absolute current health, not percentage, and the strict less-than keeps the
            // first of any equal values.
            if (result == null || list[i].CharacterUnit.CurHealth < result.CharacterUnit.CurHealth)
            {
                result = list[i];
            }
        }
        return result;
    }

    /// <summary>
    /// 击杀者是否需要找它的主人（召唤出来的角色，或边缘攻击角色）。
    /// </summary>
    public bool NeedFindOwner(CharacterBase attackCharacter)
    {
        if (attackCharacter == null || attackCharacter.OneCharacterData == null)
        {
            return false;
        }
        // Any character other than EdgeChar counts as summoned when its ParentUserId differs from
        // its UserId.
        return attackCharacter == EdgeChar || attackCharacter.OneCharacterData.ParentUserId != attackCharacter.OneCharacterData.UserId;
    }

    #endregion

    #region 销毁

    /// <summary>
    /// 把角色移出场景。returnToPool 为真时模型回收到对象池，否则销毁（destroyImmediately 为假时稍后销毁，给 Boss 留出死亡表现）。
    /// Role 不在这里清掉，调用方随后会换上新的主角。
    /// </summary>
    public void DestroyCharacter(CharacterBase character, bool returnToPool = true, bool destroyImmediately = true)
    {
        if (character == null)
        {
            return;
        }
        // Removing the character first stops the queries from returning a character that is being
        // torn down.
        RemoveCharacter(character);
        if (character == EdgeChar)
        {
            EdgeChar = null;
        }
        if (character == LevelSpwanerOneBoss)
        {
            LevelSpwanerOneBoss = null;
        }
        if (character.CharAICtrl != null)
        {
            character.CharAICtrl.StopAI();
        }

        string path;
        // A character with no recorded path cannot go back to the pool and is destroyed instead,
        // even when returnToPool is true. This covers characters not made by CreateCharacter and
        // those recorded before ClearCharacter.
        _modelPaths.TryGetValue(character, out path);
        _modelPaths.Remove(character);
        if (returnToPool && !string.IsNullOrEmpty(path))
        {
            Singleton<PoolManager>.Instance.ReturnResource(path, character.gameObject);
        }
        else if (destroyImmediately)
        {
            Object.Destroy(character.gameObject);
        }
        else
        {
            Object.Destroy(character.gameObject, 2f);
        }
    }

    private void RemoveCharacter(CharacterBase character)
    {
        // Searches every group instead of using the character's user id as a key, and stops at the
        // first group that held it.
        foreach (var pair in _allCharacters)
        {
            if (pair.Value.Remove(character))
            {
                break;
            }
        }
    }

    /// <summary>
    /// 清掉场上的敌方角色（换场景时）。
    /// </summary>
    public void DestroyEnemy()
    {
        // Enemies are collected first because DestroyCharacter removes them from the lists being
        // iterated, which would break the foreach.
        List<CharacterBase> enemies = new List<CharacterBase>();
        foreach (var pair in _allCharacters)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                CharacterBase c = pair.Value[i];
                if (c != null && c.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
                {
                    enemies.Add(c);
                }
            }
        }
        for (int i = 0; i < enemies.Count; i++)
        {
            DestroyCharacter(enemies[i]);
        }
    }

    /// <summary>
    /// 换场景时清空记录（场景里的物体随场景一起销毁）。
    /// </summary>
    public void ClearCharacter()
    {
        // Nothing is destroyed or pooled here. Because the paths are forgotten, a later
        // DestroyCharacter on an old character destroys it instead of pooling it.
        _allCharacters.Clear();
        _modelPaths.Clear();
        Role = null;
        EdgeChar = null;
        LevelSpwanerOneBoss = null;
    }

    #endregion
}
