/*
 * Sets up a character's 2D physics in Init. It adds a kinematic rigidbody to the animation object
 * and, if configured, a body collider there sized from the character's weight. Characters that can
 * block get a movement collider on the root, and those that are not obstacles also get a dynamic
 * rigidbody. The character's layer is then chosen by whether it is an obstacle. Existing
 * components are reused rather than added again, and the layer change happens only once per
 * controller.
 */
using DG.Tweening;
using UnityEngine;

public class CharBodyController
{
    CharacterBase _character;
    Rigidbody2D _rigidBody;
    Rigidbody2D _physicsRigidBody;

    /// <summary>
    /// 图片碰撞体
    /// </summary>
    BoxCollider2D _bodyCollider;
    /// <summary>
    /// 用来物理碰撞的
    /// </summary>
    BoxCollider2D _physicsCollider;

    /// <summary>
    /// 标示修改过物体的层了
    /// </summary>
    bool _changeLayer;

    /// <summary>
    /// 图片碰撞体
    /// </summary>
    public BoxCollider2D BodyCollider
    {
        get
        {
            return _bodyCollider;
        }
    }

    /// <summary>
    /// 用来物理碰撞的
    /// </summary>
    public BoxCollider2D PhysicsCollider
    {
        get
        {
            return _physicsCollider;
        }
    }

    public void Init(CharacterBase character)
    {
        _character = character;

        _rigidBody = _character.AnimaCtrl.gameObject.GetComponent<Rigidbody2D>();
        if(_rigidBody == null){
            _rigidBody = _character.AnimaCtrl.gameObject.AddComponent<Rigidbody2D>();
        }
        _rigidBody.mass = _character.OneCharacterData.SceneCharacterData.Weight;
        // The body is kinematic, so physics forces never move the animation object.
        _rigidBody.isKinematic = true;
        
        _bodyCollider = _character.AnimaCtrl.GetComponent<BoxCollider2D>();
        if(_bodyCollider == null){
            if(_character.CharacterData.HaveCollider){
                //血条等图片对象身上的碰撞体
                _bodyCollider = _character.AnimaCtrl.gameObject.AddComponent<BoxCollider2D>();
                _bodyCollider.offset = new Vector3(0, 4f / 2f, 0);
                // Width grows with weight: weight 100 gives a box 1.5 wide and 4 high, centred 2
                // up so it starts at the character's origin. Offset and size are Vector2, so the z
                // parts are dropped.
                _bodyCollider.size = new Vector3(1.5f * _character.OneCharacterData.SceneCharacterData.Weight / 100f, 4f, 1.5f);
            }
        }

        //检查角色默认的碰撞体
        if (_character.DefaultPhysicsCollider != null)
        {
            _physicsCollider = _character.DefaultPhysicsCollider;
        }
        else
        {
            _physicsCollider = _character.GetComponent<BoxCollider2D>();
        }

        if (_physicsCollider == null)
        {
            if(_character.CharacterData.CanStop){
                //添加角色可相互阻挡的碰撞体
                _physicsCollider = _character.gameObject.AddComponent<BoxCollider2D>();
                _physicsCollider.offset = new Vector2(0, 0.02f);
                _physicsCollider.size = new Vector2(1f, 0.4f);
            }
        }
        else
        {
            // An existing collider is kept but enabled only for characters that can block others.
            _physicsCollider.enabled = _character.CharacterData.CanStop;
        }

        if (_character.CharacterData.CanStop && !_character.CharacterData.IsObstacle)
        {
            //添加角色可相互阻挡的碰撞体的刚体
            _physicsRigidBody = _character.gameObject.GetComponent<Rigidbody2D>();
            if(_physicsRigidBody == null){
                _physicsRigidBody = _character.gameObject.AddComponent<Rigidbody2D>();
            }
            _physicsRigidBody.isKinematic = false;
            _physicsRigidBody.gravityScale = 0;
            // With gravity off and rotation fixed, the body only slides within the plane when
            // pushed.
            _physicsRigidBody.fixedAngle = true;
        }
        
        if (!_changeLayer)
        {
            if (_character.CharacterData.IsObstacle)
            {
                // Both branches first call ChangeLayer with 0 and true, then with the target layer
                // and false: 14 for obstacles, 8 otherwise. The default physics collider's object
                // gets the same target layer.
                _character.transform.ChangeLayer(0, true);
                _character.transform.ChangeLayer(14, false); 
                if (_character.DefaultPhysicsCollider != null)
                {
                    _character.DefaultPhysicsCollider.transform.ChangeLayer(14, false);
                }
            }
            else
            {
                _character.transform.ChangeLayer(0, true);
                _character.transform.ChangeLayer(8, false);
                if (_character.DefaultPhysicsCollider != null)
                {
                    _character.DefaultPhysicsCollider.transform.ChangeLayer(8, false);
                }
            }
            _changeLayer = true;
        }
    }
}
