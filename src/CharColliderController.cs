/*
 * Gathers every CharColliderTrigger beneath this object, inactive ones included, and hands each a
 * back-reference in Init. Later it merges the characters each trigger has recorded into one list.
 * The triggers in turn write their last contact position back here.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharColliderController : MonoBehaviour {
    private CharacterBase _character;
    public CharacterBase Character {
        get { return _character; }
    }

    private Vector3 _lastSkillColPos;
    public Vector3 LastSkillColPos {
        get { return _lastSkillColPos; }
        set { _lastSkillColPos = value; }
    }

    private List<CharColliderTrigger> _characterColliderTriggers;
    public List<CharColliderTrigger> CharacterColliderTriggers {
        get { return _characterColliderTriggers; }
    }

    public void Init(CharacterBase character) {
        _character = character;

        CharColliderTrigger[] triggers = GetComponentsInChildren<CharColliderTrigger>(true);
        _characterColliderTriggers = new List<CharColliderTrigger>();
        for (int i = 0; i < triggers.Length; i++) {
            _characterColliderTriggers.Add(triggers[i]);

            triggers[i].Init(this);
        }
    }

    /// <summary>
    /// 获取该角色攻击到的角色列表
    /// </summary>
    /// <returns></returns>
    public List<CharacterBase> GetTriggers() {
        // Init must run first, because the trigger list is null until then. A character touched by
        // two triggers appears twice in the result.
        List<CharacterBase> chars = new List<CharacterBase>();
        foreach (CharColliderTrigger trigger in _characterColliderTriggers) {
            chars.AddRange(trigger.HasTriggers);
        }

        return chars;
    }
}
