/*
 * Shared state and lifecycle for passive skills. Init splits a pipe-separated parameter string
 * whose first two fields are the trigger probability and a rate; subclasses then set their trigger
 * and skill types. Using tracks whether the effect is active. Update and End return false while
 * inactive. End turns an active skill off and returns its effect object. The two client
 * presentation hooks do nothing here.
 */
using PG;
using UnityEngine;

public class PassiveSkillBase
{
    protected PassiveSkillController _manager;
    protected PassiveSkillTriggerType _passiveSkillTriggerType;
    protected PassiveSkillType _passiveSkillType;
    protected string[] _params;
    protected bool _using;
    protected int _probability;
    protected int _rate;
    protected CardData _cardData;
    /// <summary>
    /// Set after the first card lookup, so a repeat Init does not look the card up again, even if
    /// that lookup came back empty.
    /// </summary>
    protected bool _tryGetCardData;
    protected FxBase _fx;
    protected PassiveSkillGlobalType _passiveSkillGlobalType = global::PassiveSkillGlobalType.Trigger;

    public PassiveSkillGlobalType PassiveSkillGlobalType
    {
        get { return _passiveSkillGlobalType; }
    }

    public PassiveSkillTriggerType PassiveSkillTriggerType
    {
        get { return _passiveSkillTriggerType; }
    }

    public PassiveSkillType PassiveSkillType
    {
        get { return _passiveSkillType; }
    }

    public bool Using
    {
        get { return _using; }
    }

    public int Probability
    {
        get { return _probability; }
    }

    public virtual FxBase CreateFxEffect(string fxName, CharacterBase character, Vector3 pos, Vector3 euler, bool localPos = true)
    {
        return Common.CreateCharacterFx(fxName, character, pos, euler, localPos);
    }

    public virtual void Init(PassiveSkillController manager, string param)
    {
        _manager = manager;
        _using = false;
        //参数分别是：触发概率|比例
        _params = Util.GetStringArrayFromString(param, '|');

        // Fewer than two fields logs an error and returns early. Probability and rate then keep
        // their earlier values, 0 for a new instance.
        if (_params == null || _params.Length < 2)
        {
            PGDebug.LogError("被动技能参数错误 : ");
            return;
        }

        if (!_tryGetCardData)
        {
            _cardData = Ex.GetObject(DataManager.CardData, _manager.Character.OneCharacterData.SceneCharacterData.CharacterId);
            _tryGetCardData = true;
        }

        int.TryParse(_params[0], out _probability);
        int.TryParse(_params[1], out _rate);
    }

    public virtual bool Update()
    {
        if (!_using)
            return false;
        return true;
    }

    public virtual bool End()
    {
        if (!_using)
            return false;

        _using = false;

        if (_fx != null)
            _fx.Return();

        return true;
    }

    #region 客户端表演

    public virtual void OnBigSkillByIndex(int index)
    {
    }

    public virtual void OnAttackToDamge(Vector3 damagePoint, CharacterBase damageCharacter)
    {
    }

    #endregion
}
