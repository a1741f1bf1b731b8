/*
 * Moves a pooled bullet in a straight line at a fixed height above its plane. Init places and aims
 * the bullet but leaves it stopped; Trigger starts the flight and activates the object. Update
 * moves the bullet each frame and keeps z and ReallyPosZ tied to the plane depth. While flying,
 * trigger hits go to the callback. End runs once per flight and stops the bullet, clears the
 * callback and returns the object to the pool under its path.
 */
using UnityEngine;

/// <summary>
/// 子弹：从发射点朝目标（没有目标时朝面向方向）匀速直线飞行，保持发射时离地的高度；
/// 碰到触发器时回调 hitCallback，飞行时间到或 End 时回收到对象池。
/// </summary>
public class BulletBase : MonoBehaviour
{
    // 飞行速度（单位/秒）
    public float Speed = 6f;

    // 平面深度，与 CharacterBase.ReallyPosZ 同一尺度（即平面 Y）
    public float ReallyPosZ;

    /// <summary>
    /// The pool key handed back to ReturnResource.
    /// </summary>
    private string _path;
    private Vector3 _dir;
    private float _yOffset;
    private float _duration;
    private float _timing;
    private bool _flying;
    private Callback<Collider2D, BulletBase> _hitCallback;

    public void Init(string path, Transform startPoint, Transform target, float yOffset, bool flipped, Callback<Collider2D, BulletBase> hitCallback, float scale, float duration)
    {
        _path = path;
        _yOffset = yOffset;
        _hitCallback = hitCallback;
        _duration = duration;
        _timing = 0;
        _flying = false;

        Vector3 start = startPoint != null ? startPoint.position : transform.position;
        // The plane depth is the start height minus the lift: y 2.5 with yOffset 1 gives planeY
        // 1.5 and z 150.
        float planeY = start.y - yOffset;
        transform.position = new Vector3(start.x, start.y, planeY * 100);
        ReallyPosZ = planeY;

        if (target != null)
        {
            Vector3 aim = target.position;
            CharacterBase targetCharacter = target.GetComponent<CharacterBase>();
            if (targetCharacter != null)
            {
                // A character is aimed at its plane position raised by the same lift, so the
                // flight stays level above the ground; any other transform is aimed at its raw
                // position.
                aim = targetCharacter.GetPlanePosition() + new Vector3(0, yOffset, 0);
            }
            _dir = new Vector3(aim.x - start.x, aim.y - start.y, 0);
        }
        // A target at the start point (squared length under 0.0001) falls back to the facing
        // direction, which also avoids normalizing a zero vector.
        if (target == null || _dir.sqrMagnitude < 0.0001f)
        {
            _dir = flipped ? Vector3.left : Vector3.right;
        }
        _dir.Normalize();

        float faceX = _dir.x < 0 ? -1 : 1;
        // A negative x direction mirrors the sprite; Mathf.Abs removes any sign already on the
        // scale argument.
        transform.localScale = new Vector3(Mathf.Abs(scale) * faceX, Mathf.Abs(scale), Mathf.Abs(scale));
    }

    public void Trigger()
    {
        _timing = 0;
        _flying = true;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (!_flying)
        {
            return;
        }
        _timing += Time.deltaTime;
        // The flight ends before moving in that frame, so a duration of 0 ends on the first
        // Update.
        if (_timing >= _duration)
        {
            End();
            return;
        }
        Vector3 pos = transform.position + _dir * Speed * Time.deltaTime;
        float planeY = pos.y - _yOffset;
        pos.z = planeY * 100;
        transform.position = pos;
        ReallyPosZ = planeY;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (_flying && _hitCallback != null)
        {
            _hitCallback(other, this);
        }
    }

    public void End()
    {
        // Because of this guard, a second End, or an End before Trigger, does not return the
        // object to the pool again.
        if (!_flying)
        {
            return;
        }
        _flying = false;
        _hitCallback = null;
        Singleton<PoolManager>.Instance.ReturnResource(_path, gameObject);
    }
}
