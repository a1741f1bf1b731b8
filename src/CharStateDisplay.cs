/*
 * Shows one floating damage number or passive-skill word over a character in battle. Show picks
 * one of two pooled prefabs, borrows an instance and sets it up at the character's position on the
 * UI camera. A number rises and goes back to the pool after Duration. A skill word goes back when
 * ShowDamagePS calls Reset. _prefabPath records which pool the instance came from.
 */
using UnityEngine;

/// <summary>
/// 战斗中角色头顶飘出的伤害数字或被动技能字（暴击、格挡……），从对象池借出，播完归还
/// </summary>
public class CharStateDisplay : MonoBehaviour
{
    public UILabel DamageLbl;
    public ShowDamagePS ShowDamagePS;

    /// <summary>
    /// 伤害数字显示的秒数
    /// </summary>
    public float Duration = 1f;

    /// <summary>
    /// 伤害数字上飘的速度
    /// </summary>
    public float UpSpeed = 1f;

    private string _prefabPath;
    private float _timing;
    private bool _isNumber;

    /// <summary>
    /// 在pos处显示伤害：type为None时显示数字，否则显示该被动技能的字
    /// </summary>
    public static void Show(int damage, Vector3 pos, PassiveSkillType type, Color color, float scale)
    {
        bool isNumber = type == PassiveSkillType.None;
        // 只有列表里的被动技能显示字
        if (!isNumber && !Common.ShowDamageForPS.Contains(type))
        {
            return;
        }

        // Numbers and skill words use different prefabs. The path is stored on the instance so
        // Reset returns it to the pool it came from.
        string path = isNumber ? Common.DamageTextPath : Common.DamageTextPath_1;
        GameObject go = PoolManager.Instance.BorrowResource(path, 0, CacheResType.None, true);
        CharStateDisplay display = go.GetComponent<CharStateDisplay>();
        display._prefabPath = path;
        display._init(damage, pos, type, color, scale, isNumber);
    }

    private void _init(int damage, Vector3 pos, PassiveSkillType type, Color color, float scale, bool isNumber)
    {
        _timing = 0f;
        _isNumber = isNumber;

        // 世界坐标换到UI相机下（同DamageText）
        transform.parent = HudRoot.Instance.UICamera.transform;
        pos.z = 0f;
        // The world position is mapped to the UI camera by dropping z, subtracting the camera x
        // only when it is positive, and dividing by the orthographic size. Example: x 10, camera x
        // 4, size 2 gives (10 − 4) / 2 = 3.
        if (CameraManager.Instance.Camera.transform.position.x > 0f)
        {
            pos.x -= CameraManager.Instance.Camera.transform.position.x;
        }
        pos /= CameraManager.Instance.OrthographicSize;
        transform.position = pos;
        transform.localScale = Vector3.one * scale;

        // Both children are switched every time, so a pooled instance reused for the other kind
        // shows nothing left over.
        DamageLbl.gameObject.SetActive(isNumber);
        ShowDamagePS.gameObject.SetActive(!isNumber);
        if (isNumber)
        {
            DamageLbl.text = damage.ToString();
            DamageLbl.color = color;
        }
        else
        {
            ShowDamagePS.Init(this);
            ShowDamagePS.Trigger(type);
        }
    }

    void Update()
    {
        // 被动技能字由ShowDamagePS播完后调用Reset
        if (!_isNumber)
        {
            return;
        }
        _timing += Time.deltaTime;
        if (_timing >= Duration)
        {
            Reset();
        }
        else
        {
            // Rises UpSpeed units per second of scaled game time.
            transform.Translate(0f, UpSpeed * Time.deltaTime, 0f);
        }
    }

    /// <summary>
    /// 播放结束，归还对象池
    /// </summary>
    public void Reset()
    {
        _timing = 0f;
        // Both kinds end here and are returned under the path they were borrowed from.
        PoolManager.Instance.ReturnResource(_prefabPath, gameObject, true);
    }
}
