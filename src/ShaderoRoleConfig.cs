/*
 * Holds tuning for a role effect as a Unity asset: a delay, a tint-in time, a restore time and
 * four tint colours. The values are edited in the Inspector and read by other code through
 * getter-only properties.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ShaderoRoleConfig : ScriptableObject {

	/// <summary>
	/// Being public, it is serialized with the asset just like the private SerializeField fields.
	/// </summary>
	public RoleEffect_Type EffectType;

	/// <summary>
	/// 延迟时间
	/// </summary>
	[Tooltip("延迟时间")]
	[SerializeField] private float delayTime=0;

	/// <summary>
	/// 变色时间
	/// </summary>
	[Tooltip("变色时间")]
	[SerializeField] private float toSpeed = 0.5f;

	/// <summary>
	/// 还原时间
	/// </summary>
	[Tooltip("还原时间")]
	[SerializeField] private float restoreSpeed = 0.1f;

	/// <summary>
	/// 流血颜色
	/// </summary>
	[Tooltip("流血颜色")]
	[SerializeField] private Color bloodColor = new Color(1,0,0,1);

	/// <summary>
	///中毒颜色
	/// </summary>
	[Tooltip("中毒颜色")]
	[SerializeField] private Color poisonColor = new Color(0, 1, 0, 1);

	/// <summary>
	/// 霸体颜色
	/// </summary>
	[Tooltip("霸体颜色")]
	[SerializeField] private Color baTiColor = new Color(1, 1, 0, 1);

	/// <summary>
	/// 冰冻减速
	/// </summary>
	[Tooltip("冰冻减速")]
	[SerializeField] private Color vertigoColor = new Color(1, 1, 0, 1);
	/// <summary>
	/// Without setters, code can read these values, but only the asset data changes them.
	/// </summary>
	public float DelayTime { get => delayTime; }
	public float ToSpeed { get => toSpeed; }
	public float RestoreSpeed { get => restoreSpeed; }
	public Color BloodColor { get => bloodColor; }
	public Color PoisonColor { get => poisonColor; }
	public Color BaTiColor { get => baTiColor; }
	/// <summary>
	/// Its default yellow is the same as BaTiColor's.
	/// </summary>
	public Color VertigoColor { get => vertigoColor; }
}
