/*
 * Records which characters a skill hit box touches while it is enabled, and answers overlap
 * queries against candidate characters. Init from the controller sets the owner and makes the
 * rigidbody kinematic, adding one if absent. OnEnable resolves the current attack behavior and
 * empties the hit list, OnDisable empties it again, and OnTriggerEnter2D fills it in between. A
 * newly seen character may fire the attack behavior's hit callback, and each contact with a
 * character stores this box's position on the controller.
 */
using UnityEngine;
using System.Collections.Generic;
using PG;

// 技能碰撞器，总控由CharColliderController管理
public class CharColliderTrigger : MonoBehaviour {
    private CharColliderController _manager;
    private List<CharacterBase> _hasTriggers = new List<CharacterBase>();
    public List<CharacterBase> HasTriggers {
        get { return _hasTriggers; }
    }

    private BoxCollider2D boxCollider;
    private BoxCollider2D _boxCollider {
        get {
            if (null == boxCollider) {
                boxCollider = GetComponent<BoxCollider2D>();
            }
            return boxCollider;
        }
    }

    private Rigidbody2D rigidbody2D;
    /// <summary>
    /// Unity reports 2D trigger contacts only when one collider of the pair carries a Rigidbody2D,
    /// so one is added here when it is missing.
    /// </summary>
    private Rigidbody2D _rigidbody2D {
        get {
            if (null == rigidbody2D) {
                rigidbody2D = this.GetComponent<Rigidbody2D>();
                if (rigidbody2D == null) {
                    rigidbody2D = this.gameObject.AddComponent<Rigidbody2D>();
                }
            }
            return rigidbody2D;
        }
    }

    private AttackBehaviorCollider _attackBehaviorCollider;
    public AttackBehaviorCollider AttackBehaviorCollider {
        get { return _attackBehaviorCollider; }
    }

    public void Init(CharColliderController manager) {
        _manager = manager;

        _hasTriggers.Clear();
        _rigidbody2D.isKinematic = true;
    }
    AnimaController _tempAnimaCtrl;

    public void OnTriggerEnter2D(Collider2D colliderr) {


        // The AnimaController lookup is reused while the same object keeps entering; any other
        // collider gets a fresh lookup.
        if (_tempAnimaCtrl != null && _tempAnimaCtrl.gameObject.Equals(colliderr.gameObject)) {

        } else {
            _tempAnimaCtrl = colliderr.transform.GetComponent<AnimaController>();
        }



        if (_tempAnimaCtrl == null)
            return;
        if (_boxCollider == null || _manager == null) {
            return;
        }

        CharacterBase character = _tempAnimaCtrl.Character;
        if (character != null) {
            // Each character is recorded once per enable cycle. Repeat contacts skip the hit
            // callback but still update the stored position below.
            if (!_hasTriggers.Contains(character)) {
                _hasTriggers.Add(character);

                if (_attackBehaviorCollider != null) {
                    // The skill's attack parameter must be an integer string, or int.Parse throws.
                    // Only the Kill_Par hit type fires the callback here.
                    int changeHitPointFlag = int.Parse(_attackBehaviorCollider.TranBehavior.SkillCompCtrl.Data.AttackBehaviorParam);
                    if (changeHitPointFlag == (int)HitType.Kill_Par) {
                        _attackBehaviorCollider.HitCallback(character);
                    }
                }
            }

            // 保存这一帧最后技能碰撞的位置
            _manager.LastSkillColPos = _boxCollider.transform.position;
        }
    }

    public void ClearTriggers() {
        _hasTriggers.Clear();
    }

    private bool _over = true;
    public bool Over {
        get { return _over; }
    }

    void OnEnable() {
        if (_manager != null && _manager.Character != null && _manager.Character._eventCtrl != null && _manager.Character._eventCtrl.SkillCompCtrl != null) {
            _attackBehaviorCollider = _manager.Character._eventCtrl.SkillCompCtrl.TransBheavior.AttackBehavior as AttackBehaviorCollider;
        }

        _over = false;
        ClearTriggers();

        // Each time this box is switched on, the owner is marked as starting a new attack action.
        if (_manager != null) {
            _manager.Character.IsNewAttackAction = true;
        }
    }

    void OnDisable() {
        _over = true;
        ClearTriggers();
    }

    /// <summary>
    /// 从触发命中的角色列表中获取当前attacker碰上的对象列表
    /// </summary>
    /// <param name="characters"></param>
    /// <returns></returns>
    public List<CharacterBase> GetHitCharacters(int range, Dictionary<int, List<CharacterBase>> characters, EffectTargetType effectTargetType) {
        // Walks every list in the dictionary and skips null or inactive characters and those whose
        // type fails the target rule against the owner's type. It keeps only characters whose body
        // bounds intersect this box's bounds; range and the dictionary keys are not used.
        List<CharacterBase> result = new List<CharacterBase>();

        foreach (List<CharacterBase> chars in characters.Values) {
            for (int j = 0; j < chars.Count; j++) {
                if (chars[j] == null) {
                    continue;
                }

                if (!chars[j].gameObject.activeInHierarchy) {
                    continue;
                }

                if (Common.IncludeCharacterType(effectTargetType, _manager.Character.OneCharacterData.SceneCharacterData.CharacterType,
                        chars[j].OneCharacterData.SceneCharacterData.CharacterType)) {
                    bool isOverlap = Common.IsIntersects(_boxCollider.bounds, chars[j].CharBodyCtrl.BodyCollider.bounds);
                    if (!isOverlap) {
                        continue;
                    }
                    result.Add(chars[j]);
                }
            }
        }

        return result;
    }
}
