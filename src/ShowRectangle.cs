/*
 * Draws a translucent blue box over the object's BoxCollider2D as a gizmo, only while the
 * application is playing. OnDrawGizmos fetches the collider lazily, then CaculateBaseData computes
 * the world-space centre and the size, which is scaled by every local scale up the parent chain.
 * Start destroys this component.
 */
using UnityEngine;

/// <summary>
/// 编辑器显示碰撞范围
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class ShowRectangle : MonoBehaviour {

    [Tooltip("碰撞类型")]
    public ColliderType collidertype;

    private BoxCollider2D _boxCollider;

    /// <summary>
    /// 画图起 初始位置
    /// </summary>
    private Vector3 drawpos;
    /// <summary>
    /// 画图起 x位置的缩放比例
    /// </summary>
    private float drawscalex;
    /// <summary>
    /// 画图起 y位置的缩放比例
    /// </summary>
    private float drawscaley;

    private void Start() {
        Destroy(this);
    }

    private void OnDrawGizmos() {
        if (Application.isPlaying) {
            if (_boxCollider == null) {
                _boxCollider = GetComponent<BoxCollider2D>();
            }

            CaculateBaseData();
            //设置颜色
            Gizmos.color = new Color(0f, 0f, 1f, 0.2f);
            //画出范围
            Gizmos.DrawCube(drawpos, new Vector3(drawscalex, drawscaley, 0.1f));
        }
    }
    /// <summary>
    /// Multiplies localScale.x recursively up to the root. For example, a child at 2 under a parent
    /// at 0.5 gives 1.
    /// </summary>
    private float caculateratiox(Transform transform)
    {
        float result = transform.localScale.x;
        if (transform.parent != null)
        {
            result *= caculateratiox(transform.parent);
        }
        return result;
    }
    private float caculateratioy(Transform transform)
    {
        float result = transform.localScale.y;
        if (transform.parent != null)
        {
            result *= caculateratioy(transform.parent);
        }
        return result;
    }
    private void CaculateBaseData() {
        // TransformPoint places the collider offset in world space, including position, rotation
        // and scale.
        drawpos = transform.TransformPoint(_boxCollider.offset);
        var ratiox = caculateratiox(transform);
        var ratioy = caculateratioy(transform);
        // A collider 3 wide with a combined x scale of 1 draws a box 3 wide; the cube depth is
        // fixed at 0.1.
        drawscalex = _boxCollider.size.x * ratiox;
        drawscaley = _boxCollider.size.y * ratioy;
    }

    /// <summary>
    /// 碰撞类型 攻击碰撞 受攻击碰撞
    /// </summary>
    public enum ColliderType
    {
        Attack,
        Body
    }
}
